namespace MILETEC.Model
{
    /// <summary>
    /// These numbers are command codes sent to the device; existing values must keep their numbers.
    /// The numbers run from 1 to 28 with no gaps, and 0 is not a command.
    /// </summary>
    public enum CMD : int
    {
        ClearPull = 1,
        ClearAirspeed = 2,
        ClearPowerLoss = 3,
        GetPara = 4,
        /// <summary>
        /// 解锁油门
        /// </summary>
        ThrottleUnlock = 5,
        /// <summary>
        /// 锁定油门
        /// </summary>
        ThrottleLock = 6,
        DevRoboot = 7,
        SetThrottleRange =8,
        /// <summary>
        /// 拉力传感器变比系数
        /// </summary>
        SetPullPara = 9,
        /// <summary>
        /// 扭力传感器变比系数
        /// </summary>
        SetTorquePara = 10,
        SetBlade = 11,
        /// <summary>
        /// 设置忽略错误
        /// </summary>
        IgonreError = 12,
        /// <summary>
        /// 设置传感器基准量程
        /// </summary>
        SetRefOffset = 13,
        /// <summary>
        /// @deprecated 暂时不起作用
        /// </summary>
        SetEnvTempSource = 14,
        /// <summary>
        /// 设置电流传感器类型
        /// </summary>
        SetCurrentType = 15,
        /// <summary>
        /// 设置节气门量程
        /// </summary>
        SetThrottle = 16,
        /// <summary>
        /// @deprecated 似乎没有拉力传感器类型了
        /// </summary>
        SetPullType = 17,

        //硬件级别设置命令
        // Codes 18 to 25 are hardware-level settings, as opposed to the operating commands below 18.
        /// <summary>
        /// 硬件软件版本
        /// </summary>
        SetSoftVerson = 18,
        /// <summary>
        /// 电机极对数
        /// </summary>
        SetPolesNum = 19,
        /// <summary>
        /// 动态测试
        /// </summary>
        SetArm = 20,
        SetHardVersion = 21,
        /// <summary>
        /// 传感器零点余量
        /// </summary>
        SetZeroOffset = 22,
        /// <summary>
        /// 设置传感器小信号量程
        /// </summary>
        SetRef = 23,
        /// <summary>
        /// 设置产品ID
        /// </summary>
        SetID = 24,
        /// <summary>
        /// @deprecated 为了6S和12S区分，不用这条命令
        /// </summary>
        SetVolMulit = 25,
        /// <summary>
        /// 电流清零
        /// </summary>
        ClearEleCurrent = 26,
        /// <summary>
        /// 转速控制（目标转速）
        /// </summary>
        SetSpeed = 27,
        /// <summary>
        /// 设置转速控制系数（阻尼，比例）
        /// </summary>
        SetSpeedCoefficient = 28
    }
}
