/*
 * Supplies the text used across the program: fixed setting keys and HF labels as compile-time
 * constants, and display labels for data columns, chart series and report fields as static strings
 * that start in simplified Chinese. ConstVInit switches the language by overwriting those static
 * strings in place, so the change is global and reaches only code that reads a field after the
 * switch. Neither switch method touches the constants, and each method leaves some static strings
 * unassigned, so those keep whatever text they held before the call.
 */
namespace MILETEC.Model
{
    public static class ConstValues
    {
        //UI设置的Key值
        public const string PortNameKey = "PortName";
        /// <summary>
        /// Each const key is copied into calling assemblies at compile time, so a changed key text
        /// reaches them only after they are rebuilt.
        /// </summary>
        public const string PortNameKey2 = "PortName2";
        public const string LogDirKey = "LogDir";

        public const string WorningModeKey = "WorningMode";
        public const string WorningEnableKey = "WorningEnable";
        public const string VolLimitKey = "VolLimit";
        public const string CurrentLimitKey = "CurrentLimit";
        public const string TempLimitKey = "TempLimit";
        public const string PullLimitKey = "PullLimit";
        public const string PowerLimitKey = "PowerLimit";
        public const string RpmLimitLKey = "RpmLimitL";
        public const string PowerLossLimitKey = "PowerLossLimit";
        public const string RpmLimitHKey = "RpmLimitH";
        public const string SysColorNameKey = "SysColorName";

        /// <summary>
        /// The HF labels are const, so neither ConstVInit method can change them; they keep this
        /// text whatever language is chosen.
        /// </summary>
        public const string HFspeed = "发动机转速";
        public const string HFThrottle = "节气门开度";
        public const string HFblockTemp = "缸体温度";
        public const string HFAirTemp_in = "进气温度";
        public const string HF_DT = "DT";
        public const string HF_MK = "MK";
        public const string HFbatVol = "电池电压";
        public const string HFairPressure = "大气压";

        public const string HFaimSpeed = "期望转速";
        /// <summary>
        /// The text of HF_reserve1 ends with a space, so any code matching this label by string
        /// comparison must include that space.
        /// </summary>
        public const string HF_reserve1 = "预留1 ";
        public const string HF_PWM = "PWM";
        public const string HFstatus = "状态码";

        /// <summary>
        /// RecordID and every label below are non-readonly statics so that ConstVInit can reassign
        /// them; until one of its methods runs, readers get the simplified Chinese defaults written
        /// here.
        /// </summary>
        public static string RecordID = "序号";

        public static string systemTime = "时间";
        public static string volSeriesName = "电压 - V";
        public static string currentSeriesName = "电流 - A";
        public static string pullSeriesName = "拉力 - gf";
        public static string torqueName = "扭矩 - N*m";
        public static string tempSeriesName = "红外温度 - ℃";
        public static string envTempSeriesName = "环境温度 - ℃";
        public static string rSpeedSeriesName = "换相转速 - RPM";
        /// <summary>
        /// pwmInSeriesName, like envTempSeriesName and timeName, is not assigned by either
        /// ConstVInit method, so it keeps this default text in every language.
        /// </summary>
        public static string pwmInSeriesName = "油门输入 - %";
        public static string pwmOutSeriesName = "油门 - %";
        /// <summary>
        /// Both ConstVInit methods assign this same text again, so the label reads the same in all
        /// three languages.
        /// </summary>
        public static string pwmOutCountSeriesName = "PWM - us";
        public static string airSpeedSeriesName = "空速 - m/s";
        public static string motoEfficiencySeriesName = "电机效率 - %";
        public static string propellerFEffectSeriesName = "桨力效 - gf/W";
        public static string outPutPowerSeriesName = "轴功率 - W";
        public static string sysPowerEffectSeriesName = "系统力效 - gf/W";
        public static string allEfficiencySeriesName = "系统效率 - %";
        public static string outPutFSeriesName = "输出功率 - W";
        public static string propellerEfficiencySeriesName = "桨效率 - %";
        public static string powerLossMaHSeriesName = "耗电量（mAh）";
        public static string powerLossWHSeriesName = "耗电量（Wh）";
        public static string powerSeriesName = "总（电）功率 - W";
        public static string timeName = "时间 - 0.1s";
        /// <summary>
        /// environmentTempName is a separate field from envTempSeriesName above; only this one is
        /// switched by ConstVInit.
        /// </summary>
        public static string environmentTempName = "环境温度 - ℃";
        public static string airPressureName = "大气压 - kPa";
        public static string humidityName = "空气湿度 - %HR";
        public static string qualityName = "空气质量";
        public static string rpmPhotoelectricityName = "转速（光电) - RPM";
        /// <summary>
        /// statuName, pressureSensorTypeName and currentSensorTypeName are set by Chinese2ConstV
        /// but not by EnglishConstV, so after an English switch they still show the simplified
        /// defaults, or the traditional text if Chinese2ConstV ran before.
        /// </summary>
        public static string statuName = "系统状态";
        public static string pressureSensorTypeName = "拉力传感器类型";
        public static string currentSensorTypeName = "电流传感器类型";
        public static string softVersionName = "软件版本";
        public static string hardVersionName = "硬件版本";
        public static string protuctIDName = "设备ID";
        public static string Oilflow = "瞬时流量 - ml/min";
        public static string OilUsed = "耗油量 - L";
        public static string MaxVibrate = "最大震动 - mm/s";


