using System;

namespace MILETEC.Model
{
    /// <summary>
    /// One averaged sample holding both test channels and the engine readings. The array methods
    /// below map it to the fixed slot layout used for storage.
    /// </summary>
    public class ProctrolData20
    {

        /// <summary>
        /// 平均时间
        /// </summary>
        public DateTime AVGTime { get; set; }

        //第一通道
        /// <summary>
        /// 电池电压
        /// </summary>
        public double Vol { get; set; }

        /// <summary>
        /// 电机电流
        /// </summary>
        public double Current { get; set; }

        /// <summary>
        /// 拉力
        /// </summary>
        public double Pull { get; set; }

        /// <summary>
        /// 扭矩
        /// </summary>
        public double Torque { get; set; }

        /// <summary>
        /// 电机温度
        /// </summary>
        public double Temp { get; set; }

        /// <summary>
        /// 电子转速
        /// </summary>
        public double RSpeed { get; set; }

        /// <summary>
        /// 油门输入PWM
        /// </summary>
        public double PwmIn { get; set; }

        /// <summary>
        /// PWM输出
        /// </summary>
        public double PwmOut { get; set; }

        /// <summary>
        /// 空速管
        /// </summary>
        public double AirSpeed { get; set; }

        /// <summary>
        /// 设备时间系统
        /// </summary>
        public uint Time1 { get; set; }

        /// <summary>
        /// 电机效率
        /// </summary>
        public double MotorRate { get; set; }

        /// <summary>
        /// 电池总电功率
        /// </summary>
        public double SysPower { get; set; }

        public double PropellerRate_Dymanic { get; set; }

        public double SysRate_Dymanic { get; set; }

        /// <summary>
        /// 轴电功率
        /// </summary>
        public double MotorPower { get; set; }

        /// <summary>
        /// 桨功率
        /// </summary>
        public double PropellerPowerDymanic { get; set; }

        /// <summary>
        /// PropellerEffect
        /// </summary>
        public double PropellerEffect { get; set; }

        /// <summary>
        /// SysPowerEffect
        /// </summary>
        public double SysPowerEffect { get; set; }

        /// <summary>
        /// PowerLossMaH
        /// </summary>
        public double PowerLossMaH { get; set; }

        /// <summary>
        /// PowerLossWH
        /// </summary>
        public double PowerLossWH { get; set; }


        /// <summary>
        /// DeviceErrStatu
        /// </summary>
        public double DeviceErrStatu { get; set; }

        /// <summary>
        /// DeviceStatuMessage
        /// </summary>
        public byte DeviceStatuMessage { get; set; }

        /// <summary>
        /// AirTemp
        /// </summary>
        public double AirTemp { get; set; }

        /// <summary>
        /// AirPressure
        /// </summary>
        public double AirPressure { get; set; }

        /// <summary>
        /// AirQulity
        /// </summary>
        public double AirQulity { get; set; }

        /// <summary>
        /// AirHumidity
        /// </summary>
        public double AirHumidity { get; set; }

        /// <summary>
        /// LightSpeedV
        /// </summary>
        public double LightSpeedV { get; set; }
        /// <summary>
        /// 通道一的PWM输出
        /// </summary>
        public double OutPwmV { get; set; }

        /// <summary>
        /// 瞬时流量 ml/min
        /// </summary>
        public double Flow { get; set; }

        /// <summary>
        /// 耗油量 L
        /// </summary>
        public double OilUsed { get; set; }

        /// <summary>
        /// 最大震动 mm/s
        /// </summary>
        public double MaxVibrate { get; set; }


        //第二通道
        /// <summary>
        /// PwmOut2
        /// </summary>
        public double PwmOut2 { get; set; }

        /// <summary>
        /// OutPwmV2
        /// </summary>
        public double OutPwmV2 { get; set; }

        /// <summary>
        /// Vol2
        /// </summary>
        public double Vol2 { get; set; }

        /// <summary>
        /// Current2
        /// </summary>
        public double Current2 { get; set; }

        /// <summary>
        /// Pull2
        /// </summary>
        public double Pull2 { get; set; }

        /// <summary>
        /// Torque2
        /// </summary>
        public double Torque2 { get; set; }

        /// <summary>
        /// Temp2
        /// </summary>
        public double Temp2 { get; set; }

        /// <summary>
        /// RSpeed2
        /// </summary>
        public double RSpeed2 { get; set; }

        public double LightSpeedV2 { get; set; }

        /// <summary>
        /// 电机效率
        /// </summary>
        public double MotorRate2 { get; set; }

