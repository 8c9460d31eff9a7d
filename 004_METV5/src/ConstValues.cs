/*
 * Holds string constants: display names with units for measured data series, labels for device and
 * environment readings, and key strings whose values equal their constant names without the Key
 * suffix. LogOperate builds its CSV header from its own literal strings, many of which match these
 * names. Changing a constant here therefore does not change that header.
 */
namespace METV5
{
    /// <summary>
    /// 用到的一些通用常量定义
    /// </summary>
   public  class ConstValues
    {
        //设备实时采集数据反馈
            public const string systemTime = "时间";
            /// <summary>
            /// The unit is part of each series string after " - ", e.g. "电流 - A", so any comparison
            /// must use the full text.
            /// </summary>
            public const string volSeriesName = "Vol - V";
            public const string currentSeriesName = "电流 - A";
            public const string pullSeriesName = "拉力 - gf";
            public const string pull2SeriesName = "拉力2 -g";
            public const string torqueName = "扭矩 - N*m";
             public const string tempSeriesName = "电机温度 - ℃";
            /// <summary>
            /// envTempSeriesName and environmentTempName further down hold the same text.
            /// </summary>
            public const string envTempSeriesName = "环境温度 - ℃";
            public const string rSpeedSeriesName = "换相转速 - RPM";
            public const string pwmInSeriesName = "油门输入 - %";
            public const string pwmOutSeriesName = "油门 - %";
            public const string pwmOutCountSeriesName = "PWM - us";
            public const string airSpeedSeriesName = "空速 - m/s";
            public const string motoEfficiencySeriesName = "电机效率 - %";
            public const string propellerFEffectSeriesName = "桨力效 - gf/W";
            public const string outPutPowerSeriesName = "轴功率 - W";
            public const string sysPowerEffectSeriesName = "系统力效 - gf/W";
            public const string allEfficiencySeriesName = "系统效率 - %";
            public const string outPutFSeriesName = "输出功率 - W";
            public const string propellerEfficiencySeriesName = "桨效率 - %";
            public const string powerLossMaHSeriesName = "耗电量（mAh）";
            public const string powerLossWHSeriesName = "耗电量（Wh）";
            public const string powerSeriesName = "总（电）功率 - W";

        /// <summary>
        /// The unit here is 0.1 s, unlike systemTime above, which carries no unit.
        /// </summary>
        public const string timeName = "时间 - 0.1s";
        public const string environmentTempName = "环境温度 - ℃";
   
            public const string airPressureName = "大气压 - kPa";
            public const string humidityName = "空气湿度 - %HR";
            public const string qualityName = "空气质量";
            public const string rpmPhotoelectricityName = "转速（光电) - RPM";
            public const string statuName = "系统状态";

            public const string pressureSensorTypeName = "拉力传感器类型";
            public const string currentSensorTypeName = "电流传感器类型";
            public const string softVersionName = "软件版本";
            public const string hardVersionName = "硬件版本";
            public const string protuctIDName = "产品ID";
            /// <summary>
            /// From here on the values are key strings rather than display text.
            /// </summary>
            public const string PortNameKey = "PortName";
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

    }
}
