namespace MILETEC.Model
{
    /// <summary>
    /// The numbers are not in order of the steps. Locked is 4 while ParameterSet is 2 and
    /// CmdRecivied is 3, so compare against named members and not by order.
    /// </summary>
    public enum CurrentStatu : int
    {
        /// <summary>
        /// 电调未解锁状态
        /// </summary>
        None = 0,
        /// <summary>
        /// 电调已解锁状态
        /// </summary>
        ThrottleUnlocked = 1,
        /// <summary>
        /// 电调已上锁状态
        /// </summary>
        ThrottleLocked = 4,
        /// <summary>
        /// 电调参数设置状态
        /// </summary>
        ParameterSet = 2,
        /// <summary>
        /// 命令已下发
        /// </summary>
        CmdRecivied =3,

        /// <summary>
        /// Values 5 and 6 share their numbers with the parameter-setting failure and command
        /// failure codes listed for hfStatus.
        /// </summary>
        RefuseParameter = 5,
        RefuseCmd =6
    }
}