        public double MotorPower2 { get; set; }

        public double SysPower2 { get; set; }

        public double PropellerEffect2 { get; set; }

        public double SysPowerEffect2 { get; set; }

        public double PowerLossMaH2 { get; set; }

        public double PowerLossWH2 { get; set; }


        //硬件通信数据

        /// <summary>
        /// 节气门电压
        /// </summary>
        public double hfThrottleV { get; set; }                             

        /// <summary>
        /// 发动机转速
        /// </summary>
        public double hfRPM { get; set; }                                   

        /// <summary>
        /// 活塞温度
        /// </summary>
        public double hfTEMPmotor { get; set; }                             

        /// <summary>
        /// 进气温度
        /// </summary>
        public double hfTEMPairIN { get; set; }                             

        /// <summary>
        /// 预留1
        /// </summary>
        public double hfDT { get; set; }                                    

        /// <summary>
        /// 预留2
        /// </summary>
        public double hfMK { get; set; }                                    

        public double hfVOL { get; set; }
        /// <summary>
        /// 期望转速
        /// </summary>
        public double hfAimSpeed { get; set; }                              
        /// <summary>
        /// 大气压
        /// </summary>
        public double hfAirPress { get; set; }

        public double hfPWM { get; set; }
        /// <summary>
        /// 发动机工作状态：
         /// 0：油门未解锁；
         /// 1：油门已解锁；
         /// 2：油门已锁；
         /// 3：参数已设置；
         /// 4：已收到命令；
         /// 5：参数设置失败；
         /// 6：命令执行失败；
        /// </summary>
        public double hfStatus { get; set; }


         /// <summary>
        /// 将数据转换为数组
        /// </summary>
        /// <returns></returns>
        public double[] ToDoubleArry()
            {
                // This slot layout is the stored format: 0 to 24 are channel one, 25 is AVGTime as
                // binary, 26 is never written so it stays 0, and 27 to 42 are channel two. Moving
                // any slot breaks arrays that were stored earlier.
                double[] re = new double[43];
                re[0] = Vol;
                re[1] = Current;
                re[2] = Pull;
                re[3] = Torque;
                re[4] = Temp;
                re[5] = RSpeed;
                re[6] = PwmIn;
                re[7] = PwmOut;
                re[8] = OutPwmV;
                re[9] = AirSpeed;
                re[10] = SysPower;
                re[11] = MotorPower;
                re[12] = MotorRate;
                re[13] = PropellerEffect;
                re[14] = SysPowerEffect;
                re[15] = PropellerPowerDymanic;
                re[16] = PropellerRate_Dymanic;
                re[17] = PowerLossMaH;
                re[18] = PowerLossWH;
                re[19] = SysRate_Dymanic;
                re[20] = AirTemp;
                re[21] = AirHumidity;
                re[22] = AirPressure;
                re[23] = AirQulity;
                re[24] = LightSpeedV;
                // ToBinary packs the ticks together with the DateTimeKind, and the result is
                // carried as a double.
                re[25] = this.AVGTime.ToBinary();//这个不能放到末尾，因为读取数据库有的地方会偏移出问题

                re[27] = Vol2;
                re[28] = Current2;
                re[29] = Pull2;
                re[30] = Torque2;
                re[31] = Temp2;
                re[32] = RSpeed2;
                re[33] = PwmOut2;
                re[34] = OutPwmV2;
                re[35] = SysPower2;
                re[36] = MotorPower2;
                re[37] = MotorRate2;
                re[38] = PropellerEffect2;
                re[39] = SysPowerEffect2;
                re[40] = PowerLossMaH2;
                re[41] = PowerLossWH2;
                re[42] = LightSpeedV2;
                return re;

            }

            /// <summary>
            /// 将数据转换为数组 -  第二通道
            /// </summary>
            /// <returns></returns>
            public double[] ToDoubleArryDev2()
            {
                // This array uses the channel-one slot numbers, so code that reads channel one can
                // read it too. Slots 6, 9, 15, 16 and 19 to 23 are never written and stay 0.
                double[] re = new double[26];          
                re[0] = Vol2;
                re[1] = Current2;
                re[2] = Pull2;
                re[3] = Torque2;
                re[4] = Temp2;
                re[5] = RSpeed2;          
                re[7] = PwmOut2;
                re[8] = OutPwmV2;
               
                re[10] = SysPower2;
                re[11] = MotorPower2;
                re[12] = MotorRate2;
                re[13] = PropellerEffect2;
                re[14] = SysPowerEffect2;
                
                re[17] = PowerLossMaH2;
                re[18] = PowerLossWH2;
                re[24] = LightSpeedV2;
                re[25] = this.AVGTime.ToBinary();//这个不能放到末尾，因为读取数据库有的地方会偏移出问题
            
                return re;        
            }

