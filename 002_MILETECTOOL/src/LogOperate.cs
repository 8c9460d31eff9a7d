/*
 * Writes and reads the CSV data files of the power-system test bench. CreateFileNew or
 * CreateFileHF resolve the target path, then write a header block built from the "sysInfo" section
 * of the "Monitor" INI file plus a column-title row, but only when ToolFunction.CheckFile reports
 * the file as absent. WriteLogNew formats one sample per row and WriteStr appends it by opening
 * the file anew for each line, so rows can be added without holding the file open. OpenLogFile
 * reads any text file line by line after GetType and IsUTF8Bytes guess its encoding from its
 * bytes.
 */
using MILETEC.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MILETEC.TOOL
{
    /*********** 
     * 
     * 时间：2016年11月09日
     * 功能：动力系统数据记录存储记录处理类
     * 
     * **********/

    public class LogOperate
    {
        #region 变量

        //需要存储的文件路径
        string filePath = "";

        /// <summary>
        /// Only the header-writing methods assign this writer; each closes it after writing, and
        /// CloseFile closes it again after a short wait.
        /// </summary>
        StreamWriter sw;

        /// <summary>
        /// Settings come from the "Monitor" INI file, section "sysInfo", read afresh on every file
        /// creation.
        /// </summary>
        INIHelper iniHelper = new INIHelper("Monitor");

        LogHelper log = new LogHelper();

        #endregion

        public LogOperate()
        {
            FilePath = ToolFunction.GetLogDataAndNameFullPath();

            
        }
        #region 属性
        //当前文件存储路径
        public string FilePath
        {
            // Stays an empty string only if the path helper returns one, in which case WriteStr
            // refuses to write and logs an error.
            get
            {

                    return filePath;
            }
            set
            {
                filePath = value;
            }
        }
        #endregion


        #region 函数


        //数据接收存储文件创建
        public void CreateFileNew()
        {

            string sect = "sysInfo";


            string engineModel = iniHelper.ReadValue(sect, "engineModel", "");//测试马达型号(电机或发动机型号)
            string propellerSize = iniHelper.ReadValue(sect, "propellerSize", "");//螺旋桨大小
            // The propeller model written to the header is the propellerDistance value followed
            // directly by propellerSize, with no separator.
            string propellerDistance = iniHelper.ReadValue(sect, "propellerDistance", "")+propellerSize;//螺旋桨型号
            string eleControlModel = iniHelper.ReadValue(sect, "eleControlModel", "");//电调型号(设备ID)
            string testerName = iniHelper.ReadValue(sect, "testerName", "");//测试员姓名(测试员姓名)
            int pairCount = iniHelper.ReadValue(sect, "pairCount", 0);//电机极对数
            string powerModel = iniHelper.ReadValue(sect, "powerModel", "");//测试电源型号(软件版本)
            string memo = iniHelper.ReadValue(sect, "memo", "");
            string testMode = iniHelper.ReadValue(sect, "testMode", "未知");


            string ID = "";
            string SoftVersion = "";
            string firewareVersion = "";


            // The path is resolved again here rather than reusing the constructor's value, and
            // WriteStr later appends to whatever path this leaves in FilePath.
            FilePath = ToolFunction.GetLogDataAndNameFullPath();

            // An existing file keeps its header, so repeated calls append data under the first
            // header only.
            if (!ToolFunction.CheckFile(FilePath))
            {
                sw = new StreamWriter(FilePath, true, Encoding.UTF8);

                string[] msg ={"-----------无人机动力系统教育测试仪-----------",
                   "设备ID：,"+ ID + ",软件版本：,"+ SoftVersion + ",固件版本：,"+firewareVersion,
                      "模式："+","+testMode,
                      "测试时间："+","+DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                      "测试员："+","+testerName,
                      "测试电机型号："+","+engineModel,
                      "电机极对数："+","+pairCount.ToString(),
                      "测试螺旋桨型号："+","+propellerDistance,
                      "测试电调型号："+","+ eleControlModel,
                      "测试电源型号："+","+powerModel,
                      "备注："+","+memo,
                      "------------www.vendor.example--------------"
                        
                   };

                for (int i = 0; i < msg.Length; i++)
                {
                    sw.WriteLine(msg[i]);
                }
                string newLine = "";
                // Seventeen column titles; WriteLogNew writes its seventeen values in this same
                // order, so a column added here needs a matching value there.
                newLine += ConstValues.RecordID;
                newLine += "," + ConstValues.systemTime;
                newLine += "," + ConstValues.pwmOutSeriesName;
                newLine += "," + ConstValues.pwmOutCountSeriesName;
                newLine += "," + ConstValues.volSeriesName;
                newLine += "," + ConstValues.currentSeriesName;
                newLine += "," + ConstValues.pullSeriesName;
                newLine += "," + ConstValues.torqueName;
                newLine += "," + ConstValues.rSpeedSeriesName;
                newLine += "," + ConstValues.tempSeriesName;
                newLine += "," + ConstValues.powerSeriesName;
                newLine += "," + ConstValues.outPutPowerSeriesName;
                newLine += "," + ConstValues.motoEfficiencySeriesName;
                newLine += "," + ConstValues.propellerFEffectSeriesName;
                newLine += "," + ConstValues.sysPowerEffectSeriesName;
                newLine += "," + ConstValues.powerLossMaHSeriesName;
                newLine += "," + ConstValues.powerLossWHSeriesName;

                sw.WriteLine(newLine);
                sw.Close();
            }
        }

        //动力系统数据存储存储文件
        public void WriteLogNew(ProctrolData20 pdata,int pwmL,int pwmH)
        {

            int sectorPwm=0;//推动数的实际Pwm输出
            // Maps the throttle percentage onto the pwmL–pwmH range, rounding to the nearest
            // integer; for example PwmOut 50 with pwmL 1000 and pwmH 2000 gives 50/100×1000+1000 =
            // 1500.
            sectorPwm=Convert.ToInt32(pdata.PwmOut/100.00*(pwmH-pwmL)+pwmL);

            string temp = "";
            // -273.1 marks a missing temperature reading, which is written as "-" instead of a
            // number.
            if(pdata.Temp==-273.1)
            {
                temp= "-";
            }
            else
            {
                temp= pdata.Temp.ToString("f2");
            }
            string newLine = "";
            // Row order mirrors the CreateFileNew title row: record number, timestamp with
            // milliseconds, throttle %, computed PWM, then the measured and derived values.
            newLine+=pdata.Time1.ToString("f0");
            newLine += "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            newLine += "," + pdata.PwmOut.ToString("f2");
            newLine += "," + sectorPwm.ToString();
            newLine += "," + pdata.Vol.ToString("f2");
            newLine += "," + pdata.Current.ToString("f2");
            newLine += "," + pdata.Pull.ToString("f2");
            newLine += "," + pdata.Torque.ToString("f3");
            newLine += "," + pdata.RSpeed.ToString("f2");
           
            

            newLine += "," + temp;
            newLine += "," + pdata.SysPower.ToString("f2");
            newLine += "," + pdata.MotorPower.ToString("f2");
            newLine += "," + pdata.MotorRate.ToString("f2");
            newLine += "," + pdata.PropellerEffect.ToString("f2");
            newLine += "," + pdata.SysPowerEffect.ToString("f2");
            newLine += "," + pdata.PowerLossMaH.ToString("f2");
            newLine += "," + pdata.PowerLossWH.ToString("f2");



            WriteStr(newLine);
        }

        public void CreateAutoTestTempFile(string path,int benchMode=1)
        {
            try
            {
                if(ToolFunction.CheckFile(path))
                {
                    // Deleting first matters because the writer below opens in append mode and
                    // would otherwise add a second template after the old one.
                    File.Delete(path);
                }



                StreamWriter sw = new StreamWriter(path, true, Encoding.UTF8);

                string s = "宏定义模板，用户自动测试用户自定义测试序列模板导入设置";
                sw.WriteLine(s);
                s = "注意：1、模板文件第3行是标题行，不行进行任务修改，从第4行开始定义宏内容，供用户编辑";
                if(benchMode==2)
                {
                    s = "注意：1、模板文件第3行是标题行，不行进行任务修改，从第4行开始定义宏内容，供用户编辑，油门量2是共轴双桨测试台第2台设备的油门量，如果和主设备相同可不设置";
                }
                sw.WriteLine(s);

                s = "油门量(%),持续时间(秒)";
                if (benchMode == 2)
                {
                    s = "油门量(%),持续时间(秒),油门量2(%)";
                }

                sw.WriteLine(s);
                s = "10,5";
                sw.WriteLine(s);
                s = "20,5";
                sw.WriteLine(s);
                sw.Close();
            }
            catch (Exception)
            {

            }
        }

        //存储文件写入时间
        public  void WriteStr(string newLine)
        {
            // Each call opens, appends one line and closes, so rows reach the disk immediately at
            // the cost of one file open per sample.
            if (FilePath != "")
            {
                    using (StreamWriter sw = new StreamWriter(FilePath, true))
                    {
                        sw.WriteLine(newLine);
                        sw.Close();
                    }
                
            }
            else
            {
                log.WriteLogInfo("采集数据存储错误：未创建数据文件！");
            }
        }

        #region 高频数据采集文件
        //数据接收存储文件创建
        public void CreateFileHF()
        {


            // High-frequency variant of CreateFileNew: same header block, but a fourteen-column
            // title row that swaps the PWM-count, temperature and energy-loss columns for a
            // photoelectric RPM column.
            string sect = "sysInfo";


            string engineModel = iniHelper.ReadValue(sect, "engineModel", "");//测试马达型号(电机或发动机型号)
            string propellerSize = iniHelper.ReadValue(sect, "propellerSize", "");//螺旋桨大小
            string propellerDistance = iniHelper.ReadValue(sect, "propellerDistance", "")+propellerSize;//螺旋桨型号
            string eleControlModel = iniHelper.ReadValue(sect, "eleControlModel", "");//电调型号(设备ID)
            string testerName = iniHelper.ReadValue(sect, "testerName", "");//测试员姓名(测试员姓名)
            int pairCount = iniHelper.ReadValue(sect, "pairCount", 0);//电机极对数
            string powerModel = iniHelper.ReadValue(sect, "powerModel", "");//测试电源型号(软件版本)
            string memo = iniHelper.ReadValue(sect, "memo", "");
            string testMode= iniHelper.ReadValue(sect, "testMode", "未知");


            string ID = "";
            string SoftVersion = "";
            string firewareVersion = "";


            FilePath = ToolFunction.GetLogDataAndNameFullPath();

            if (!ToolFunction.CheckFile(FilePath))
            {
                sw = new StreamWriter(FilePath, true, Encoding.UTF8);


                string[] msg ={"-----------无人机动力系统高频采集-----------",
                   "设备ID：,"+ ID + ",软件版本：,"+ SoftVersion + ",固件版本：,"+firewareVersion,
                      "模式："+","+testMode,
                      "测试时间："+","+DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                      "测试员："+","+testerName,
                      "测试电机型号："+","+engineModel,
                      "电机极对数："+","+pairCount.ToString(),
                      "测试螺旋桨型号："+","+propellerDistance,
                      "测试电调型号："+","+ eleControlModel,
                      "测试电源型号："+","+powerModel,
                      "备注："+","+memo,
                      "------------www.vendor.example--------------"
                        
                   };

                for (int i = 0; i < msg.Length; i++)
                {
                    sw.WriteLine(msg[i]);
                }
                string newLine = "";
                newLine += ConstValues.RecordID;
                newLine += "," + ConstValues.systemTime;
                newLine += "," + ConstValues.pwmOutSeriesName;
                newLine += "," + ConstValues.volSeriesName;
                newLine += "," + ConstValues.currentSeriesName;
                newLine += "," + ConstValues.pullSeriesName;
                newLine += "," + ConstValues.torqueName;
                newLine += "," + ConstValues.rSpeedSeriesName;
                newLine += "," + ConstValues.rpmPhotoelectricityName;
                newLine += "," + ConstValues.powerSeriesName;
                newLine += "," + ConstValues.outPutPowerSeriesName;
                newLine += "," + ConstValues.motoEfficiencySeriesName;
                newLine += "," + ConstValues.propellerFEffectSeriesName;
                newLine += "," + ConstValues.sysPowerEffectSeriesName;

                sw.WriteLine(newLine);
                sw.Close();
            }
        }


        /// <summary>
        /// Writes a minimal file with one heading and fixed titles for three-axis thrust,
        /// three-axis torque and six voltages; it reads no INI settings.
        /// </summary>
        public  void CreateFileHF2()
        {
            FilePath = ToolFunction.GetLogDataAndNameFullPath();

            if (!ToolFunction.CheckFile(FilePath))
            {
                sw = new StreamWriter(FilePath, true, Encoding.UTF8);


                string[] msg ={"-----------采集测试-----------"
                   };

                for (int i = 0; i < msg.Length; i++)
                {
                    sw.WriteLine(msg[i]);
                }
                string newLine = "";
                newLine+="序号,时间,拉力Y,拉力X,拉力Z,扭矩Y,扭矩X,扭矩Z,电压1,电压2,电压3,电压4,电压5,电压6";
               

                sw.WriteLine(newLine);
                sw.Close();
            }
        }
        #endregion


       /// <summary>
       /// Guesses a file's encoding by reading the whole file: valid UTF-8, which includes plain
       /// ASCII, or a UTF-8 BOM gives UTF8; otherwise the leading bytes select big- or
       /// little-endian Unicode; anything else falls back to Encoding.Default. Its string parameter
       /// keeps it apart from object.GetType().
       /// </summary>
       public  Encoding GetType(string fileName)  
       {           
            //UTF-8 BOM 文件开头有 0xEF 0xBB 0xBF  
            byte[] ByteUTF8= new byte[] { 0xEF, 0xBB,0xBF };  
												 
            //FE FF 表示该文本文件采用big endian 的Unicode 存储  
            byte[] ByteBEUnicode = new byte[] { 0xFE, 0xFF, 0x00 };  
               
            //FF FE 表示该文本文件以little endian 的Unicode 存储
            byte[] ByteLEUnicode = new byte[] { 0xFF, 0xFE, 0x41 };  

            Encoding encoding = Encoding.Default;

            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs, Encoding.Default);
            try
            {
                int.TryParse(fs.Length.ToString(), out int length);
                byte[] byteText = br.ReadBytes(length);

                // An empty file counts as valid UTF-8 here, so the short-circuit returns UTF8
                // without indexing into byteText.
                if (IsUTF8Bytes(byteText) || (byteText[0] == 0xEF && byteText[1] == 0xBB && byteText[2] == 0xBF))
                {
                    encoding = Encoding.UTF8;
                }
                else if (byteText[0] == 0xFE && byteText[1] == 0xFF && byteText[2] == 0x00)
                {
                    encoding = Encoding.BigEndianUnicode;
                }
                else if (byteText[0] == 0xFF && byteText[1] == 0xFE)
                {
                    encoding = Encoding.Unicode;
                }
            }
            finally
            {
                br.Close();
                fs.Close();
                fs.Dispose();
            }

            return encoding;
        }

        /// <summary>
        /// Walks the bytes as UTF-8: a lead byte's count of leading 1 bits gives its sequence
        /// length, and each following byte must have the 10xxxxxx form. For 0xE4, shifting gives
        /// 0xC8 then 0x90, both with the top bit set, so the counter becomes 3 and two continuation
        /// bytes are expected.
        /// </summary>
        private  bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;//计算当前正分析的字符应还有的字节数  
			byte curByte;//当前分析的字节.  
			for (int i = 0; i < data.Length; i++)
			{
				curByte = data[i];
				if (charByteCounter == 1)
				{
					if (curByte >= 0x80)
					{
						//判断当前  
						while (((curByte <<= 1) & 0x80) != 0)
						{
							charByteCounter++;
						}
						//标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X　  
						if (charByteCounter == 1 || charByteCounter > 6)
						{
							// A lone continuation byte (one leading 1) or a lead byte claiming
							// more than six bytes rules out UTF-8.
							return false;
						}
					}
				}
				else
				{
					//若是UTF-8 此时第一位必须为1  
					if ((curByte & 0xC0) != 0x80)
					{
						return false;
					}
					charByteCounter--;
				}
			}
			if (charByteCounter > 1)
			{
				// Data ending partway through a multi-byte sequence throws instead of returning
				// false, and GetType lets that exception reach its caller.
				throw new Exception("非预期的byte格式");
			}
			return true;
        }

        /// <summary>
        /// 打开文件读取
        /// </summary>
        /// <param name="flieName"></param>
        /// <returns></returns>
        public List<string> OpenLogFile(string flieName)
        {
            // The list is returned even after an error, holding whatever lines were read before
            // it, and the error is shown to the user.
            List<string> list = new List<string>();

            try
            {
              Encoding encoding= this.GetType(flieName);
                StreamReader sr = new StreamReader(flieName, encoding);

                list.Clear();
                string strLine = "";


                while ((strLine = sr.ReadLine()) != null)
                {
                    list.Add(strLine);
                }

                sr.Close();

                return list;
            }
            catch (Exception  ex)
            {
                ToolFunction.ShowMessage(ex.Message);

                return list;
            }

        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public  void CloseFile()
        {
            // Waits 100 ms before closing; any exception from closing is ignored.
            try
            {
                
                if (sw != null)
                {
                    System.Threading.Thread.Sleep(100);

                    sw.Close();
                }
            }
            catch
            {

            }
        }


        #endregion
    }
}