        //录入信息
        public static string UAVTitleName = "无人机动力系统测试台";
        public static string RunModelName = "模式";
        public static string FilterNumName = "滤波数";
        public static string TestTimeName = "测试时间";
        public static string TesterName = "测试员";
        public static string MotorModelName = "测试电机型号";
        public static string MotorPolePairsName = "电机极对数";
        public static string PropellerModelName = "测试螺旋桨型号";
        public static string ElectricControlModelName = "测试电调型号";
        public static string PowerModelName = "测试电源型号";
        public static string RemarksName = "备注";
        /// <summary>
        /// PropellerNumTitle is assigned by neither ConstVInit method, so it keeps this text in
        /// every language.
        /// </summary>
        public static string PropellerNumTitle = "桨叶数";

    }

    /// <summary>
    /// Each method writes only the fields it lists and restores none, so the outcome depends on
    /// call order: no method here returns the labels to the simplified defaults, and after two
    /// calls a field skipped by the second keeps the first call's text. The assignments are global
    /// and take effect for every later reader at once.
    /// </summary>
    public static class ConstVInit
    {
        /// <summary>
        /// Assigns English text to most labels. It only replaces each field's string reference, so
        /// a label read before the call, such as a header built earlier, keeps the old text; code
        /// must read the field again after the switch to see the English label.
        /// </summary>
        public static void EnglishConstV()
        {
            ConstValues.RecordID = "RecordID";
            ConstValues.systemTime = "Time";
            ConstValues.volSeriesName = "Vol - V";
            ConstValues.currentSeriesName = "Cur - A";
            ConstValues.pullSeriesName = "Thrust - gf";
            ConstValues.torqueName = "Torque - N*m";
            ConstValues.tempSeriesName = "MotorTEMT - ℃";
            ConstValues.rSpeedSeriesName = "RPM1 - RPM";
            ConstValues.pwmOutSeriesName = "Throttle - %";
            ConstValues.pwmOutCountSeriesName = "PWM - us";
            ConstValues.airSpeedSeriesName = "Airspeed - m/s";
            ConstValues.motoEfficiencySeriesName = "MotorRate - %";
            ConstValues.propellerFEffectSeriesName = "PropellerEffect - gf/W";
            ConstValues.outPutPowerSeriesName = "MotorPower - W";
            ConstValues.sysPowerEffectSeriesName = "SysEffect - gf/W";
            ConstValues.allEfficiencySeriesName = "sysRate - %";
            ConstValues.outPutFSeriesName = "outPower - W";
            ConstValues.propellerEfficiencySeriesName = "PropellerRate - %";
            ConstValues.powerLossMaHSeriesName = "PowerConsumption（mAh）";
            ConstValues.powerLossWHSeriesName = "PowerConsumption（Wh）";
            ConstValues.powerSeriesName = "InPower - W";
            ConstValues.environmentTempName = "AirTEMP - ℃";
            ConstValues.airPressureName = "atmos - kPa";
            ConstValues.humidityName = "Humidity - %HR";
            ConstValues.qualityName = "AirQuality";
            ConstValues.rpmPhotoelectricityName = "RPM2 - RPM";
            ConstValues.softVersionName = "SoftVersion";
            ConstValues.hardVersionName = "HardVersion";
            ConstValues.protuctIDName = "DeviceID";
            ConstValues.UAVTitleName = "UAV Power System Test Bench";
            ConstValues.RunModelName = "Run Model";
            ConstValues.FilterNumName = "Filter Num";
            ConstValues.TestTimeName = "Test Time";
            ConstValues.TesterName = "Tester";
            ConstValues.MotorModelName = "Motor Model";
            ConstValues.MotorPolePairsName = "Pole Pairs";
            ConstValues.PropellerModelName = "Propeller Model";
            ConstValues.ElectricControlModelName = "Electric Control Model";
            ConstValues.PowerModelName = "Power Model";
            ConstValues.RemarksName = "Remarks";
            ConstValues.Oilflow = "OilFlow - ml/min";
            ConstValues.OilUsed = "OilUsed - L";
            ConstValues.MaxVibrate = "MaxVibration - mm/s";
            
        }

