using System;

namespace METV5
{
    /// <summary>
    /// 发动机 ECU 的一帧数据（Proctrol 帧类型 3，见 Proctrol.cs 顶部）
    /// </summary>
    public class ECUData
    {
        /// <summary>
        /// 发动机转速
        /// </summary>
        public double RPM { get; set; }

        /// <summary>
        /// 节气门开度
        /// </summary>
        public double ThrottleV { get; set; }

        /// <summary>
        /// 缸体温度
        /// </summary>
        public double TEMP_motor { get; set; }

        /// <summary>
        /// 进气温度
        /// </summary>
        public double TEMP_airIN { get; set; }

        public double DT { get; set; }

        public double MK { get; set; }

        /// <summary>
        /// 电池电压
        /// </summary>
        public double Vol { get; set; }

        /// <summary>
        /// 大气压
        /// </summary>
        public double Air_Press { get; set; }

        /// <summary>
        /// 期望转速
        /// </summary>
        public double AimSpeed { get; set; }

        public double PWM { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public double Status { get; set; }

        /// <summary>
        /// 收到这帧数据的时间
        /// </summary>
        public DateTime DTstamp { get; set; }
    }
}
