/*
 * Checks the licence key file against this machine. GenerateMachCode gets a machine code once from
 * the CPU ID and caches it in the "Engine" INI file, so later checks compare against that stored
 * value. VerifiKey reads the first line of Key.dat through LogOperate, hex-decodes and decrypts it
 * into "machineCode,expiry", and turns the outcome into a bool plus a short code in AsError. A
 * licence passes only when the decrypted machine code equals the cached one and the expiry is not
 * before the current time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace MILETEC.TOOL
{
    public class LYFHUKey
    {
        static INIHelper ini = new INIHelper("Engine");

        public static string GetKeyFilename()
        {
            string tmpstr = "Key.dat";
            return AppDomain.CurrentDomain.BaseDirectory + tmpstr;
        }

        #region 生成机器码

        public static string GenerateMachCode()
        {
            string machCode = "";

            // A stored mcode always wins over the hardware, so after the first run the CPU is not
            // queried again unless the INI value is cleared.
            machCode = ini.ReadValue("system", "mcode", "");//加密狗方式机器码
            #region 机器码生成 
            if (machCode == "")
            {
                HardwareInfo h = new HardwareInfo();
                machCode = h.GetCpuID();  //获取CPU序列号
                ini.WriteValue("system", "mcode", machCode);
            }
            #endregion
            return machCode;
        }


        public static string GetMachineCodeFile(string AsVersion, string AsFullFilename)
        {
            
            string strmac = "";
           
            StreamWriter sw = null;
            FileStream fs = null;


            // 创建文件
            try
            {
                // OpenOrCreate opens an existing file without truncating it, and any failure is
                // rethrown with a Chinese prefix and only the inner message.
                fs = new FileStream(AsFullFilename, FileMode.OpenOrCreate);
                sw = new StreamWriter(fs, System.Text.Encoding.Default);

                string chkTXT = strmac;

                sw.Write(chkTXT);

                sw.Flush();
                fs.Flush();
                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {

                throw new Exception("创建机器码文件错误，详细信息：" + ex.Message );
            }

            return AsFullFilename;
        }
        #endregion

        #region 读取许可证

        
        const string csProductID = "MILETEC_V5";
        public static bool VerifiKey(ref string AsError)
        {
            string lcFullFilename;

            string lcVersion="";//许可验证

               lcFullFilename = GetKeyFilename();

            lcVersion = "";


            // Passes the key file beside the executable; the overload below reports its result
            // through AsError as one of these codes: "0", "2", "5" or "6" on failure, and on
            // success the expiry text or "1".
            return VerifiKey(lcFullFilename, csProductID, lcVersion, ref AsError);
        }


        public static bool VerifiKey(string AsLicenseFilefullname, string AsProductID, string AsVersion, ref string AsError)
        {
            if (!File.Exists(AsLicenseFilefullname))
            {
                AsError = "0";//许可文件不存在，请确定许可文件路径是否正确，文件名是否正确！
                return false;
            }


            LogOperate lo = new LogOperate();

            // Constructing LogOperate also resolves its own data-file path; only OpenLogFile is
            // used here, which picks the encoding from the file's bytes and returns an empty list
            // on a read error.
            List<string> lsdata = lo.OpenLogFile(AsLicenseFilefullname);

            string curmachCode = "";
            string operatime = "";
            

            try
            {
                // An empty file, text that is not hex, a failed decrypt, or plaintext without a
                // comma all throw here and become code "2".
                string keystr = lsdata[0];
                keystr = ConvertHelper.ByteToString(ConvertHelper.HexToByte(keystr));


                HardwareInfo h = new HardwareInfo();
                string plaintext = h.Decrypt(keystr);

                curmachCode = plaintext.Split(',')[0];
                operatime = plaintext.Split(',')[1];
            }
            catch(Exception ex)
            {

                AsError = "2";//许可文件格式不正确，请重新生成许可文件
                return false;
            }

            DateTime licsence = DateTime.Now.AddDays(-1) ;
            DateTime sysTime = DateTime.Now;


            // Each expiry outcome is mapped to a fixed instant: "forever" becomes two years ahead;
            // "none" and unparseable text become a year in the past and so always fail later with
            // "5".
            if (operatime == "forever")
            {
                AsError = "1";

                licsence = DateTime.Now.AddYears(2);
                
            }
            else if (operatime == "none")
            {
                AsError = "3";
                licsence = DateTime.Now.AddYears(-1);
            }
            else
            {
                try
                {
                    AsError = operatime;

                    // Parsing follows the current culture; a bare date such as 2030-01-01 means
                    // midnight at the start of that day, so the licence stops being valid as that
                    // day begins.
                    licsence = Convert.ToDateTime(operatime);
                }
                catch
                {
                    AsError = "4";

                    licsence = DateTime.Now.AddYears(-1);
                }
            }


                // The machine check comes first: a mismatch reports "6" even when the date has
                // also passed.
                if (GenerateMachCode() == curmachCode)
                {
                    if (licsence >= sysTime)
                    {
                        return true;
                    }
                    else
                    {
                        AsError = "5";
                        return false;
                    }
                }
                else
                {
                    AsError = "6";
                    return false;
                }
        }
        #endregion
    }
}
