/*
 * Writes and reads the comma-separated test record files of the bench software. Each of three
 * record-creating methods reads test details through two INIHelper instances and caches the
 * run-mode and sensor flags in fields. It then writes a twelve-line header and a column-name row.
 * The matching WriteLog method appends one data row per call through WriteStr, which reopens
 * FilePath every time. Column presence depends on those cached flags, so a Create method must run
 * on the same instance first, and each header builder must stay in step with its row builder field
 * by field. OpenLogFile reads a file back after GetType and IsUTF8Bytes pick its encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MILETEC.Model;
using MILETEC.TOOL;
using METV5.Lang;
using METV5.Tools;

namespace METV5
{
	// 上位机记录文件操作类
	public class LogOperate
	{
		//文件路径
		string filePath = "";

		/// <summary>
		/// Writer used only for the header of a new record file. Each Create method opens it and
		/// closes it before returning. Data rows never pass through it, because WriteStr opens its
		/// own writer for every row.
		/// </summary>
		private StreamWriter sw;
		private StreamReader sr;

		INIHelper iniHelper = new INIHelper("Engine");  //系统配置文件(用于参数保存)
		// 从配置文件里获取需要的运行模式
		private int deviceRunMode = 0;

		// 从配置文件里获取需要的两个参数
		private bool airSpeedEnable = false;
		/// <summary>
		/// These flags and deviceRunMode are assigned only by the Create methods and read by every
		/// WriteLog method to decide which optional columns exist. If no Create method has run on
		/// this instance, they keep their field defaults and the optional sensor columns are
		/// dropped.
		/// </summary>
		private bool airPressureEnable = false;
		private bool humidityEnable = false;
		private bool photoElectricityEnable = false;
		/// <summary>
		/// Separate settings helper, read only for the numOfValid value that goes into the run-mode
		/// header line; the default is "20" when the key is missing.
		/// </summary>
		INIHelper iniDataAnalyse = new INIHelper("DataAnalyse");

		// 日志记录类
		LogHelper log = new LogHelper();


		/// <summary>
		/// Each record-creating method sets this to the path from
		/// ToolFunction.GetLogDataAndNameFullPath. WriteStr appends to this path, and while it is
		/// empty, WriteStr drops rows and logs an error instead.
		/// </summary>
		public string FilePath
		{
			set { filePath = value; }
			get { return filePath; }
		}
		/// <summary>
		/// 创建文件   标准发
		/// </summary>
		/// <param name="pro"></param>
		public void CreateFile2(Proctrol pro, int types = 0)
		{
			// Missing keys fall back to the defaults given here, so an unset model or memo becomes
			// an empty value cell in the header rather than an error.
			string sectionName = "TestInfo";
			string motorModel = iniHelper.ReadValue(sectionName,"motorModel","");
			string propellerModel = iniHelper.ReadValue(sectionName, "propellerModel", "");
			string ztwModel = iniHelper.ReadValue(sectionName, "ztwModel", "");
			string testerName = iniHelper.ReadValue(sectionName, "testerName", "张三");
			string powerModel = iniHelper.ReadValue(sectionName, "powerModel", "");
            string memo = iniHelper.ReadValue(sectionName, "memo", "");
			string FilterNum = iniDataAnalyse.ReadValue("system", "numOfValid", "20");
			string testType = iniHelper.ReadValue(sectionName, "testMode", "未知");
			string deviceTypeStr = iniHelper.ReadValue("System", "testbenchmodelValue", "");
			// Spaces are removed from the bench model before it is embedded in the banner line.
			deviceTypeStr = deviceTypeStr.Replace(" ", "");
			// The run mode comes from settings, while the four sensor flags come from the device's
			// parameter data. All five are cached in fields, and the single-motor WriteLogNew
			// later reads them to add exactly the columns chosen here.
			this.deviceRunMode = iniHelper.ReadValue(sectionName, "deviceRunMode", (int)Const.DeviceRunMode.NORMAL);
			this.airSpeedEnable = pro.parameterData.AirSpeedEnable;
			this.airPressureEnable = pro.parameterData.AirPressureEnable;
			this.humidityEnable = pro.parameterData.HumidityEnable;
			this.photoElectricityEnable = pro.parameterData.PhotoElectricityEnable;
			FilePath = ToolFunction.GetLogDataAndNameFullPath("");
			// When ToolFunction.CheckFile returns true for the path, no header is written.
			// FilePath still holds the path, though, so later rows are appended to whatever that
			// file already contains.
			if (!ToolFunction.CheckFile(FilePath))
			{
				// On a new file, Encoding.UTF8 writes a UTF-8 byte order mark first, and that
				// prefix is read back as UTF-8 by GetType.
				sw = new StreamWriter(FilePath, true, Encoding.UTF8);

				string str = string.Empty;
				// Each slot is indexed by a Const.STRINFO value, so the line order in the file
				// follows that enum's values, not the order of the assignments below. Every header
				// line places a label and its value in separate comma-separated cells.
				string[] headerLines = new string[12]; // 自定义了文件头

				/*
				 * 存储文件头
				 */
				// {"测试记录"},
				headerLines[(int)Const.STRINFO.BANNER] = "-----------Zentor-" + deviceTypeStr + " " + ConstValues.UAVTitleName + "-----------";
				// 产品ID-ID号，软件版本-v ，硬件版本-v
				headerLines[(int)Const.STRINFO.DEVICEINFO] = 
					ConstValues.protuctIDName + "：," + pro.parameterData.ProductID.ToString() +
					"," + ConstValues.softVersionName + "：," + pro.parameterData.SoftVerson.ToString() +
					"," + ConstValues.hardVersionName + "：," + pro.parameterData.HardWareVerson.ToString();
				// 测试模式
				headerLines[(int)Const.STRINFO.OPERATIONMODE] = ConstValues.RunModelName + "：," + testType + "," + ConstValues.FilterNumName + "：," + FilterNum;

				// 测试时间
				headerLines[(int)Const.STRINFO.TESTTIME] = ConstValues.TestTimeName + "：," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

				// 测试工程师
				headerLines[(int)Const.STRINFO.TESTER] = ConstValues.TesterName + "：," + testerName;

				// 电机型号
				headerLines[(int)Const.STRINFO.MOTORTYPE] = ConstValues.MotorModelName + "：," + motorModel;

				// 电机极对数   螺旋桨桨叶片数
				headerLines[(int)Const.STRINFO.MOTORFEATURE] =
					 ConstValues.MotorPolePairsName + "：," + pro.parameterData.PolesNum.ToString() +
					"," + ConstValues.PropellerNumTitle + "：," + pro.parameterData.BladeNum.ToString(); ;
				// 螺旋桨型号
				headerLines[(int)Const.STRINFO.PROP_TYPE] = ConstValues.PropellerModelName + "：," + propellerModel;

				// 电调型号
				headerLines[(int)Const.STRINFO.SERVO_TYPE] = ConstValues.ElectricControlModelName + "：," + ztwModel;

				// 动力型号
				headerLines[(int)Const.STRINFO.POVDERMODEL] = ConstValues.PowerModelName + "：," + powerModel;

				// 备注
				headerLines[(int)Const.STRINFO.MARK] = ConstValues.RemarksName + "：," + memo;


				headerLines[(int)Const.STRINFO.COMPANY] =	"------------www.zentor.example--------------";

				// 将文件头写入记录文件
				for (int i = 0; i < headerLines.Length; i++)
				{
					// All twelve slots are written in index order, so a slot left unassigned would
					// come out as an empty line.
					sw.WriteLine(headerLines[i]);
				}

				/*
				 * 存储数据项
				 */
				str += ConstValues.RecordID;
				// Column names are joined in exactly the order in which the single-motor
				// WriteLogNew emits its values, so adding, removing or moving a column here needs
				// the same change there.
				str += "," + ConstValues.systemTime;
				str += "," + ConstValues.pwmOutSeriesName;
				str += "," + ConstValues.pwmOutCountSeriesName;
				// Airspeed sits right after the PWM code in AUTOMATIC mode and at the very end of
				// the row in NORMAL mode. In any other run mode it is left out even when enabled.
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
				{
					str += "," + ConstValues.airSpeedSeriesName;
				}
				str += "," + ConstValues.volSeriesName;
				str += "," + ConstValues.currentSeriesName;
				str += "," + ConstValues.pullSeriesName;
				str += "," + ConstValues.torqueName;
				str += "," + ConstValues.rSpeedSeriesName;
				if (this.photoElectricityEnable)
				{
					str += "," + ConstValues.rpmPhotoelectricityName;
				}
				str += "," + ConstValues.tempSeriesName;
				str += "," + ConstValues.powerSeriesName;
				str += "," + ConstValues.outPutPowerSeriesName;
				// AUTOMATIC mode adds one dynamic output-power column before motor efficiency and
				// two dynamic efficiency columns after it. For example, AUTOMATIC mode with
				// airspeed, humidity and air pressure on and photoelectric speed off gives 25
				// columns. NORMAL mode with every optional sensor off gives 18.
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
				{
					str += "," + ConstValues.outPutFSeriesName;
				}
				str += "," + ConstValues.motoEfficiencySeriesName;
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
				{
					str += "," + ConstValues.propellerEfficiencySeriesName;
					str += "," + ConstValues.allEfficiencySeriesName;
				}
				str += "," + ConstValues.propellerFEffectSeriesName;
				str += "," + ConstValues.sysPowerEffectSeriesName;
				str += "," + ConstValues.powerLossMaHSeriesName;
				str += "," + ConstValues.powerLossWHSeriesName;
				str += "," + ConstValues.environmentTempName;
				if (this.humidityEnable)
				{
					str += "," + ConstValues.humidityName;
				}
				// One flag controls both the air pressure column and the quality column, so they
				// are always present or absent together.
				if (airPressureEnable)
				{
					str += "," + ConstValues.airPressureName;
					str += "," + ConstValues.qualityName;
				}
				if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
				{
					str += "," + ConstValues.airSpeedSeriesName;
				}

				// Once the header is closed, the sw field holds a closed writer, and all later
				// writes go through WriteStr.
				sw.WriteLine(str);
				sw.Close();
			}

		}

		/// <summary>
		/// 记录文件创建  双少记录文件格式
		/// 暂时暂定放在一行中  
		/// </summary>
		/// <param name="pro"></param>
		public void CreateFileWithDoublePropeller(Proctrol pro)
		{
			// Lays out two motors side by side in one row. The second block repeats motor 1's
			// columns, each prefixed with "D2 ", and the rows come from the two-argument
			// WriteLogNew.
			string sectionName = "TestInfo";
			string motorModel = iniHelper.ReadValue(sectionName, "motorModel", "");
			string propellerModel = iniHelper.ReadValue(sectionName, "propellerModel", "");
			string ztwModel = iniHelper.ReadValue(sectionName, "ztwModel", "");
			string testerName = iniHelper.ReadValue(sectionName, "testerName", "张三");
			string powerModel = iniHelper.ReadValue(sectionName, "powerModel", "");
            string memo = iniHelper.ReadValue(sectionName, "memo", "");
			string FilterNum = iniDataAnalyse.ReadValue("system", "numOfValid", "20");
			string benchModel = iniHelper.ReadValue("System", "testbenchmodelValue", "");
			// Spaces are stripped from the bench model, which then appears in the banner after a
			// "DW" prefix.
			benchModel = benchModel.Replace(" ", "");
			string testType = iniHelper.ReadValue(sectionName, "testMode", "未知");
			this.deviceRunMode = iniHelper.ReadValue(sectionName, "deviceRunMode", (int)Const.DeviceRunMode.NORMAL);
			this.airSpeedEnable = pro.parameterData.AirSpeedEnable;
			this.airPressureEnable = pro.parameterData.AirPressureEnable;
			this.humidityEnable = pro.parameterData.HumidityEnable;
			this.photoElectricityEnable = pro.parameterData.PhotoElectricityEnable;
			FilePath = ToolFunction.GetLogDataAndNameFullPath("");
			if (!ToolFunction.CheckFile(FilePath))
			{
				sw = new StreamWriter(FilePath, true, Encoding.UTF8);

				string str = string.Empty;
				string[] headerLines = new string[12]; // 自定义了文件头

				/*
				 * 存储文件头
				 */
				// {"测试记录"},
				headerLines[(int)Const.STRINFO.BANNER] = "-----------Zentor-DW" + benchModel + " " + ConstValues.UAVTitleName + "-----------";
				// 产品ID-ID号，软件版本-v ，硬件版本-v
				headerLines[(int)Const.STRINFO.DEVICEINFO] =
					 ConstValues.protuctIDName + "：," + pro.parameterData.ProductID.ToString() +
					"," + ConstValues.softVersionName + "：," + pro.parameterData.SoftVerson.ToString() +
					"," + ConstValues.hardVersionName + "：," + pro.parameterData.HardWareVerson.ToString();
				// 测试模式
				headerLines[(int)Const.STRINFO.OPERATIONMODE] = ConstValues.RunModelName + "：," + testType + "," + ConstValues.FilterNumName + "：," + FilterNum;

				// 测试时间
				headerLines[(int)Const.STRINFO.TESTTIME] = ConstValues.TestTimeName + "：," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

				// 测试工程师
				headerLines[(int)Const.STRINFO.TESTER] = ConstValues.TesterName + "：," + testerName;

				// 电机型号
				headerLines[(int)Const.STRINFO.MOTORTYPE] = ConstValues.MotorModelName + "：," + motorModel;

				// 电机极对数   螺旋桨桨叶片数
				headerLines[(int)Const.STRINFO.MOTORFEATURE] =
					 ConstValues.MotorPolePairsName + "：," + pro.parameterData.PolesNum.ToString() +
					"," + ConstValues.PropellerNumTitle + "：," + pro.parameterData.BladeNum.ToString(); ;
				// 螺旋桨型号
				headerLines[(int)Const.STRINFO.PROP_TYPE] = ConstValues.PropellerModelName + "：," + propellerModel;

				// 电调型号
				headerLines[(int)Const.STRINFO.SERVO_TYPE] = ConstValues.ElectricControlModelName + "：," + ztwModel;

				// 动力型号
				headerLines[(int)Const.STRINFO.POVDERMODEL] = ConstValues.PowerModelName + "：," + powerModel;

				// 备注
				headerLines[(int)Const.STRINFO.MARK] = ConstValues.RemarksName + "：," + memo;


				headerLines[(int)Const.STRINFO.COMPANY] = "------------www.zentor.example--------------";

				// 将文件头写入记录文件
				for (int i = 0; i < headerLines.Length; i++)
				{
					sw.WriteLine(headerLines[i]);
				}

				/*
				 * 存储1#电机数据项
				 */
				str += ConstValues.RecordID;
				// Unlike CreateFile2, neither motor block has AUTOMATIC-mode columns. The only
				// mode-dependent column is the trailing NORMAL-mode airspeed, which matches the
				// two-motor row builder.
				str += "," + ConstValues.systemTime;
				str += "," + ConstValues.pwmOutSeriesName;
				str += "," + ConstValues.pwmOutCountSeriesName;
				str += "," + ConstValues.volSeriesName;
				str += "," + ConstValues.currentSeriesName;
				str += "," + ConstValues.pullSeriesName;
				str += "," + ConstValues.torqueName;
				str += "," + ConstValues.rSpeedSeriesName;
				if (this.photoElectricityEnable)
				{
					str += "," + ConstValues.rpmPhotoelectricityName;
				}
				str += "," + ConstValues.tempSeriesName;
				str += "," + ConstValues.powerSeriesName;
				str += "," + ConstValues.outPutPowerSeriesName;
				str += "," + ConstValues.motoEfficiencySeriesName;
				str += "," + ConstValues.propellerFEffectSeriesName;
				str += "," + ConstValues.sysPowerEffectSeriesName;
				str += "," + ConstValues.powerLossMaHSeriesName;
				str += "," + ConstValues.powerLossWHSeriesName;

				// 存储2#电机的数据项
				str += ",D2 " + ConstValues.pwmOutSeriesName;
				// Each motor block has 15 columns, or 16 with photoelectric speed. When the second
				// motor's data is null, the two-motor WriteLogNew fills exactly that many empty
				// fields. With every optional sensor off, the row has 2 + 15 + 15 + 1 = 33
				// columns.
				str += ",D2 " + ConstValues.pwmOutCountSeriesName;
				str += ",D2 " + ConstValues.volSeriesName;
				str += ",D2 " + ConstValues.currentSeriesName;
				str += ",D2 " + ConstValues.pullSeriesName;
				str += ",D2 " + ConstValues.torqueName;
				str += ",D2 " + ConstValues.rSpeedSeriesName;
				if (this.photoElectricityEnable)
				{
					str += ",D2 " + ConstValues.rpmPhotoelectricityName;
				}
				str += ",D2 " + ConstValues.tempSeriesName;
				str += ",D2 " + ConstValues.powerSeriesName;
				str += ",D2 " + ConstValues.outPutPowerSeriesName;
				str += ",D2 " + ConstValues.motoEfficiencySeriesName;
				str += ",D2 " + ConstValues.propellerFEffectSeriesName;
				str += ",D2 " + ConstValues.sysPowerEffectSeriesName;
				str += ",D2 " + ConstValues.powerLossMaHSeriesName;
				str += ",D2 " + ConstValues.powerLossWHSeriesName;

				// The environment columns come after both motor blocks and appear only once; the
				// row builder fills them from motor 1's data.
				str += "," + ConstValues.environmentTempName;
				if (this.humidityEnable)
				{
					str += "," + ConstValues.humidityName;
				}
				if (airPressureEnable)
				{
					str += "," + ConstValues.airPressureName;
					str += "," + ConstValues.qualityName;
				}
				if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
				{
					str += "," + ConstValues.airSpeedSeriesName;
				}

				sw.WriteLine(str);
				sw.Close();
			}

		}
		/// <summary>
		/// Builds the engine-bench record file. It has the same settings reads, flag caching and
		/// single-motor columns as CreateFile2, but uses a fixed banner and omits the blade count
		/// from the motor line. Eleven engine columns follow, and WriteLogGARRORA fills the rows.
		/// </summary>
		public void CreateFileDorlaVik(Proctrol pro)
		{
			string sectionName = "TestInfo";
			string motorModel = iniHelper.ReadValue(sectionName, "motorModel", "");
			string propellerModel = iniHelper.ReadValue(sectionName, "propellerModel", "");
			string ztwModel = iniHelper.ReadValue(sectionName, "ztwModel", "");
			string testerName = iniHelper.ReadValue(sectionName, "testerName", "张三");
			string powerModel = iniHelper.ReadValue(sectionName, "powerModel", "");
            string memo = iniHelper.ReadValue(sectionName, "memo", "");
			string FilterNum = iniDataAnalyse.ReadValue("system", "numOfValid", "20");
			string testType = iniHelper.ReadValue(sectionName, "testMode", "未知");

			this.deviceRunMode = iniHelper.ReadValue(sectionName, "deviceRunMode", (int)Const.DeviceRunMode.NORMAL);
			this.airSpeedEnable = pro.parameterData.AirSpeedEnable;
			this.airPressureEnable = pro.parameterData.AirPressureEnable;
			this.humidityEnable = pro.parameterData.HumidityEnable;
			this.photoElectricityEnable = pro.parameterData.PhotoElectricityEnable;
			FilePath = ToolFunction.GetLogDataAndNameFullPath("");
			if (!ToolFunction.CheckFile(FilePath))
			{
				sw = new StreamWriter(FilePath, true, Encoding.UTF8);

				string str = string.Empty;
				string[] headerLines = new string[12]; // 自定义了文件头

				/*
				 * 存储文件头
				 */
				// {"测试记录"},
				headerLines[(int)Const.STRINFO.BANNER] = "-----------Zentor-30KGF" + ConstValues.UAVTitleName + "-----------";
				// 产品ID-ID号，软件版本-v ，硬件版本-v
				headerLines[(int)Const.STRINFO.DEVICEINFO] =
					 ConstValues.protuctIDName + "：," + pro.parameterData.ProductID.ToString() +
					"," + ConstValues.softVersionName + "：," + pro.parameterData.SoftVerson.ToString() +
					"," + ConstValues.hardVersionName + "：," + pro.parameterData.HardWareVerson.ToString();
				// 测试模式
				headerLines[(int)Const.STRINFO.OPERATIONMODE] = ConstValues.RunModelName + "：," + testType + "," + ConstValues.FilterNumName + "：," + FilterNum;

				// 测试时间
				headerLines[(int)Const.STRINFO.TESTTIME] = ConstValues.TestTimeName + "：," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

				// 测试工程师
				headerLines[(int)Const.STRINFO.TESTER] = ConstValues.TesterName + "：," + testerName;

				// 电机型号
				headerLines[(int)Const.STRINFO.MOTORTYPE] = ConstValues.MotorModelName + "：," + motorModel;

				// 电机极对数
				headerLines[(int)Const.STRINFO.MOTORFEATURE] =
					 ConstValues.MotorPolePairsName + "：," + pro.parameterData.PolesNum.ToString();
				// 螺旋桨型号
				headerLines[(int)Const.STRINFO.PROP_TYPE] = ConstValues.PropellerModelName + "：," + propellerModel;

				// 电调型号
				headerLines[(int)Const.STRINFO.SERVO_TYPE] = ConstValues.ElectricControlModelName + "：," + ztwModel;

				// 动力型号
				headerLines[(int)Const.STRINFO.POVDERMODEL] = ConstValues.PowerModelName + "：," + powerModel;

				// 备注
				headerLines[(int)Const.STRINFO.MARK] = ConstValues.RemarksName + "：," + memo;


				headerLines[(int)Const.STRINFO.COMPANY] = "------------www.zentor.example--------------";

				// 将文件头写入记录文件
				for (int i = 0; i < headerLines.Length; i++)
				{
					sw.WriteLine(headerLines[i]);
				}

				/*
				 * 存储数据项
				 */
				str += ConstValues.RecordID;
				// Up to the engine columns, this list matches CreateFile2's list entry for entry,
				// including the mode and sensor conditions.
				str += "," + ConstValues.systemTime;
				str += "," + ConstValues.pwmOutSeriesName;
				str += "," + ConstValues.pwmOutCountSeriesName;
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
				{
					str += "," + ConstValues.airSpeedSeriesName;
				}
				str += "," + ConstValues.volSeriesName;
				str += "," + ConstValues.currentSeriesName;
				str += "," + ConstValues.pullSeriesName;
				str += "," + ConstValues.torqueName;
				str += "," + ConstValues.rSpeedSeriesName;
				if (this.photoElectricityEnable)
				{
					str += "," + ConstValues.rpmPhotoelectricityName;
				}
				str += "," + ConstValues.tempSeriesName;
				str += "," + ConstValues.powerSeriesName;
				str += "," + ConstValues.outPutPowerSeriesName;
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
				{
					str += "," + ConstValues.outPutFSeriesName;
				}
				str += "," + ConstValues.motoEfficiencySeriesName;
				if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
				{
					str += "," + ConstValues.propellerEfficiencySeriesName;
					str += "," + ConstValues.allEfficiencySeriesName;
				}
				str += "," + ConstValues.propellerFEffectSeriesName;
				str += "," + ConstValues.sysPowerEffectSeriesName;
				str += "," + ConstValues.powerLossMaHSeriesName;
				str += "," + ConstValues.powerLossWHSeriesName;
				str += "," + ConstValues.environmentTempName;
				if (this.humidityEnable)
				{
					str += "," + ConstValues.humidityName;
				}
				if (airPressureEnable)
				{
					str += "," + ConstValues.airPressureName;
					str += "," + ConstValues.qualityName;
				}
				if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
				{
					str += "," + ConstValues.airSpeedSeriesName;
				}

				// These eleven names must match the order of the ECU fields written at the end of
				// WriteLogGARRORA.
				str += ",发动机转速";
				str += ",节气门开度";
				str += ",缸体温度";
				str += ",进气温度";
				str += ",DT";
				str += ",MK";
				str += ",电池电压";
				str += ",大气压";
				str += ",期望转速";
				str += ",PWM";
				str += ",状态码";

				// In NORMAL mode with airspeed, humidity, pressure and photoelectric speed off,
				// this row has 18 motor columns plus 11 engine columns, 29 in all.
				sw.WriteLine(str);
				sw.Close();
			}
		}

		/// <summary>
		/// This writes the user-editable throttle-sequence template. A failed write is shown to the
		/// user and leaves no file or a partial one.
		/// </summary>
		public void CreateAutoTestTempFile(string path, int benchMode)
		{
			// Any existing file at the path is deleted first, so the template is always rewritten
			// from scratch instead of being appended to.
			try
			{
				if (ToolFunction.CheckFile(path))
				{
					File.Delete(path);
				}
				// This local writer shadows the sw field, so CloseFile does not see it.
				StreamWriter sw = new StreamWriter(path, true, Encoding.UTF8);

				string info = "宏定义模板，用户自动测试用户自定义测试序列模板导入设置";
				sw.WriteLine(info);

				info = "注意：1、模板文件第3行是标题行，不行进行任务修改，从第4行开始定义宏内容，供用户编辑";
                if (benchMode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                {
                    info = "注意：1、模板文件第3行是标题行，不行进行任务修改，从第4行开始定义宏内容，供用户编辑，油门量2是共轴双桨测试台第2台设备的油门量，如果和主设备相同可不设置";
                }
				sw.WriteLine(info);

				info = "油门量(%),持续时间(秒)";
				// In FourSyncDoubleMachine mode the header row gets a third column for the second
				// device's throttle, but in either mode the sample rows below carry only two
				// fields.
				if (benchMode == (int)Const.DeviceMode.FourSyncDoubleMachine)
				{
					info = "油门量(%),持续时间(秒),油门量2(%)";
				}
				sw.WriteLine(info);
				info = "10,5";
				sw.WriteLine(info);
				info = "20,5";
				sw.WriteLine(info);

				sw.Close();
			}
			catch (Exception ex)
			{
				// Errors only produce a message box. The caller gets no return value or exception
				// that signals failure.
				ToolFunction.ShowMessage(ex.Message);
			}
		}


		/// <summary>
		/// 打开文件
		/// </summary>
		/// <param name="flieName"></param>

		public List<string> OpenLogFile(string flieName)
		{

			// The list is created before the try, so a list is always returned. It is empty when
			// encoding detection or opening fails, and it holds the lines read so far if reading
			// fails partway.
			List<string> strList = new List<string>();
			try
			{
                    // Encoding detection reads the whole file once. The file is then opened a
                    // second time and read line by line with the detected encoding.
                    Encoding ecode = GetType(flieName);

                    StreamReader read = new StreamReader(@flieName, ecode);

                    strList.Clear();
                    string str;
                    // ReadLine strips line endings and returns blank lines as empty strings. Those
                    // stay in the list, so list indexes match file line numbers minus one.
                    while ((str = read.ReadLine()) != null)
                    {
                        strList.Add(str);
                    }
                    read.Close();					
			}
			catch (Exception e1)
			{
				string err = Lang.StringResource.infoOpenfileErr;
				ToolFunction.ShowMessage(err + ":" + e1.Message.ToString());
			}
			return strList;
		}

		/// <summary>
		/// 获取文本编码格式
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public Encoding GetType(string fileName)
		{
			//文件编码头信息 FFFE  小端
			//文件编码头信息 FEFF  大端
			//文件编码头信息 EFBBBF  UTF8
			byte[] UnicodeMark1 = { 0xFF, 0xFE, 0x41 };
			byte[] UnicodeMark2 = { 0xFE, 0xFF, 0x00 };
			byte[] UnicodeMark3 = { 0xEF, 0xBB, 0xBF };
			// Encoding.Default is returned when no check below matches, for example BOM-less text
			// that is not valid UTF-8.
			Encoding r = Encoding.Default;
			// FileShare.ReadWrite lets detection open the file even while another stream has it
			// open for writing.
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			BinaryReader reader = new BinaryReader(fs, System.Text.Encoding.Default);
			try
			{
				int i;
				// The long length goes through ToString and TryParse to become an int. A length
				// beyond int range fails to parse, leaves i at 0 and reads no bytes, and an empty
				// array then counts as UTF-8.
				int.TryParse(fs.Length.ToString(), out i);
				byte[] fileBytes = reader.ReadBytes(i);

				// IsUTF8Bytes runs first, so pure ASCII and any BOM-less valid UTF-8 come back as
				// UTF8. An empty file also returns true here, so the short-circuit means fileBytes[0] is
				// never read for it. A non-empty file under three bytes that fails the check indexes
				// past the end and throws, and OpenLogFile catches that.
				if (IsUTF8Bytes(fileBytes) || (fileBytes[0] == 0xEF && fileBytes[1] == 0xBB && fileBytes[2] == 0xBF))
				{
					r = Encoding.UTF8;
				}
				else if (fileBytes[0] == 0xFE && fileBytes[1] == 0xFF && fileBytes[2] == 0x00)
				{
					// A UTF-16 file with a byte order mark fails IsUTF8Bytes at its first byte,
					// because 0xFE or 0xFF yields a counter of seven or eight, above the limit of
					// six. That is why these branches can still be reached.
					r = Encoding.BigEndianUnicode;
				}
				else if (fileBytes[0] == 0xFF && fileBytes[1] == 0xFE)
				{
					// For little-endian, only the two mark bytes are compared.
					r = Encoding.Unicode;
				}
			}
			finally
			{
				// The finally block closes the reader and stream even when IsUTF8Bytes throws or
				// an index runs past the array. The exception still propagates to the caller.
				reader.Close();
				fs.Close();
				fs.Dispose();
			}
			return r;
		}

		/// <summary>
		/// Checks the bytes as UTF-8. charByteCounter is 1 between characters; after a lead byte it
		/// holds the character's length, and each continuation byte lowers it by one until it
		/// returns to 1.
		/// </summary>
		private bool IsUTF8Bytes(byte[] data)
		{
			int charByteCounter = 1;  //计算当前正分析的字符应还有的字节数
			byte curByte; //当前分析的字节.
			for (int i = 0; i < data.Length; i++)
			{
				curByte = data[i];
				if (charByteCounter == 1)
				{
					if (curByte < 0x80)
					{
						//0xxxxxxx   
						continue;
					}
					else
					{
						// The shift counts the leading one bits after the first. For example, 0xE4
						// (1110 0100) becomes 0xC8 and then 0x90, both with the top bit set, and
						// then 0x20. The counter ends at 3, so two continuation bytes must follow.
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
					//10XXXXXX   
					if ((curByte & 0xC0) != 0x80)
					{
						// Each expected continuation byte must have the form 10xxxxxx; any other
						// byte ends the check as not UTF-8.
						return false;
					}
					charByteCounter--;
				}
			}
			// Data that ends inside a multi-byte character throws instead of returning false.
			// GetType then fails, and OpenLogFile reports an open error rather than trying another
			// encoding.
			if (charByteCounter > 1)
			{
				throw new Exception("非预期的byte格式");
			}
			// Empty input and pure ASCII both reach this point and count as UTF-8.
			return true;
		}


		/// <summary>
		/// 写记录文件
		/// </summary>
		/// <param name="pdata"></param>
		/// <param name="pdata2"></param>
		public void WriteLogNew(ProctrolData20 pdata, ProctrolData20 pdata2)
		{
			int pwmCode;
			// PwmOut is scaled as a 0–100 value onto the PWML–PWMH range: 0 gives PWML, 100 gives
			// PWMH and 50 lands halfway. The ushort cast drops the fraction, so a computed 1500.7
			// is stored as 1500.
			pwmCode = (ushort)(pdata.PwmOut / 100.0 * (Proctrol.PWMH - Proctrol.PWML) + Proctrol.PWML);

			int pwmCode2 = 0;
			string motor2Temp = "";
			if (pdata2 != null)
			{
				// Motor 2 uses its own PWML2–PWMH2 range for the same mapping.
				pwmCode2 = (ushort)(pdata2.PwmOut / 100.0 * (Proctrol.PWMH2 - Proctrol.PWML2) + Proctrol.PWML2);
				// A temperature exactly equal to -273.1 is written as "-". Any other value is
				// written with two decimals. Motor 1's temperature and the environment temperature
				// below follow the same rule.
				if (pdata2.Temp == -273.1)
				{
					motor2Temp = "-";
				}
				else
				{
					motor2Temp = pdata2.Temp.ToString("f2");
				}
			}

			string Temp1 = "";
			string envTemp = "";
			if (pdata.Temp == -273.1)
			{
				Temp1 = "-";
			}
			else
			{
				Temp1 = pdata.Temp.ToString("f2");
			}
			if (pdata.AirTemp == -273.1)
			{
				envTemp = "-";
			}
			else
			{
				envTemp = pdata.AirTemp.ToString("f2");
			}

			// Values are appended in the exact order of the names written by
			// CreateFileWithDoublePropeller, and the optional fields test the same cached flags
			// that chose that header's columns.
			string content = "";
			//内部数据ID
			content += pdata.Time1.ToString("f0");

			//测试时间
			content += "," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

			//脉冲宽度ms
			content += "," + pdata.PwmOut.ToString("f2");

			//内部PWM编码
			content += "," + pwmCode.ToString();

			//电压V
			content += "," + pdata.Vol.ToString("f2");

			//电流A
			content += "," + pdata.Current.ToString("f2");

			//总拉力 N
			content += "," + pdata.Pull.ToString("f2");


			//旋转扭矩N.m
			content += "," + pdata.Torque.ToString("f3");

			//转速rpm
			content += "," + pdata.RSpeed.ToString("f2");

			//光电转速rpm
			if (this.photoElectricityEnable)
			{
				content += "," + pdata.LightSpeedV.ToString("f2");
			}

			//电机温度1℃
			content += "," + Temp1;

			//系统输入功率W
			content += "," + pdata.SysPower.ToString("f2");

			//电机输出功率W
			content += "," + pdata.MotorPower.ToString("f2");

			//电机效率%
			content += "," + pdata.MotorRate.ToString("f2");

			//螺旋桨效率g/W
			content += "," + pdata.PropellerEffect.ToString("f2");

			//系统效率g/W
			content += "," + pdata.SysPowerEffect.ToString("f2");


			//实时功耗 mAh
			content += "," + pdata.PowerLossMaH.ToString("f2");

			//实时功耗 Wh
			content += "," + pdata.PowerLossWH.ToString("f2");

			/*8路赋值 电机2*/
			if (pdata2 != null)
			{
				//脉冲宽度ms
				content += "," + pdata2.PwmOut.ToString("f2");

				//内部PWM编码
				content += "," + pwmCode2.ToString();

				//电压V
				content += "," + pdata2.Vol.ToString("f2");

				//电流A
				content += "," + pdata2.Current.ToString("f2");

				//总拉力 N
				content += "," + pdata2.Pull.ToString("f2");

				//旋转扭矩N.m
				content += "," + pdata2.Torque.ToString("f3");

				//转速rpm
				content += "," + pdata2.RSpeed.ToString("f2");

				//光电转速rpm
				if (this.photoElectricityEnable)
				{
					content += "," + pdata2.LightSpeedV.ToString("f2");
				}
				//电机温度1℃
				content += "," + motor2Temp;

				//系统输入功率W
				content += "," + pdata2.SysPower.ToString("f2");

				//电机输出功率W
				content += "," + pdata2.MotorPower.ToString("f2");

				//电机效率%
				content += "," + pdata2.MotorRate.ToString("f2");

				//螺旋桨效率g/W
				content += "," + pdata2.PropellerEffect.ToString("f2");

				//系统效率g/W
				content += "," + pdata2.SysPowerEffect.ToString("f2");

				//实时功耗 mAh
				content += "," + pdata2.PowerLossMaH.ToString("f2");

				//实时功耗 Wh
				content += "," + pdata2.PowerLossWH.ToString("f2");
			}
			else
			{
				// When there is no second motor, the motor-2 fields stay empty: 15, or 16 with the
				// photoelectric speed column.
				content += ",,,,,,,,,,,,,,,";
				if (this.photoElectricityEnable)
				{
					content += ",";
				}
			}

			/*8路赋值 环境温度*/
			//环境温度2℃
			content += "," + envTemp;


			/*8路赋值 湿度*/
			//湿度3%
			if (this.humidityEnable)
			{
				// Humidity, pressure and quality use plain ToString with no fixed decimals, unlike
				// the other numeric fields.
				content += "," + pdata.AirHumidity.ToString();
			}


			/*8路赋值 大气压强*/
			//大气压强4hPa
			//空气质量5
			if (airPressureEnable)
			{
				content += "," + pdata.AirPressure.ToString();
				content += "," + pdata.AirQulity.ToString();
			}



			/*8路赋值 空速*/
			//空速m/s
			if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
			{
				// The two-motor layout has only this NORMAL-mode airspeed position, with none
				// after the PWM code.
				content += "," + pdata.AirSpeed.ToString("f2");
			}


			//保存记录并写文件
			WriteStr(content);
		}
		/// <summary>
		/// Builds one row for a file made by CreateFile2 and appends it through WriteStr. Its order
		/// and conditions mirror that header column for column, and the optional fields depend on
		/// the flags cached by the last Create call.
		/// </summary>
		public void WriteLogNew(ProctrolData20 pdata)
		{
			int pwmCode;
			// Convert.ToInt32 rounds to the nearest integer, sending halves to the even neighbour,
			// so 1500.7 becomes 1501 here, while the two-motor overload truncates it to 1500.
			pwmCode = Convert.ToInt32(pdata.PwmOut / 100.0 * (Proctrol.PWMH - Proctrol.PWML) + Proctrol.PWML);

			string Temp1 = "";
			string envTemp = "";
			if (pdata.Temp == -273.1)
			{
				Temp1 = "-";
			}
			else
			{
				Temp1 = pdata.Temp.ToString("f2");
			}
			if (pdata.AirTemp == -273.1)
			{
				envTemp = "-";
			}
			else
			{
				envTemp = pdata.AirTemp.ToString("f2");
			}
			
			string content = "";
			//内部数据ID
			content += pdata.Time1.ToString("f0");

			//测试时间
			content += "," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

			//脉冲宽度ms
			content += "," + pdata.PwmOut.ToString("f2");

			//内部PWM编码
			content += "," + pwmCode.ToString();

			/*8路赋值 空速*/
			//空速m/s
			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
			{
				// Airspeed appears here in AUTOMATIC mode and at the end of the row in NORMAL
				// mode, matching the two positions in the header.
				content += "," + pdata.AirSpeed.ToString("f2");
			}

			//电压V
			content += "," + pdata.Vol.ToString("f2");

			//电流A
			content += "," + pdata.Current.ToString("f2");

			//总拉力 N
			content += "," + pdata.Pull.ToString("f2");

			//旋转扭矩N.m
			content += "," + pdata.Torque.ToString("f3");

			//转速rpm
			content += "," + pdata.RSpeed.ToString("f2");

			//光电转速rpm
			if (this.photoElectricityEnable)
			{
				content += "," + pdata.LightSpeedV.ToString("f2");
			}

			//电机温度1℃
			content += "," + Temp1;

			//系统输入功率W
			content += "," + pdata.SysPower.ToString("f2");

			//电机输出功率W
			content += "," + pdata.MotorPower.ToString("f2");

			// The three dynamic values appear only in AUTOMATIC mode, split around motor
			// efficiency exactly as CreateFile2 places their names.
			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
			{
				//螺旋桨动态输出功率
				content += "," + pdata.PropellerPowerDymanic.ToString("f2");
			}

			//电机效率%
			content += "," + pdata.MotorRate.ToString("f2");

			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
			{
				//动态螺旋桨效率%
				content += "," + pdata.PropellerRate_Dymanic.ToString("f2");

				//总动态效率%
				content += "," + pdata.SysRate_Dymanic.ToString("f2");
			}

			//螺旋桨效率g/W
			content += "," + pdata.PropellerEffect.ToString("f2");

			//系统效率g/W
			content += "," + pdata.SysPowerEffect.ToString("f2");


			//实时功耗 mAh
			content += "," + pdata.PowerLossMaH.ToString("f2");

			//实时功耗 Wh
			content += "," + pdata.PowerLossWH.ToString("f2");

			/*8路赋值 环境温度*/
			//环境温度2℃
			content += "," + envTemp;


			/*8路赋值 湿度*/
			//湿度3%
			if (this.humidityEnable)
			{
				content += "," + pdata.AirHumidity.ToString();
			}


			/*8路赋值 大气压强*/
			//大气压强4hPa
			//空气质量5
			if (airPressureEnable)
			{
				content += "," + pdata.AirPressure.ToString();
				content += "," + pdata.AirQulity.ToString();
			}

			/*8路赋值 空速*/
			//空速m/s
			if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
			{
				content += "," + pdata.AirSpeed.ToString("f2");
			}

			//保存记录并写文件
			WriteStr(content);
		}

		/// <summary>
		/// 写记录文件
		/// </summary>
		/// <param name="pdata"></param>
		/// <param name="ecuData"></param>
		public void WriteLogGARRORA(ProctrolData20 pdata, ECUData ecuData)
		{
			int pwmCode;
			// Rows from this method go to files made by CreateFileDorlaVik. That header has the
			// single-motor columns followed by the eleven engine columns.
			pwmCode = Convert.ToInt32(pdata.PwmOut / 100.0 * (Proctrol.PWMH - Proctrol.PWML) + Proctrol.PWML);

			string Temp1 = "";
			string envTemp = "";
			if (pdata.Temp == -273.1)
			{
				Temp1 = "-";
			}
			else
			{
				Temp1 = pdata.Temp.ToString("f2");
			}
			if (pdata.AirTemp == -273.1)
			{
				envTemp = "-";
			}
			else
			{
				envTemp = pdata.AirTemp.ToString("f2");
			}

			// Everything up to the engine fields is built as in the single-motor WriteLogNew, so
			// any change to that row layout has to be made in both methods and in both headers.
			string content = "";
			//内部数据ID
			content += pdata.Time1.ToString("f0");

			//测试时间
			content += "," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

			//脉冲宽度ms
			content += "," + pdata.PwmOut.ToString("f2");

			//内部PWM编码
			content += "," + pwmCode.ToString();

			/*8路赋值 空速*/
			//空速m/s
			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC && airSpeedEnable)
			{
				content += "," + pdata.AirSpeed.ToString("f2");
			}

			//电压V
			content += "," + pdata.Vol.ToString("f2");

			//电流A
			content += "," + pdata.Current.ToString("f2");

			//总拉力 N
			content += "," + pdata.Pull.ToString("f2");

			//旋转扭矩N.m
			content += "," + pdata.Torque.ToString("f3");

			//转速rpm
			content += "," + pdata.RSpeed.ToString("f2");

			//光电转速rpm
			if (this.photoElectricityEnable)
			{
				content += "," + pdata.LightSpeedV.ToString("f2");
			}

			//电机温度1℃
			content += "," + Temp1;

			//系统输入功率W
			content += "," + pdata.SysPower.ToString("f2");

			//电机输出功率W
			content += "," + pdata.MotorPower.ToString("f2");

			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
			{
				//螺旋桨动态输出功率
				content += "," + pdata.PropellerPowerDymanic.ToString("f2");
			}

			//电机效率%
			content += "," + pdata.MotorRate.ToString("f2");

			if (this.deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
			{
				//动态螺旋桨效率%
				content += "," + pdata.PropellerRate_Dymanic.ToString("f2");

				//总动态效率%
				content += "," + pdata.SysRate_Dymanic.ToString("f2");
			}

			//螺旋桨效率g/W
			content += "," + pdata.PropellerEffect.ToString("f2");

			//系统效率g/W
			content += "," + pdata.SysPowerEffect.ToString("f2");


			//实时功耗 mAh
			content += "," + pdata.PowerLossMaH.ToString("f2");

			//实时功耗 Wh
			content += "," + pdata.PowerLossWH.ToString("f2");

			/*8路赋值 环境温度*/
			//环境温度2℃
			content += "," + envTemp;


			/*8路赋值 湿度*/
			//湿度3%
			if (this.humidityEnable)
			{
				content += "," + pdata.AirHumidity.ToString();
			}


			/*8路赋值 大气压强*/
			//大气压强4hPa
			//空气质量5
			if (airPressureEnable)
			{
				content += "," + pdata.AirPressure.ToString();
				content += "," + pdata.AirQulity.ToString();
			}

			/*8路赋值 空速*/
			//空速m/s
			if (this.deviceRunMode == (int)Const.DeviceRunMode.NORMAL && airSpeedEnable)
			{
				content += "," + pdata.AirSpeed.ToString("f2");
			}

			// These eleven engine fields must keep the order of the column names appended at the
			// end of CreateFileDorlaVik.
			content += "," + ecuData.RPM.ToString("f2");
			content += "," + ecuData.ThrottleV.ToString("f2");
			content += "," + ecuData.TEMP_motor.ToString("f2");
			content += "," + ecuData.TEMP_airIN.ToString("f2");
			content += "," + ecuData.DT.ToString("f2");
			content += "," + ecuData.MK.ToString("f2");
			content += "," + ecuData.Vol.ToString("f2");
			content += "," + ecuData.Air_Press.ToString("f2");
			content += "," + ecuData.AimSpeed.ToString("f2");
			content += "," + ecuData.PWM.ToString("f2");
			// The status code is written with no decimals, while the other engine values get two.
			content += "," + ecuData.Status.ToString("f0");
			//保存记录并写文件
			WriteStr(content);
		}

		/// <summary>
		/// 写记录文件
		/// </summary>
		/// <param name="newLine"></param>
		private void WriteStr(string newLine)
		{
			// Each call opens the file in append mode and closes it again, so every row is on disk
			// when the call returns and no handle stays open between rows. I/O errors are not
			// caught here and reach the WriteLog caller.
			if (FilePath != "")
			{
				// This writer uses StreamWriter's default encoding, UTF-8 without a byte order
				// mark, and appending adds no preamble, so the header's UTF-8 mark stays the only
				// one in the file.
				using (StreamWriter writer = new StreamWriter(FilePath, true))
				{
					writer.WriteLine(newLine);
					writer.Close();
				}
			}
			else
			{
				// With no path, the row is dropped and only this log entry records it.
				log.WriteLogInfo("采集数据存储错误：未创建数据文件！");
			}
		}


		/// <summary>
		/// 关闭文件
		/// </summary>
		public void CloseFile()
		{
			// Any exception from closing is swallowed, so this method never throws.
			try
			{
				if (sw != null)
				{
					// The pause runs only when a header writer has been created. Each Create
					// method has already closed that writer, and closing it a second time does not
					// throw.
					System.Threading.Thread.Sleep(100);
					sw.Close();
				}
				if (sr != null)
				{
					sr.Close();
				}
			}
			catch
			{
			}
		}
	}
}