        /// <summary>
        /// Assigns traditional Chinese text; unlike EnglishConstV it also sets statuName,
        /// pressureSensorTypeName and currentSensorTypeName, and like it leaves pwmInSeriesName,
        /// envTempSeriesName, timeName and PropellerNumTitle as they were.
        /// </summary>
        public static void Chinese2ConstV()
        {
            ConstValues.RecordID = "序號";
            ConstValues.systemTime = "時間";
            ConstValues.volSeriesName = "電壓 - V";
            ConstValues.currentSeriesName = "電流 - A";
            ConstValues.pullSeriesName = "拉力 - gf";
            ConstValues.torqueName = "扭矩 - N*m";
            ConstValues.tempSeriesName = "電機溫度 - ℃";
            ConstValues.rSpeedSeriesName = "換相轉速 - RPM";
            ConstValues.pwmOutSeriesName = "油門 - %";
            ConstValues.pwmOutCountSeriesName = "PWM - us";
            ConstValues.airSpeedSeriesName = "空速 - m/s";
            ConstValues.motoEfficiencySeriesName = "電機效率 - %";
            ConstValues.propellerFEffectSeriesName = "槳力效 - gf/W";
            ConstValues.outPutPowerSeriesName = "軸功率 - W";
            ConstValues.sysPowerEffectSeriesName = "系統力效 - gf/W";
            ConstValues.allEfficiencySeriesName = "系統效率 - %";
            ConstValues.outPutFSeriesName = "輸出功率 - W";
            ConstValues.propellerEfficiencySeriesName = "槳效率 - %";
            ConstValues.powerLossMaHSeriesName = "耗電量（mAh）";
            ConstValues.powerLossWHSeriesName = "耗電量（Wh）";
            ConstValues.powerSeriesName = "總電功率 - W";
            ConstValues.environmentTempName = "環境溫度 - ℃";
            ConstValues.airPressureName = "大氣壓 - kPa";
            ConstValues.humidityName = "空氣濕度 - %HR";
            ConstValues.qualityName = "空氣質量";
            ConstValues.rpmPhotoelectricityName = "轉速(光電) - RPM";
            ConstValues.statuName = "系統狀態";
            ConstValues.pressureSensorTypeName = "拉力傳感器類型";
            ConstValues.currentSensorTypeName = "電流傳感器類型";
            ConstValues.softVersionName = "軟件版本";
            ConstValues.hardVersionName = "硬件版本";
            ConstValues.protuctIDName = "設備ID";
            ConstValues.UAVTitleName = "無人機動力系統測試臺";
            ConstValues.RunModelName = "模式";
            ConstValues.FilterNumName = "濾波數";
            ConstValues.TestTimeName = "測試時間";
            ConstValues.TesterName = "測試員";
            ConstValues.MotorModelName = "測試電機型號";
            ConstValues.MotorPolePairsName = "電機極對數";
            ConstValues.PropellerModelName = "測試螺旋槳型號";
            ConstValues.ElectricControlModelName = "測試電調型號";
            ConstValues.PowerModelName = "測試電源型號";
            ConstValues.RemarksName = "備註";
            ConstValues.Oilflow = "瞬时流量 - ml/min";
            ConstValues.OilUsed = "耗油量 - L";
            ConstValues.MaxVibrate = "最大震動 - mm/s";
            
        }

        

    }
    
}