            /// <summary>
            /// 将数组转换为数据
            /// </summary>
            /// <param name="doubleArry"></param>
            public void GetValueFromArry(double[] doubleArry)
            {
                // Arrays of 24 or fewer entries change nothing, so every field keeps its earlier
                // value.
                if (doubleArry.Length > 24)//如果值不对，默认为0值
                {
                    this.Vol = Math.Round(doubleArry[0], 2);
                    this.Current = Math.Round(doubleArry[1], 2);
                    // Rounding here also hides the small error that appears when the value is
                    // written to the file and read back.
                    this.Pull = Math.Round(doubleArry[2], 2);//显示的时候再保留2位小数。写进文件，再读出文件的时候会有误差
                    this.Torque = Math.Round(doubleArry[3], 3);
                    this.Temp = Math.Round(doubleArry[4], 2);
                    this.RSpeed = Math.Round(doubleArry[5], 0);
                    this.PwmIn = Math.Round(doubleArry[6], 2);
                    this.PwmOut = Math.Round(doubleArry[7], 2);
                    this.OutPwmV = Math.Round(doubleArry[8], 0);
                    this.AirSpeed = Math.Round(doubleArry[9], 2);
                    this.SysPower = Math.Round(doubleArry[10], 2);
                    this.MotorPower = Math.Round(doubleArry[11], 2);
                    this.MotorRate = Math.Round(doubleArry[12], 2);
                    this.PropellerEffect = Math.Round(doubleArry[13], 2);
                    this.SysPowerEffect = Math.Round(doubleArry[14], 2);
                    this.PropellerPowerDymanic = Math.Round(doubleArry[15], 2);
                    this.PropellerRate_Dymanic = Math.Round(doubleArry[16], 2);
                    this.PowerLossMaH = Math.Round(doubleArry[17], 2);
                    this.PowerLossWH = Math.Round(doubleArry[18], 2);
                    this.SysRate_Dymanic = Math.Round(doubleArry[19], 2);

                    this.AirTemp = Math.Round(doubleArry[20], 2);
                    this.AirHumidity = Math.Round(doubleArry[21], 2);
                    this.AirPressure = Math.Round(doubleArry[22], 2);
                    this.AirQulity = Math.Round(doubleArry[23], 2);
                    this.LightSpeedV = Math.Round(doubleArry[24], 0);

                    // Arrays of 25 to 42 entries fill channel one only, and the channel-two fields
                    // keep their earlier values.
                    if (doubleArry.Length > 42)
                    {
                        this.Vol2 = Math.Round(doubleArry[27], 2);
                        this.Current2 = Math.Round(doubleArry[28], 2);
                        this.Pull2 = Math.Round(doubleArry[29], 2);//显示的时候再保留2位小数。写进文件，再读出文件的时候会有误差
                        this.Torque2 = Math.Round(doubleArry[30], 3);
                        this.Temp2 = Math.Round(doubleArry[31], 2);
                        this.RSpeed2 = Math.Round(doubleArry[32], 0);

                        this.PwmOut2 = Math.Round(doubleArry[33], 2);
                        this.OutPwmV2 = Math.Round(doubleArry[34], 0);

                        this.SysPower2 = Math.Round(doubleArry[35], 2);
                        this.MotorPower2 = Math.Round(doubleArry[36], 2);
                        this.MotorRate2 = Math.Round(doubleArry[37], 2);
                        this.PropellerEffect2 = Math.Round(doubleArry[38], 2);
                        this.SysPowerEffect2 = Math.Round(doubleArry[39], 2);

                        this.PowerLossMaH2 = Math.Round(doubleArry[40], 2);
                        this.PowerLossWH2 = Math.Round(doubleArry[41], 2);
                        this.LightSpeedV2 = Math.Round(doubleArry[42], 0);
                    }
                    try
                    {
                        // Slot 25 holds ToBinary's value, so DateTime.FromBinary reads back the
                        // ticks and the Kind together. If the value is out of range for a
                        // DateTime, the exception is swallowed and AVGTime keeps its earlier value.
                        this.AVGTime = DateTime.FromBinary((long)doubleArry[25]);
                    }
                    catch (Exception)
                    { }
                }
            }
    }
}
