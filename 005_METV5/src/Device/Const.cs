/*
 * Declares shared enums: the run mode read from configuration, the row indexes of a record file's
 * header in the order they are written, and the bench mode value that TestBench compares its Mode
 * against to choose the two-device record format.
 */
namespace METV5
{
    /// <summary>
    /// 上位机常量：运行模式、记录文件头行号、测试台模式
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// 运行模式（Engine.ini [TestInfo] deviceRunMode）
        /// </summary>
        public enum DeviceRunMode : int
        {
            /// <summary>
            /// Only these two run modes are declared.
            /// </summary>
            NORMAL = 0,
            AUTOMATIC = 1
        }

        /// <summary>
        /// 记录文件头的行号，按写入顺序 0~11
        /// </summary>
        public enum STRINFO : int
        {
            /// <summary>
            /// Each member's value is its row's position, so casting it to int gives the row index.
            /// </summary>
            BANNER = 0,
            DEVICEINFO = 1,
            OPERATIONMODE = 2,
            TESTTIME = 3,
            TESTER = 4,
            MOTORTYPE = 5,
            MOTORFEATURE = 6,
            PROP_TYPE = 7,
            SERVO_TYPE = 8,
            POVDERMODEL = 9,
            MARK = 10,
            COMPANY = 11
        }

        /// <summary>
        /// 测试台模式（TestBench.Mode）
        /// </summary>
        public enum DeviceMode : int
        {
            /// <summary>
            /// 共轴双桨，两台设备
            /// </summary>
            FourSyncDoubleMachine = 2
        }
    }
}
