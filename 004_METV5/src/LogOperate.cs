/*
 * Writes measurement runs to comma-separated text files and reads such files back. CreateFile2
 * reads test details from the TestInfo section of an INI helper and caches the device run mode and
 * sensor enable flags in fields. It then sets FilePath and, for a new file, writes a block of info
 * lines and a header row whose columns depend on those flags. WriteLogNew later formats one sample
 * per call under the same conditions and appends it through WriteStr, so CreateFile2 must run
 * first and the two column lists must change together. OpenLogFile guesses a file's encoding with
 * GetType and returns its lines. CreateAutoTestTempFile writes a template for user throttle
 * sequences.
 */
using MILETEC.TOOL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace METV5
{
    /// <summary>
    /// 日志记录操作件，包括文件生成，文件数据写入，文件保存路径设置等
    /// </summary>
    public class LogOperate
    {
        /// <summary>
        /// 文件存储路径
        /// </summary>
        private string filePath = "";
        public string FilePath { get { return filePath; } set { filePath = value; } }
        private INIHelper iniHelper = new INIHelper("Engine");

        /// <summary>
        /// 创建新采集数据存储文件
        /// </summary>
        /// <param name="pro"></param>
        /// <param name="types">0为综合测试，1为电机信号标定，2为</param>
        public void CreateFile2(Proctrol pro, int types = 0)
        {
            string sname = "TestInfo";
            string motorModel = iniHelper.ReadValue(sname, "motorModel", String.Empty);//电机型号
            string propModel = iniHelper.ReadValue(sname, "propellerModel", String.Empty);//螺旋桨型号
            string ztwModel = iniHelper.ReadValue(sname, "ztwModel", String.Empty); //电调型号
            string tester = iniHelper.ReadValue(sname, "testerName", "张三"); //测试员
            string powerModel = iniHelper.ReadValue(sname, "powerModel", String.Empty);//电源型号
            string memo = iniHelper.ReadValue(sname, "memo", String.Empty);//备注信息
            string teststyle = iniHelper.ReadValue(sname, "testMode", "未知");//测试模式
            //固件区别
            deviceRunMode = iniHelper.ReadValue(sname, "deviceRunMode", (int)Const.DeviceRunMode.NORMAL);
            airSpeedEnable = pro.parameterData.AirSpeedEnable;
            airPressureEnable = pro.parameterData.AirPressureEnable;
            humidityEnable = pro.parameterData.HumidityEnable;
            photoElectricityEnable = pro.parameterData.PhotoElectricityEnable;
            // FilePath is set even when ToolFunction.CheckFile reports true. In that case no info
            // block or header is written, and later rows are appended to the existing file.
            FilePath = ToolFunction.GetLogDataAndNameFullPath();
            if (!ToolFunction.CheckFile(FilePath))
            {
                // Encoding.UTF8 writes a UTF-8 preamble at the start of the new file. WriteStr
                // later appends with StreamWriter's default UTF-8, which adds none.
                sw = new StreamWriter(FilePath, true, Encoding.UTF8);
                // Each label and its value are joined by a comma, so every info line splits into
                // cells when read as comma-separated data.
                string[] strTmpLine = {
                    "-----------MILETEC-30KGF无人机动力系统测试台-----------",
                    "设备ID：," + pro.parameterData.ProductID + ",软件版本：," + pro.parameterData.SoftVerson + ",固件版本：," + pro.parameterData.HardWareVerson,
                    "模式：," + teststyle,
                    "测试时间：," + DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    "测试员：," + tester,
                    "测试电机型号：," + motorModel,
                    "电机极对数：," + pro.parameterData.PolesNum,
                    "测试螺旋桨型号：," + propModel,
                    "测试电调型号：," + ztwModel,
                    "测试电源型号：," + powerModel,
                    "备注：," + memo,
                    "------------www.testbench.example--------------"
                };
                for (int i = 0; i < strTmpLine.Length; i++)
                {
                    sw.WriteLine(strTmpLine[i]);
                }

                //设置标题行属性
                string firstLine = "";
                firstLine += "序号";
                firstLine += ",时间";
                firstLine += ",油门 - %";
                firstLine += ",PWM - us";
                // Airspeed goes right after PWM in AUTOMATIC mode and last in NORMAL mode. In any
                // other mode it is left out even when enabled.
                if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
                {
                    firstLine += ",空速 - m/s";
                }
                firstLine += ",Vol - V";
                firstLine += ",电流 - A";
                firstLine += ",拉力 - gf";
                firstLine += ",扭矩 - N*m";
                firstLine += ",换相转速 - RPM";
                if (photoElectricityEnable)
                {
                    firstLine += ",转速（光电) - RPM";
                }
                firstLine += ",电机温度 - ℃";
                firstLine += ",总（电）功率 - W";
                firstLine += ",轴功率 - W";
                // AUTOMATIC mode adds output power here, and propeller and system efficiency after
                // motor efficiency. WriteLogNew adds the matching values in the same places.
                if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
                {
                    firstLine += ",输出功率 - W";
                }
                firstLine += ",电机效率 - %";
                if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
                {
                    firstLine += ",桨效率 - %";
                    firstLine += ",系统效率 - %";
                }
                firstLine += ",桨力效 - gf/W";
                firstLine += ",系统力效 - gf/W";
                firstLine += ",耗电量（mAh）";
                firstLine += ",耗电量（Wh）";
                firstLine += ",环境温度 - ℃";
                if (humidityEnable)
                {
                    firstLine += ",空气湿度 - %HR";
                }
                if (airPressureEnable)
                {
                    firstLine += ",大气压 - kPa";
                    firstLine += ",空气质量";
                }
                if (deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
                {
                    firstLine += ",空速 - m/s";
                }
                sw.WriteLine(firstLine);
                // The writer is closed right after the header. Rows are appended later by
                // WriteStr, which opens a new writer each time.
                sw.Close();
            }
        }
        /// <summary>
        /// 创建用于自动油门的模板测试文件，文件中内置了基本的数据，用户可以自行修改增加数据行，包括说明行，标题行
        /// </summary>
        /// <param name="path"></param>
        public void CreateAutoTestTempFile(string path)
        {
            // An error is shown, so the user knows the template was not written.
            try
            {
                // Any existing template is deleted, so the append-mode writer below starts a new
                // file.
                if (ToolFunction.CheckFile(path))
                    System.IO.File.Delete(path);
                StreamWriter sw = new StreamWriter(path, true, Encoding.UTF8);
                string line = "宏定义模板，用户自动测试用户自定义测试序列模板导入设置";
                sw.WriteLine(line);
                line = "注意：1、模板文件第3行是标题行，不行进行任务修改，从第4行开始定义宏内容，供用户编辑";
                sw.WriteLine(line);
                line = "油门量(%),持续时间(秒)";
                sw.WriteLine(line);
                // Rows from the fourth line on are throttle percent and duration pairs such as
                // this one.
                line = "10,5";
                sw.WriteLine(line);
                line = "20,5";
                sw.WriteLine(line);
                sw.Close();
            }
            catch (Exception ex)
            {
                ToolFunction.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Returns every line read. On any error a message is shown and the lines read so far are
        /// returned; the list is empty if the failure came before reading began.
        /// </summary>
        public List<string> OpenLogFile(string flieName)
        {
            List<string> fileData = new List<string>();
            try
            {
                // Detection reads the whole file once before the StreamReader reads it again. An
                // exception thrown by IsUTF8Bytes ends up in the catch below.
                Encoding encode = GetType(flieName);
                StreamReader sr = new System.IO.StreamReader(flieName, encode);
                fileData.Clear();
                string strLine;
                while ((strLine = sr.ReadLine()) != null)
                {
                    fileData.Add(strLine);
                }
                sr.Close();
            }
            catch (Exception err)
            {
                string strErr = Lang.StringResource.infoOpenfileErr;
                ToolFunction.ShowMessage(strErr + ":" + err.Message);
            }
            return fileData;
        }
        /// <summary>
        /// 判断文件的编码类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Encoding GetType(string fileName)
        {
            byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
            byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
            byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF }; //带BOM
            // Kept when none of the checks below matches.
            Encoding reVal = Encoding.Default;

            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            try
            {
                int i;
                int.TryParse(fs.Length.ToString(), out i);
                // The whole file is loaded into memory for the check.
                byte[] ss = r.ReadBytes(i);

                // UTF-8 is chosen whenever every byte sequence is valid UTF-8, so a pure ASCII
                // file is also read as UTF-8. The later branches only look at the first bytes.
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
                r.Close();
                fs.Close();
                fs.Dispose();
            }
            return reVal;
        }
        /// <summary>
        /// Returns true only when every byte fits the UTF-8 lead and continuation patterns, and
        /// throws when the data ends in the middle of a multi-byte character. Example: the lead
        /// byte 0xE4 shifts to 0xC8, then 0x90, then 0x20, so charByteCounter reaches 3 and each of
        /// the next two bytes must match 10xxxxxx.
        /// </summary>
        private bool IsUTF8Bytes(byte[] data)
        {
            // A value of 1 means the next byte must start a new character. A larger value is one
            // more than the number of continuation bytes still expected.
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
            // A counter above 1 after the last byte means the data stopped inside a character.
            if (charByteCounter > 1)
            {
                throw new Exception("非预期的byte格式");
            }
            return true;
        }

        /// <summary>
        /// 写入新数据文件
        /// </summary>
        /// <param name="pdata"></param>
        public void WriteLogNew(Proctrol.ProctrolData20 pdata)
        {
            int pwm = 0;
            // PwmOut is a percentage mapped linearly onto Proctrol.PWML..PWMH and cut to a whole
            // number by the ushort cast. If the bounds were 1000 and 2000, 25.55 would give 1255.5
            // and be written as 1255.
            pwm = (ushort)((pdata.PwmOut / 100d) * (Proctrol.PWMH - Proctrol.PWML) + Proctrol.PWML);
            string tempstr = "";
            string envtempstr = "";
            // -273.1 marks a temperature with no reading and is written as "-". The check is exact
            // equality on the double.
            if (pdata.Temp == -273.1)
            {
                tempstr = "-";
            }
            else
                tempstr = pdata.Temp.ToString("f2");
            if (pdata.EnvironmentTemp == -273.1)
            {
                envtempstr = "-";
            }
            else
                envtempstr = pdata.EnvironmentTemp.ToString("f2");

            string dataline = "";
            // Fields follow CreateFile2's header order column by column, under the same flag
            // checks, so adding a column means changing both places.
            dataline += pdata.Time1.ToString("f0");
            // Wall-clock time to the millisecond, next to the sample counter Time1, which is
            // written without decimals.
            dataline += "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            dataline += "," + pdata.PwmOut.ToString("f2");
            dataline += "," + pwm.ToString();
            if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
            {
                dataline += "," + pdata.AirSpeed.ToString("f2"); //空速
            }
            dataline += "," + pdata.Vol.ToString("f2");
            dataline += "," + pdata.Current.ToString("f2");
            dataline += "," + pdata.Pull.ToString("f2");
            // Torque keeps three decimals, while most other measured values keep two.
            dataline += "," + pdata.Torque.ToString("f3");
            dataline += "," + pdata.RSpeed.ToString("f2");
            if (photoElectricityEnable)
            {
                dataline += "," + pdata.LightEleSpeed.ToString("f2");
            }
            dataline += "," + tempstr; //温度
            dataline += "," + pdata.SysPower.ToString("f2");
            dataline += "," + pdata.MotorPower.ToString("f2");
            if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
            {
                dataline += "," + pdata.PropellerPowerDymanic.ToString("f2");
            }
            dataline += "," + pdata.MotorRate.ToString("f2");
            //机翼模式
            if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
            {
                dataline += "," + pdata.PropellerRateDymanic.ToString("f2");
                dataline += "," + pdata.SysRateDymanic.ToString("f2");
            }
            dataline += "," + pdata.PropellerEffect.ToString("f2");
            dataline += "," + pdata.SysPowerEffect.ToString("f2");
            dataline += "," + pdata.PowerLossMaH.ToString("f2");
            dataline += "," + pdata.PowerLossWH.ToString("f2");//耗电量

            dataline += "," + envtempstr; //温度2
            if (humidityEnable)
            {
                // Humidity, air pressure and air quality use default ToString formatting, with no
                // fixed number of decimals.
                dataline += "," + pdata.Humidity.ToString();
            }
            if (airPressureEnable)
            {
                dataline += "," + pdata.AirPressure.ToString();
                dataline += "," + pdata.AirQulity.ToString();
            }
            //多旋翼模式
            if (deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
            {
                dataline += "," + pdata.AirSpeed.ToString("f2"); //空速
            }
            WriteStr(dataline);

        }
        /// <summary>
        /// 写入日志数据到文件，如果文件已经打开，则写入，否则提示发出警告日志
        /// </summary>
        /// <param name="newLine"></param>
        private void WriteStr(string newLine)
        {
            // FilePath is empty until CreateFile2 sets it, so rows written before then are not
            // stored and only logged.
            if (FilePath != "")
            {
                // Each row opens, appends and closes the file, so every row is on disk after its
                // call, at the cost of one open per sample.
                using (StreamWriter sw = new StreamWriter(FilePath, true))
                {
                    sw.WriteLine(newLine);
                    sw.Close();
                }
            }
            else
                log.WriteLogInfo("采集数据存储错误：未创建数据文件！");
        }
        /// <summary>
        /// 关闭文档文件
        /// </summary>
        public void CloseFile()
        {
            try
            {
                // CreateFile2 already closes sw after writing the header, and closing a
                // StreamWriter a second time has no effect.
                if (null != sw)
                {
                    System.Threading.Thread.Sleep(100);
                    sw.Close();
                }
                if (null != sr)
                {
                    sr.Close();
                }
            }
            catch { }
        }

        //定义变量
        private StreamWriter sw;
        private StreamReader sr;
        private string openFilePath;
        /// <summary>
        /// Read from the INI in CreateFile2 and compared with Const.DeviceRunMode values when
        /// building both the header and each row.
        /// </summary>
        private int deviceRunMode = 0;
        /// <summary>
        /// Copied from the Proctrol parameters when the file is created. The flags stay the same
        /// for the rows of that file until CreateFile2 runs again.
        /// </summary>
        private bool airSpeedEnable = false;
        private bool airPressureEnable = false;
        private bool humidityEnable = false;
        /// <summary>
        /// Receives the message when a row is written with no data file.
        /// </summary>
        private LogHelper log = new LogHelper();
        private bool photoElectricityEnable = false;
    }
}
