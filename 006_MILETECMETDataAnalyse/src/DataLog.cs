/*
 * Loads a comma-separated test log into memory, indexes its columns from the title row on the 13th
 * line, and turns each data row into a ProctrolData20 record. It can also start a new CSV that
 * copies the loaded log's 12-line header, adds four ambient readings to it, and then appends
 * formatted records to it. Reading goes OpenLogFile, then GetType to pick the encoding, then
 * FileContent, then ReadLogTitle, which rebuilds ItemStr, DicTitleIndex and titleArr; after that,
 * ReadLog is called row by row in file order because it carries an hour counter between rows.
 * Writing needs a log opened first, because CreateFile and WriteLog both walk titleArr. WriteLog
 * formats each value through GetV and hands the line to WriteStr, which appends to the FilePath
 * that CreateFile set. GetNewfileName and the static EntityListToDataTable use none of this shared
 * state.
 */
using MILETEC.Model;
using MILETEC.TOOL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MILETEC.MET.DataAnalyse
{
    public class DataLog
    {
        /// <summary>
        /// Used only by WriteStr, to record rows that could not be stored.
        /// </summary>
        private LogHelper log = new LogHelper();
        /// <summary>
        /// Becomes the HH part of short "mm:ss.f" times in ReadLog. It only grows while a file is
        /// read, so once it passes 23 ParseExact throws and every later short-time row comes back
        /// null until the next OpenLogFile.
        /// </summary>
        private int timeHours = 1;
        /// <summary>
        /// Armed by a row whose first time field is above zero, so a run of zero rows after a wrap
        /// advances the hour once, not once per row. Example: "59:59.9", "00:00.1", "00:00.2" gives
        /// hours 1, 2, 2.
        /// </summary>
        private bool isAddHour = false;
        /// <summary>
        /// Assigned only after the lines are read and the titles are parsed without an exception,
        /// so a failed open leaves the previous path here.
        /// </summary>
        public string FileUrl { get; set; } = "";
        /// <summary>
        /// 文件的所有记录
        /// </summary>
        public List<string> FileContent = new List<string>();
        /// <summary>
        /// 记录文件的标题索引
        /// </summary>
        private Dictionary<string, int> DicTitleIndex = new Dictionary<string, int>();
        /// <summary>
        /// Section name "DataAnalyse"; ReadLogTitle stores the mapped column list here under key
        /// system/allItemInfo.
        /// </summary>
        private INIHelper iniConfig = new INIHelper("DataAnalyse");//配置文件
        /// <summary>
        /// 读取一条记录
        /// </summary>
        public  ProctrolData20 ReadLog(int i)
        {
            // i is not range-checked and this read sits outside the try, so an index past
            // FileContent.Count throws to the caller instead of giving null.
            string line = FileContent[i];
            // A blank line, such as a trailing empty line in the file, gives null.
            if (line == null || line == "")
                return null;
            else
            {
                // Every field keeps its default when the row is too short or the first field is
                // empty, and that default record is returned rather than null.
                ProctrolData20 pd = new ProctrolData20();
                // Positions come from DicTitleIndex, so ReadLogTitle must have run on this same
                // FileContent; a stale index would read the wrong cells.
                List<string> stringArr = line.Split(',').ToList();
                if (stringArr.Count > 0)
                {
                    // The unguarded reads below, such as a missing title key, text that is not a
                    // number or a title index beyond this row's length, jump to the catch and make
                    // the whole row null. Optional columns have their own try and fall back to 0
                    // instead.
                    try
                    {

                        // Rows with five or fewer fields, and rows whose first field is empty,
                        // skip all parsing.
                        if (stringArr.Count > 5)
                        {


                            if (stringArr[0] != "")
                            {
                                // The text goes through double first so a fractional value is
                                // accepted; Convert.ToUInt32 then rounds to nearest with ties to
                                // even: "12.6" gives 13 and "12.5" gives 12. Negative text throws
                                // and nulls the row.
                                pd.Time1 = Convert.ToUInt32(Convert.ToDouble(stringArr[0]));//时间
                                // Time text of seven characters or fewer, such as "59:59.9", is
                                // taken as minutes:seconds.tenths and given an hour prefix. Longer
                                // text goes to Convert.ToDateTime, which uses the current culture.
                                if (stringArr[1].Length < 8)
                                {
                                    // Takes the first colon field, which is 59 in "59:59.9".
                                    var hour = Convert.ToInt32(stringArr[1].Split(':')[0]);
                                    if (hour > 0)
                                    {
                                        isAddHour = true;
                                    }
                                    // This state lives on the instance and OpenLogFile resets it, so
                                    // rows must be read in file order and each file starts in hour
                                    // 1. Example: "59:59.9" then "0:00.1" moves timeHours from 1
                                    // to 2.
                                    if (isAddHour && hour == 0)
                                    {
                                        isAddHour = false;
                                        timeHours++;
                                    }
                                    // Example: timeHours 2 and "05:12.3" give "02:05:12.3". The
                                    // format HH:mm:ss.f has no date part, so the date becomes the
                                    // current day, and exactly one fractional digit is expected.
                                    var str = timeHours.ToString().PadLeft(2, '0') + ":" + stringArr[1];
                                    pd.AVGTime = DateTime.ParseExact(str, "HH:mm:ss.f", System.Globalization.CultureInfo.CurrentCulture);//时间
                                }
                                else
                                {
                                    pd.AVGTime = Convert.ToDateTime(stringArr[1]);//时间
                                }
                               
                                // With neither the ConstValues voltage title nor its alias
                                // present, Vol keeps its default of the record.
                                if (DicTitleIndex.ContainsKey(ConstValues.volSeriesName))
                                {
                                    pd.Vol = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.volSeriesName]]);
                                }else
                                {
                                     // A log may title voltage "Vol - V" instead; the shared title
                                     // name stays as it is for the next file.
                                    if (DicTitleIndex.ContainsKey("Vol - V"))
                                    {
                                        pd.Vol = Convert.ToDouble(stringArr[DicTitleIndex["Vol - V"]]);
                                    }
                                }
                                // Current, pull, torque and speed, and OutPwmV further down, have
                                // no ContainsKey test and no try, so a log without one of these
                                // titles gives null for every data row.
                                pd.Current = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.currentSeriesName]]);
                                pd.Pull = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.pullSeriesName]]);
                                pd.Torque = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.torqueName]]);
                                pd.RSpeed = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.rSpeedSeriesName]]);

                                // Pattern for the optional columns: read only when the title
                                // exists, 0 when the cell does not parse, and the default of the
                                // record when the title is absent.
                                if (DicTitleIndex.ContainsKey(ConstValues.airSpeedSeriesName))
                                {
                                    try
                                    {
                                        pd.AirSpeed = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.airSpeedSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.AirSpeed = 0;
                                    }
                                }
                                // Temperature has no ContainsKey test, so a missing title throws
                                // inside this try and ends as 0, the same as a "-" cell.
                                try
                                {
                                    if (stringArr[DicTitleIndex[ConstValues.tempSeriesName]] != "-")
                                    {
                                        pd.Temp = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.tempSeriesName]]);
                                    }
                                    else
                                    {
                                        pd.Temp = 0;
                                    }
                                }
                                catch
                                {
                                    pd.Temp = 0;
                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.rpmPhotoelectricityName))
                                {
                                    try
                                    {
                                        pd.LightSpeedV = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.rpmPhotoelectricityName]]);
                                    }
                                    catch
                                    {
                                        pd.LightSpeedV = 0;
                                    }
                                }
                                // Like temperature, a missing PWM title or a bad cell gives 0
                                // rather than nulling the row.
                                try
                                {

                                    pd.PwmOut = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.pwmOutSeriesName]]);
                                }
                                catch
                                {
                                    pd.PwmOut = 0;
                                }
                                // Not wrapped in a try: a missing title or non-numeric cell sends
                                // control to the outer catch and the row is null.
                                pd.OutPwmV = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.pwmOutCountSeriesName]]);

                                if (DicTitleIndex.ContainsKey(ConstValues.environmentTempName))
                                {
                                    try
                                    {
                                        if (stringArr[DicTitleIndex[ConstValues.environmentTempName]] != "-")
                                        {
                                            pd.AirTemp = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.environmentTempName]]);
                                        }
                                        else
                                        {
                                            pd.AirTemp = 0;
                                        }
                                    }
                                    catch
                                    {
                                        pd.AirTemp = 0;
                                    }
                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.humidityName))
                                {
                                    try
                                    {
                                        pd.AirHumidity = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.humidityName]]);
                                    }
                                    catch
                                    {
                                        pd.AirHumidity = 0;
                                    }

                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.qualityName))
                                {
                                    try
                                    {
                                        pd.AirQulity = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.qualityName]]);
                                    }
                                    catch
                                    {
                                        pd.AirQulity = 0;
                                    }
                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.airPressureName))
                                {
                                    try
                                    {
                                        pd.AirPressure = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.airPressureName]]);
                                    }
                                    catch
                                    {
                                        pd.AirPressure = 0;
                                    }

                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.powerLossMaHSeriesName))
                                {
                                    try
                                    {
                                        pd.PowerLossMaH = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.powerLossMaHSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.PowerLossMaH = 0;
                                    }

                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.powerLossWHSeriesName))
                                {
                                    try
                                    {
                                        pd.PowerLossWH = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.powerLossWHSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.PowerLossWH = 0;
                                    }
                                }
                                // No ContainsKey test, but the try turns a missing title into 0.
                                try
                                {
                                    pd.SysPower = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.powerSeriesName]]);
                                }
                                catch
                                {
                                    pd.SysPower = 0;
                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.outPutPowerSeriesName))
                                {
                                    try
                                    {
                                        pd.MotorPower = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.outPutPowerSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.MotorPower = 0;
                                    }
                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.motoEfficiencySeriesName))
                                {
                                    try
                                    {
                                        pd.MotorRate = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.motoEfficiencySeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.MotorRate = 0;
                                    }
                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.propellerFEffectSeriesName))
                                {
                                    try
                                    {
                                        pd.PropellerEffect = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.propellerFEffectSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.PropellerEffect = 0;
                                    }
                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.sysPowerEffectSeriesName))
                                {
                                    try
                                    {
                                        pd.SysPowerEffect = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.sysPowerEffectSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.SysPowerEffect = 0;
                                    }

                                }

                                if (DicTitleIndex.ContainsKey(ConstValues.outPutFSeriesName))
                                {
                                    try
                                    {
                                        pd.PropellerPowerDymanic = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.outPutFSeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.PropellerPowerDymanic = 0;
                                    }
                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.propellerEfficiencySeriesName))
                                {
                                    try
                                    {
                                        pd.PropellerRate_Dymanic = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.propellerEfficiencySeriesName]]);
                                    }
                                    catch
                                    {
                                        pd.PropellerRate_Dymanic = 0;
                                    }
                                }
                                if (DicTitleIndex.ContainsKey(ConstValues.allEfficiencySeriesName))
                                {
                                    try
                                    {
                                        pd.SysRate_Dymanic = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.allEfficiencySeriesName]]);

                                    }
                                    catch
                                    {
                                        pd.SysRate_Dymanic = 0;
                                    }
                                }

                                #region 动态2
                                // The D2 voltage title switches on the second group. Once it
                                // exists, all fourteen other D2 columns read here must exist and
                                // parse, with "-" allowed only for D2 temperature; any failure
                                // nulls the whole row.
                                if (DicTitleIndex.ContainsKey("D2 " + ConstValues.volSeriesName))
                                {
                                    pd.Vol2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.volSeriesName]]);
                                    pd.Current2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.currentSeriesName]]);
                                    pd.Pull2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.pullSeriesName]]);
                                    pd.Torque2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.torqueName]]);
                                    pd.RSpeed2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.rSpeedSeriesName]]);
                                    pd.LightSpeedV2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.rpmPhotoelectricityName]]);
                                    if (stringArr[DicTitleIndex["D2 " + ConstValues.tempSeriesName]] != "-")
                                    {
                                        pd.Temp2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.tempSeriesName]]);
                                    }
                                    else
                                    {
                                        pd.Temp2 = 0;
                                    }

                                    pd.PwmOut2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.pwmOutSeriesName]]);

                                    pd.PowerLossMaH2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.powerLossMaHSeriesName]]);

                                    pd.PowerLossWH2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.powerLossWHSeriesName]]);

                                    pd.SysPower2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.powerSeriesName]]);

                                    pd.MotorPower2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.outPutPowerSeriesName]]);

                                    pd.MotorRate2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.motoEfficiencySeriesName]]);

                                    pd.PropellerEffect2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.propellerFEffectSeriesName]]);

                                    pd.SysPowerEffect2 = Convert.ToDouble(stringArr[DicTitleIndex["D2 " + ConstValues.sysPowerEffectSeriesName]]);

                                }
                                #endregion

                                #region DT
                                // Needs the HF_DT title and more than 30 fields in this row. The
                                // other ten HF titles must then be present and numeric, or the row
                                // is null.
                                if (DicTitleIndex.ContainsKey(ConstValues.HF_DT) && stringArr.Count > 30)
                                {

                                    pd.hfAimSpeed = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFaimSpeed]]);
                                    pd.hfAirPress = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFairPressure]]);
                                    pd.hfDT = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HF_DT]]);
                                    pd.hfMK = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HF_MK]]);
                                    pd.hfPWM = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HF_PWM]]);
                                    pd.hfRPM = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFspeed]]);
                                    pd.hfStatus = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFstatus]]);
                                    pd.hfTEMPairIN = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFAirTemp_in]]);
                                    pd.hfTEMPmotor = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFblockTemp]]);
                                    pd.hfThrottleV = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFThrottle]]);
                                    pd.hfVOL = Convert.ToDouble(stringArr[DicTitleIndex[ConstValues.HFbatVol]]);
                                }

                                #endregion

                            }
                        }
                        // Also reached for short rows and for rows with an empty first field,
                        // which return the default record.
                        return pd;
                    }
                    catch (Exception ex)
                    {

                        // The exception detail is dropped; null is the only signal that a
                        // conversion failed.
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 返回名称（带路径）
        /// </summary>
        public string GetNewfileName() {
            // Only the log subfolder of the user data directory is searched; a missing folder
            // means no log was found.
            string path = ToolFunction.GetLogDataFullPath();
          // Takes the newest .csv file by last write time. The extension test ignores case, so
          // ".CSV" also matches.
          FileInfo fi = GetLatestFileTimeInfo(path  ,".csv");
            string FileName = "";
            if (fi != null) { FileName = fi.FullName; }
            // The result is "" when no matching file exists.
            return FileName;
        }
        /// <summary>
        /// 获取文件夹下最新的文件信息
        /// </summary>
        private FileInfo GetLatestFileTimeInfo(string dir, string ext)
        {
            List<FileInfo> list = new List<FileInfo>();
            DirectoryInfo directory = new DirectoryInfo(dir);
            // A missing folder gives an empty array, so the method returns null instead of
            // throwing.
            FileInfo[] files = directory.Exists ? directory.GetFiles() : new FileInfo[0];
            foreach (FileInfo file in files){
                // A file with no extension has an Extension of "" and never matches.
                if (file.Extension.ToUpper() == ext.ToUpper()){
                    list.Add(file);
                }
            }
           // OrderBy is stable, so among files with equal LastWriteTime the one GetFiles listed
           // last is chosen; an empty list gives null.
           var orderList = list.OrderBy(x => x.LastWriteTime);   
            return orderList.LastOrDefault();
        }
        /// <summary>
        /// 打开Log文件，同时获取第 13行的标题信息
        /// </summary>
        /// <param name="flieName"></param>
        /// <returns></returns>
        public List<string> OpenLogFile(string flieName, Dictionary<string, RTData> RTItemInfo)
        {
            try
            {
                // GetType reads the whole file once to detect the encoding, then StreamReader
                // reads it again. A missing or unreadable file throws here and lands in the catch.
                Encoding FileEncoding = GetType(flieName);
                StreamReader sr = new StreamReader(flieName, FileEncoding);
                // A file that fails to open or read leaves no lines (see the catch below).
                FileContent.Clear();
                timeHours = 1;
                isAddHour = false;
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    FileContent.Add(line);
                }
                sr.Close();
                // Must come after the lines are loaded, because ReadLogTitle reads
                // FileContent[12].
                ReadLogTitle(RTItemInfo);
                FileUrl = flieName;//获取打开文件的地址
            }
            catch (Exception ex)
            {
                FileContent.Clear();
            }

            // On failure the caller gets no lines, so a missing, locked or unreadable file is
            // rejected rather than taken for the log loaded before it.
            return FileContent;
        }
        /// <summary>
        /// Returns UTF-8 when the whole content is valid UTF-8 or starts with EF BB BF, so plain
        /// ASCII files count as UTF-8. It returns big-endian UTF-16 for FE FF 00, little-endian
        /// UTF-16 for a leading FF FE, and Encoding.Default otherwise.
        /// </summary>
        public Encoding GetType(string fileName)
        {
            byte[] UTF32Bytes = { 0xFF, 0xFE, 0x41 };
            byte[] BigEndianUnicodeBytes = { 0xFE, 0xFF, 0x00 };
            byte[] UTF8Bytes = { 0xEF, 0xBB, 0xBF };
            Encoding reVal = Encoding.Default;
            // FileShare.ReadWrite allows detection on a file that another process still has open
            // for writing.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            try
            {
                int i;
                // A length that does not fit an int fails TryParse and leaves i at 0. The empty
                // array then passes IsUTF8Bytes and is reported as UTF-8, the same as an empty
                // file.
                int.TryParse(fs.Length.ToString(), out i);
                byte[] ss = r.ReadBytes(i);
                // A UTF-16 byte-order mark fails IsUTF8Bytes because FF has eight leading 1 bits
                // and FE has seven, so those files reach the tests below. Data that ends in the
                // middle of a multi-byte character makes IsUTF8Bytes throw, and the exception
                // leaves this method after the finally has run.
                if (IsUTF8Bytes(ss) || (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
                {
                    reVal = Encoding.UTF8;
                }
                else if (ss[0] == 0xFE && ss[1] == 0xFF && ss[2] == 0x00)
                {
                    reVal = Encoding.BigEndianUnicode;
                }
                else if (ss[0] == 0xFF && ss[1] == 0xFE)
                {
                    reVal = Encoding.Unicode;
                }
            }
            finally
            {
                // Runs even when IsUTF8Bytes throws, so the file handle is released before the
                // exception reaches OpenLogFile.
                r.Close();
                fs.Close();
                fs.Dispose();
            }
            return reVal;
        }
        /// <summary>
        /// Walks the bytes as a UTF-8 state machine in which charByteCounter is the number of bytes
        /// the current character still needs, counting the lead byte. Example: E4 B8 AD. E4 has
        /// three leading 1 bits, so the counter becomes 3, and B8 and AD each match 10xxxxxx and
        /// bring it back down to 1.
        /// </summary>
        private bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1; //计算当前正分析的字符应还有的字节数
            byte curByte; //当前分析的字节.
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
            // Input that ends before all of a character's continuation bytes are seen throws
            // instead of returning false.
            if (charByteCounter > 1)
            {
                throw new Exception("非预期的byte格式");
            }
            return true;
        }
        /// <summary>
        /// 将实体类的类表转为datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList"></param>
        /// <returns></returns>
        public static DataTable EntityListToDataTable<T>(List<T> entityList)
        {

            DataTable dt = new DataTable();
            Type entityType = typeof(T);

            // Columns come from the public properties of T, not from the runtime type of each
            // item.
            PropertyInfo[] properties = entityType.GetProperties();

            Type propType = null;

            foreach (var prop in properties)
            {
                //设置可空类型
                if (prop.PropertyType.IsGenericType) {propType = Nullable.GetUnderlyingType(prop.PropertyType);} else { propType = prop.PropertyType; }
                // A nullable property becomes a column of its underlying type, so int? becomes an
                // int column. A type whose full name does not start with "System" gets no column
                // and is skipped in every row.
                if (propType.FullName.StartsWith("System")) { dt.Columns.Add(prop.Name, propType); }
            }

            // A null or empty list gives a table with columns but no rows.
            if (entityList != null && entityList.Count > 0)
            {
                foreach (T item in entityList)
                {
                    DataRow row = dt.NewRow();
                    foreach (PropertyInfo prop in properties)
                {
                        // A null property value is stored as DBNull.Value.
                        if (dt.Columns.Contains(prop.Name)) { object val = prop.GetValue(item, null);row[prop.Name] = val == null ? (object)DBNull.Value : val;}
                }
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }
        /// <summary>
        /// 读取文件的标题
        /// </summary>
        private string[] titleArr;
        /// <summary>
        /// Returns true on every path. With 12 lines or fewer, DicTitleIndex ends up empty,
        /// titleArr keeps the previous file's titles (or stays null), and the INI file is left
        /// unchanged.
        /// </summary>
        public bool ReadLogTitle(Dictionary<string, RTData> RTItemInfo)
        {
            // ItemStr is rebuilt first because its keys come from ConstValues names, which the
            // language setting may change.
            InitItemDict();
            bool FileIsValid = true;
            // Needed because Add below would throw on titles left over from the previous file.
            DicTitleIndex.Clear();//文件更改后，要重新读取
          
            string allItemInfo = "";
            try
            {
                if (FileContent.Count > 12) {
                    string line = FileContent[12];
                    // Titles are matched exactly, spaces included, against ConstValues names and
                    // the "D2 " forms.
                    titleArr = line.Split(',');//可能出现索引不对的情况
                    for (int i = 0; i < titleArr.Length; i++)
                    { 
                        try
                        {
                            // A repeated title throws on Add and is caught, so the first column
                            // with that title keeps its index and the repeat adds nothing to
                            // allItemInfo.
                            DicTitleIndex.Add(titleArr[i], i);
                            // Columns 0 and 1 hold the time fields; they are indexed but never
                            // listed.
                            if (i >= 2)
                            {
                                if (ItemStr.ContainsKey(titleArr[i]))
                                {
                                    var cellname = ItemStr[titleArr[i]];
                                    // Each entry is the property name, "^" and that item's Title
                                    // from RTItemInfo, followed by a comma. If RTItemInfo has no
                                    // such key, the lookup throws and only that column is left
                                    // out.
                                    allItemInfo += cellname + "^" + RTItemInfo[cellname].Title + ",";
                                }
                            }

                        }
                        catch(Exception ex)
                        {
                            string mess = ex.Message;
                            //存在不兼容的情况
                        }
                    }
                    // Drops the trailing comma; when no column was mapped, the stored value stays
                    // as it was.
                    if (allItemInfo.Length > 1)
                    {
                        allItemInfo = allItemInfo.Remove(allItemInfo.Length - 1);
                        iniConfig.WriteValue("system", "allItemInfo", allItemInfo);
                    }
                }
            }
            catch
            {}
            return FileIsValid;
        }
        /// <summary>
        /// Maps a log title to a ProctrolData20 property name; ReadLogTitle uses that name as the
        /// RTItemInfo key.
        /// </summary>
        private Dictionary<string, string> ItemStr = new Dictionary<string, string>();
        /// <summary>
        /// Add throws on a repeated key, and ReadLogTitle calls this before its try, so two
        /// ConstValues names with the same text would end OpenLogFile in its catch with no lines.
        /// </summary>
        private void InitItemDict()
        {
            ItemStr.Clear();
            ItemStr.Add(ConstValues.volSeriesName, "Vol");
            // The alias is added only when it differs, because Add would throw if the voltage
            // title were already "Vol - V".
            if (ConstValues.volSeriesName != "Vol - V")//解决数据库中名字不同
            {
                ItemStr.Add("Vol - V", "Vol");
            }
            ItemStr.Add(ConstValues.currentSeriesName, "Current");
            ItemStr.Add(ConstValues.pullSeriesName, "Pull");
            ItemStr.Add(ConstValues.torqueName, "Torque");
            ItemStr.Add(ConstValues.tempSeriesName, "Temp");
            
            ItemStr.Add(ConstValues.rSpeedSeriesName, "RSpeed");
            ItemStr.Add(ConstValues.pwmOutSeriesName, "PwmOut");
            ItemStr.Add(ConstValues.pwmOutCountSeriesName, "OutPwmV");
            ItemStr.Add(ConstValues.airSpeedSeriesName, "AirSpeed");

            ItemStr.Add(ConstValues.motoEfficiencySeriesName, "MotorRate");
            ItemStr.Add(ConstValues.propellerFEffectSeriesName, "PropellerEffect");
            ItemStr.Add(ConstValues.outPutPowerSeriesName, "MotorPower");
            ItemStr.Add(ConstValues.sysPowerEffectSeriesName, "SysPowerEffect");
            ItemStr.Add(ConstValues.allEfficiencySeriesName, "SysRate_Dymanic");
            ItemStr.Add(ConstValues.outPutFSeriesName, "PropellerPowerDymanic");
            ItemStr.Add(ConstValues.propellerEfficiencySeriesName, "PropellerRate_Dymanic");
            ItemStr.Add(ConstValues.powerLossMaHSeriesName, "PowerLossMaH");
            ItemStr.Add(ConstValues.powerLossWHSeriesName, "PowerLossWH");
            ItemStr.Add(ConstValues.powerSeriesName, "SysPower");
            ItemStr.Add(ConstValues.environmentTempName, "AirTemp");
            ItemStr.Add(ConstValues.airPressureName, "AirPressure");
            ItemStr.Add(ConstValues.humidityName, "AirHumidity");
            ItemStr.Add(ConstValues.qualityName, "AirQulity");
            ItemStr.Add(ConstValues.rpmPhotoelectricityName, "LightSpeedV");
            // Second-group keys are the base titles with the "D2 " prefix, the same form ReadLog
            // looks up.
            ItemStr.Add("D2 "+ConstValues.volSeriesName, "Vol2");
            ItemStr.Add("D2 "+ConstValues.currentSeriesName, "Current2");
            ItemStr.Add("D2 "+ConstValues.pullSeriesName, "Pull2");
            ItemStr.Add("D2 "+ConstValues.torqueName, "Torque2");
            ItemStr.Add("D2 "+ConstValues.tempSeriesName, "Temp2");
            ItemStr.Add("D2 "+ConstValues.rSpeedSeriesName, "RSpeed2");

            ItemStr.Add("D2 "+ConstValues.motoEfficiencySeriesName, "MotorRate2");
            ItemStr.Add("D2 "+ConstValues.propellerFEffectSeriesName, "PropellerEffect2");
            ItemStr.Add("D2 "+ConstValues.outPutPowerSeriesName, "MotorPower2");
            ItemStr.Add("D2 "+ConstValues.sysPowerEffectSeriesName, "SysPowerEffect2");
            ItemStr.Add("D2 "+ConstValues.powerLossMaHSeriesName, "PowerLossMaH2");
            ItemStr.Add("D2 "+ConstValues.powerLossWHSeriesName, "PowerLossWH2");
            ItemStr.Add("D2 "+ConstValues.powerSeriesName, "SysPower2");
            ItemStr.Add("D2 "+ConstValues.rpmPhotoelectricityName, "LightSpeedV2");
            // Keys for the HF columns that ReadLog reads when HF_DT is present.
            ItemStr.Add(ConstValues.HFThrottle, "hfThrottleV");
            ItemStr.Add(ConstValues.HFspeed, "hfRPM");
            ItemStr.Add(ConstValues.HFblockTemp, "hfTEMPmotor");
            ItemStr.Add(ConstValues.HFAirTemp_in, "hfTEMPairIN");
            ItemStr.Add(ConstValues.HF_DT, "hfDT");
            ItemStr.Add(ConstValues.HF_MK, "hfMK");
            ItemStr.Add(ConstValues.HFbatVol, "hfVOL");
            ItemStr.Add(ConstValues.HF_PWM, "hfPWM");
            ItemStr.Add(ConstValues.HFaimSpeed, "hfAimSpeed");
            ItemStr.Add(ConstValues.HFairPressure, "hfAirPress");
            ItemStr.Add(ConstValues.HFstatus, "hfStatus");

        }
        /// <summary>
        /// 创建一个文件
        /// </summary>
        public void CreateFile(string path, double airTemp, double airHum, double airPress, double airQulity)
        {
            StreamWriter sw = null;
            try
            {
                // Set before any file work, so later WriteStr calls target this path even when
                // creation below fails.
                FilePath = path;//路径 filePath
                if (ToolFunction.CheckFile(path))
                {
                    // The old file is removed first, so the append-mode writer below starts on an
                    // empty file.
                    File.Delete(path);
                }
                // Encoding.UTF8 puts a byte-order mark at the start of the file. WriteStr appends
                // later rows with StreamWriter's default UTF-8, so no further mark appears inside
                // the file.
                sw = new StreamWriter(path, true, Encoding.UTF8);

                //填充Log文件说明部分
                string[,] arratLog = new string[12, 7];
                // Copies up to seven cells from each of the first 12 loaded lines. Missing lines
                // or cells stay null and print as empty fields; a line "a,b,c" gives "a,b,c,,,".
                for (int i = 0; i < FileContent.Count && i < 12; i++)
                {
                    string[] arrStr = FileContent[i].Split(',');
                    int col = 0;
                    while (col < arrStr.Length && col < 7) {
                        arratLog[i, col] = arrStr[col];col++;
                    }
                }
                // Cells (5,4) to (8,4) and (5,5) to (8,5) overwrite whatever the loaded header had
                // in those places.
                arratLog[5, 4] = "环境温度：";
                arratLog[6, 4] = "环境湿度：";
                arratLog[7, 4] = "大气压：";
                arratLog[8, 4] = "空气质量：";

                // Two decimals for the first three values, so 25.456 gives "25.46"; air quality
                // uses f0, so 41.6 gives "42".
                arratLog[5, 5] = airTemp.ToString("f2");
                arratLog[6, 5] = airHum.ToString("f2");
                arratLog[7, 5] = airPress.ToString("f2");
                arratLog[8, 5] = airQulity.ToString("f0");
                // Only columns 0 to 5 are written, so every header line has six fields and a
                // seventh copied cell is dropped.
                for (int i = 0; i < 12; i++)
                {
                    sw.WriteLine(arratLog[i, 0] + "," +
                        arratLog[i, 1] + "," +
                        arratLog[i, 2] + "," +
                        arratLog[i, 3] + "," +
                        arratLog[i, 4] + "," + arratLog[i, 5]);
                }

                //填充数据部分
                string line = "序号";
                // The title row takes titleArr from the last ReadLogTitle call, so a log must be
                // opened first or this throws and the error is shown. Column 0 is replaced by "序号", and
                // the four ambient columns are left out because they are now in the header.
                for (int i = 0; i < titleArr.Length; i++)
                {
                    //4个环境参数不需要替代
                    if (i == 0 || titleArr[i] == ConstValues.environmentTempName ||
                        titleArr[i] == ConstValues.airPressureName ||
                        titleArr[i] == ConstValues.humidityName ||
                        titleArr[i] == ConstValues.qualityName)
                        continue;
                    // The resulting row is "序号", then titleArr[1], then titles 2 onward without
                    // the four ambient ones. This is the same order WriteLog uses, so header and
                    // data columns line up.
                    line += "," + titleArr[i];
                }
                sw.WriteLine(line);

            }
            catch (Exception ex)
            {
                // The error is shown, not rethrown, and FilePath keeps the new path.
                ToolFunction.ShowMessage(ex.Message);
            }
            finally
            {
                // The null-conditional is needed because the writer is still null if the delete or
                // the constructor threw.
                sw?.Close();
            }
        }
        /// <summary>
        /// Builds one row: the index, AVGTime in the default format of the current culture, then
        /// GetV for each title from column 2 on, skipping the ambient four. A title GetV does not
        /// know gives an empty field, so positions stay aligned with the header. titleArr and pdata
        /// must be non-null, because the uses outside the try would throw.
        /// </summary>
        public void WriteLog(ProctrolData20 pdata, int index) {
           
            string linestr = "";
            linestr += index.ToString() + "," + pdata.AVGTime.ToString();
            for (int i = 0; i < titleArr.Length; i++)
            {
                
                try
                {
                    if (i < 2)
                        continue;
                    //4个环境参数不需要替代
                    if (titleArr[i] == ConstValues.environmentTempName
                        || titleArr[i] == ConstValues.airPressureName
                        || titleArr[i] == ConstValues.humidityName ||
                        titleArr[i] == ConstValues.qualityName)
                        continue;
                    linestr += "," + GetV(pdata, titleArr[i]);
                }
                catch
                {
                }
            }
            //写入文件中
            WriteStr(linestr);
        }
        private string GetV(ProctrolData20 pdata, string titleName)
        {
            // Any title not matched below returns "", which keeps an empty field in the row.
            string value = "";
            // Decimal places vary per column, such as f0 for pull and speed and f3 for torque. The
            // four ambient branches are never reached from WriteLog because it skips those titles.
            // No "D2 " or engine titles are handled here. Voltage may be titled "Vol - V" too, as in
            // ReadLog.
            if (titleName == ConstValues.volSeriesName || titleName == "Vol - V")
                value = pdata.Vol.ToString("f2");
            else if (titleName == ConstValues.currentSeriesName)
                value = pdata.Current.ToString("f2");
            else if (titleName == ConstValues.pullSeriesName)
                value = pdata.Pull.ToString("f0");
            else if (titleName == ConstValues.torqueName)
                value = pdata.Torque.ToString("f3");
            else if (titleName == ConstValues.rSpeedSeriesName)
                value = pdata.RSpeed.ToString("f0");
            else if (titleName == ConstValues.pwmOutSeriesName)
                value = pdata.PwmOut.ToString("f1");
            else if (titleName == ConstValues.pwmOutCountSeriesName)
                value = pdata.OutPwmV.ToString("f0");
            else if (titleName == ConstValues.airSpeedSeriesName)
                value = pdata.AirSpeed.ToString("f2");
            else if (titleName == ConstValues.tempSeriesName)
                value = pdata.Temp.ToString("f1");
            else if (titleName == ConstValues.motoEfficiencySeriesName)
                value = pdata.MotorRate.ToString("f1");
            else if (titleName == ConstValues.propellerFEffectSeriesName)
                value = pdata.PropellerEffect.ToString("f2");
            else if (titleName == ConstValues.outPutPowerSeriesName)
                value = pdata.MotorPower.ToString("f2");
            else if (titleName == ConstValues.sysPowerEffectSeriesName)
                value = pdata.SysPowerEffect.ToString("f2");
            else if (titleName == ConstValues.allEfficiencySeriesName)
                value = pdata.SysRate_Dymanic.ToString("f1");
            else if (titleName == ConstValues.outPutFSeriesName)
                value = pdata.PropellerPowerDymanic.ToString("f2");
            else if (titleName == ConstValues.propellerEfficiencySeriesName)
                value = pdata.PropellerRate_Dymanic.ToString("f2");
            else if (titleName == ConstValues.powerLossMaHSeriesName)
                value = pdata.PowerLossMaH.ToString("f2");
            else if (titleName == ConstValues.powerLossWHSeriesName)
                value = pdata.PowerLossWH.ToString("f2");
            else if (titleName == ConstValues.powerSeriesName)
                value = pdata.SysPower.ToString("f2");
            else if (titleName == ConstValues.environmentTempName)
                value = pdata.AirTemp.ToString("f2");
            else if (titleName == ConstValues.airPressureName)
                value = pdata.AirPressure.ToString("f2");
            else if (titleName == ConstValues.humidityName)
                value = pdata.AirHumidity.ToString("f2");
            else if (titleName == ConstValues.qualityName)
                value = pdata.AirQulity.ToString("f2");
            else if (titleName == ConstValues.rpmPhotoelectricityName)
                value = pdata.LightSpeedV.ToString("f2");

            return value;

        }
        /// <summary>
        /// 向文件中写入一条的信息
        /// </summary>
        /// <param name="newLine"></param>
        public void WriteStr(string newLine)
        {
            try
            {
                // FilePath stays "" until CreateFile runs, so rows written earlier are only logged
                // as errors.
                if (FilePath != "")
                {
                    // Opens and closes the file for each row in append mode. If the file has
                    // vanished, a new one is created without the header lines.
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
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller cannot tell that a row was
                // lost.
                log.WriteLogInfo("数据存储错误：" + ex.Message);
            }

        }
        /// <summary>
        /// Target of WriteStr. Only CreateFile sets it, and it is kept even when CreateFile fails.
        /// </summary>
        private string FilePath = "";


    }
}
