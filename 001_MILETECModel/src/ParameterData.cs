/*
 * Holds device parameters as plain settable properties, plus four sensor-enable flags that only
 * GetConfig can set from a configuration byte. The flags start false and GetConfig only ever sets
 * them to true, so an instance accumulates enabled sensors across calls; a fresh instance is
 * needed to clear them.
 */
namespace MILETEC.Model
{
    public class ParameterData
    {
        private bool airSpeedEnable = false;

        private bool airPressureEnable = false;

        private bool humidityEnable = false;

        private bool photoelectricityEnable = false;

        public ushort SoftVerson { get; set; }

        public ushort HardWareVerson { get; set; }

        public ushort ProductID { get; set; }

        public ushort PwmL { get; set; }

        public ushort PwmH { get; set; }

        public ushort PullPara { get; set; }

        public ushort TorguePara { get; set; }

        /// <summary>
        /// 电机极对数
        /// </summary>
        public int PolesNum { get; set; }

        public ushort PullSensorType { get; set; }

        public ushort CurrentSensorType { get; set; }

        public ushort Arm { get; set; }

        /// <summary>
        /// 动态测试标识
        /// </summary>
        public ushort DynamicTest { get; set; }

        public byte ProductLev { get; set; }

        public byte ProctrolType { get; set; }

        /// <summary>
        /// 桨叶数
        /// </summary>
        public int BladeNum { get; set; }

        public ushort VolOffset { get; set; }

        public ushort Ref1 { get; set; }

        public ushort ZeroOffset { get; set; }

        public uint VolMulit { get; set; }

        /// <summary>
        /// 转速控制阻尼系数
        /// </summary>
        public ushort SpeedDamping { get; set; }

        /// <summary>
        /// 转速控制比例系数
        /// </summary>
        public ushort SpeedRatio { get; set; }

        /// <summary>
        /// These four flags are read-only to callers; their values come only from GetConfig.
        /// </summary>
        public bool AirSpeedEnable { get { return airSpeedEnable; } }

        public bool AirPressureEnable { get { return airPressureEnable; } }

        public bool HumidityEnable { get { return humidityEnable; } }

        public bool PhotoElectricityEnable { get { return photoelectricityEnable; } }

        /// <summary>
        /// Reads bits 0 to 3 of dat, low bit first, as air speed, air pressure, humidity and
        /// photoelectric enable; bits 4 to 7 are ignored. Example: dat 0x05 (binary 0101) sets air
        /// speed and humidity and leaves the other two flags as they were.
        /// </summary>
        public void GetConfig(byte dat)
        {
            if ((dat & 0x01) == 0x01)
            {
                airSpeedEnable = true;
            }
            if (((dat >> 1) & 0x01) == 0x01)
            {
                airPressureEnable = true;
            }
            if (((dat >> 2) & 0x01) == 0x01)
            {
                humidityEnable = true;
            }
            if (((dat >> 3) & 0x01) == 0x01)
            {
                photoelectricityEnable = true;
            }
        }

    }
}
