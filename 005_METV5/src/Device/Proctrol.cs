/*
 * 上位机与测试台设备（及发动机 ECU）之间的串口帧格式，115200 8N1。
 * 两个方向用同一种帧：
 *
 *   0xAA 0x55 | 码 (1 字节) | N (1 字节) | N 个 int32（小端） | 校验和 (1 字节)
 *
 *   校验和 = 从“码”字节到最后一个 int32 字节的字节和，取低 8 位。
 *   校验和不对的帧整帧丢弃，从后面下一个 0xAA 0x55 重新找帧。
 *
 * 命令帧（上位机 → 设备）：码 = MILETEC.Model.CMD 的值，N = 参数个数 0~2：
 *   SetThrottle (油门% x100, PWM us)，SetThrottleRange (PwmL, PwmH，写参数帧 [4] [5])，SetSpeed (目标转速)，
 *   SetSpeedCoefficient (阻尼, 比例，写参数帧 [11] [12])。
 *   带一个值、写参数帧一个字段的命令（原值）：SetSoftVerson [0]，SetHardVersion [1]，SetID [2]，
 *   SetPolesNum [6]，SetBlade [7]，SetRefOffset [8]，SetCurrentType [10]，SetPullPara [14]，
 *   SetTorquePara [15]，SetArm [16]，SetZeroOffset [17]，SetRef [18]。
 *   IgonreError 带一个值（非 0 忽略错误，采样 [2] 报 0；0 恢复报错），参数帧中无对应字段。
 *   其余命令无参数。
 *   例：SetThrottle 50%、1500us = AA 55 10 02 88 13 00 00 DC 05 00 00 8E
 *
 * 应答帧（设备 → 上位机），码 = 帧类型：
 *   1 采样（约每 0.1s 一帧），N = 30，除 [0]~[2] 外都是 值 x1000：
 *     [0] Time1（0.1s）      [1] 状态码 0~6       [2] 错误码（0 无错误）
 *     [3] PwmIn %            [4] PwmOut %         [5] Vol V            [6] Current A
 *     [7] Pull gf            [8] Torque N*m       [9] RSpeed RPM       [10] Temp ℃（-273.1 为无读数）
 *     [11] LightSpeedV RPM   [12] AirSpeed m/s    [13] SysPower W      [14] MotorPower W
 *     [15] MotorRate %       [16] PropellerEffect [17] SysPowerEffect  [18] PropellerPowerDymanic W
 *     [19] PropellerRate_Dymanic %  [20] SysRate_Dymanic %  [21] PowerLossMaH  [22] PowerLossWH
 *     [23] AirTemp ℃（环境温度）  [24] AirHumidity %  [25] AirPressure kPa  [26] AirQulity
 *     [27] Flow ml/min       [28] OilUsed L       [29] MaxVibrate mm/s
 *   状态码：0 采集中，1 油门已解锁，2 参数已更新，3 已收到命令，4 油门已锁，5 参数设置失败，6 命令执行失败
 *   状态码 1~6 在事件（解锁、锁定、参数更新、收到或拒绝命令）之后的 5 帧采样（约 0.5s）里重复，
 *   长于界面读最新采样的 300ms 间隔，然后回到 0；油门一直锁着时不再重复 4。
 *   2 参数（回复 GetPara，设置参数后也发一帧），N = 19，原值：
 *     [0] SoftVerson  [1] HardWareVerson  [2] ProductID  [3] DynamicTest  [4] PwmL  [5] PwmH
 *     [6] PolesNum  [7] BladeNum  [8] VolOffset (mV)  [9] PullSensorType  [10] CurrentSensorType
 *     [11] SpeedDamping  [12] SpeedRatio  [13] 传感器配置位（ParameterData.GetConfig）
 *     [14] PullPara  [15] TorguePara  [16] Arm  [17] ZeroOffset  [18] Ref1
 *   3 发动机 ECU 采样，N = 11，除 [10] 外都是 值 x1000：
 *     [0] RPM  [1] ThrottleV  [2] TEMP_motor  [3] TEMP_airIN  [4] DT  [5] MK  [6] Vol
 *     [7] Air_Press  [8] AimSpeed  [9] PWM  [10] Status
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Threading;
using MILETEC.Model;
using MILETEC.TOOL;

[assembly: InternalsVisibleTo("MILETEC.Tests")]

namespace METV5
{
    /// <summary>
    /// 一台测试台设备（或发动机 ECU）的串口通信：发命令，收采样、参数和状态
    /// </summary>
    public class Proctrol
    {
        #region 帧
        /// <summary>
        /// Every frame in both directions begins with this two-byte pair, and UnpackBuf
        /// resynchronises by searching for it.
        /// </summary>
        const byte Head1 = 0xAA;
        const byte Head2 = 0x55;
        /// <summary>
        /// Reply type codes, read from the byte after the header; a command frame carries a CMD
        /// value in the same place.
        /// </summary>
        const byte FrameSample = 1;
        const byte FramePara = 2;
        const byte FrameEcu = 3;
        /// <summary>
        /// Minimum value counts per reply type: OnFrame drops shorter frames and ignores any values
        /// past these counts.
        /// </summary>
        const int SampleCount = 30;
        const int ParaCount = 19;
        const int EcuCount = 11;
        #endregion

        /// <summary>
        /// 第一台设备的油门量程（记录文件换算 PWM 用）
        /// </summary>
        public static int PWML = 1000;
        /// <summary>
        /// The ranges are static, so every Proctrol instance shares them; they stay 1000 and 2000
        /// until a parameter frame arrives and OnPara overwrites them.
        /// </summary>
        public static int PWMH = 2000;
        /// <summary>
        /// 第二台设备的油门量程
        /// </summary>
        public static int PWML2 = 1000;
        public static int PWMH2 = 2000;

        /// <summary>
        /// Filled by OnPara from each parameter frame; SpeedLoop reads its PwmL and PwmH to turn a
        /// throttle percentage into a pulse width.
        /// </summary>
        public ParameterData parameterData = new ParameterData();

        /// <summary>
        /// 最新一帧采样
        /// </summary>
        public ProctrolData20 pDataOld = new ProctrolData20();

        /// <summary>
        /// 最新一帧发动机 ECU 数据
        /// </summary>
        public ECUData DataInfo = new ECUData();

        /// <summary>
        /// Replaced on every OpenPort; IAPWindow reads its PortName and BaudRate before closing it.
        /// </summary>
        public SerialPort comPort = new SerialPort();
        /// <summary>
        /// The current connection; a receive thread compares its own connection with this one to
        /// know when it has been superseded.
        /// </summary>
        private SerialPortCom com;
        private Thread recvThread;
        /// <summary>
        /// Holds received bytes that do not yet form a complete frame, and is also the lock object
        /// that keeps parsing single-threaded.
        /// </summary>
        private List<byte> recvBuf = new List<byte>();

        /// <summary>
        /// Set only from com.Connected after OpenPort and cleared by ClosePort; Send and RecvLoop
        /// both check it.
        /// </summary>
        public bool PortOpenFlg { get; private set; }

        /// <summary>
        /// 油门锁定状态，由界面按设备回报的状态码设置
        /// </summary>
        public bool ThrottleLock = true;

        /// <summary>
        /// 收到任一有效帧时置位，由界面读后清零
        /// </summary>
        public bool DataRecvFlg = false;

        /// <summary>
        /// 收到参数帧时置位，由界面读后清零
        /// </summary>
        public bool UpDataParaFlg = false;

        /// <summary>
        /// 只读模式：不下发油门
        /// </summary>
        public bool DeviceReadMode = false;

        /// <summary>
        /// 设备序号：1 第一台，2 第二台（决定参数帧写 PWML/PWMH 还是 PWML2/PWMH2）
        /// </summary>
        public int ExampID;

        /// <summary>
        /// 版本：2 设备自己做转速控制（SetSpeed），3 由本类做转速/拉力闭环（Engine.ini [System] EditionVnum）
        /// </summary>
        public int EditionVnum { get; private set; }

        public LogOperate Log = new LogOperate();

        /// <summary>
        /// 单设备、发动机模式下每帧采样写入 Log
        /// </summary>
        public bool LogWriteEnable = false;

        /// <summary>
        /// 点采：置位后把接下来 DianCaiNum 帧采样写入记录文件，写完自动清零
        /// </summary>
        public bool DianCaiFlag = false;
        /// <summary>
        /// Replaced from configuration in the constructor.
        /// </summary>
        public int DianCaiNum = 10;
        /// <summary>
        /// Rows written since point collection started; DianCaiDone resets it to 0 when it reaches
        /// DianCaiNum.
        /// </summary>
        private int dianCaiCount = 0;

        //转速/拉力闭环：0 油门控制，1 转速控制，2 拉力控制
        public int SpeedControlFlg = 0;
        /// <summary>
        /// TargetV is compared with RSpeed (RPM) in speed mode and with Pull (gf) in pull mode; the
        /// K/D pairs are the gains for each mode.
        /// </summary>
        public int TargetV = 0;
        public float speedK;
        public float speedD;
        public float pullK;
        public float pullD;
        /// <summary>
        /// Loop state carried from one sample to the next: the throttle as a percentage from 0 to
        /// 100, and the previous error as a percentage of TargetV.
        /// </summary>
        private double loopThrottle = 0;
        private double loopErrOld = 0;

        /// <summary>
        /// Last error code seen by GetErrStatu; starting at 0 means nothing is reported until the
        /// first non-zero code.
        /// </summary>
        private int errReported = 0;

        private INIHelper iniHelper = new INIHelper("Engine");
        private LogHelper log = new LogHelper();

        public Proctrol(int exampID)
        {
            // Only ExampID 2 makes OnPara update PWML2/PWMH2; any other value, including 3 for the
            // ECU link, updates PWML/PWMH.
            ExampID = exampID;
            EditionVnum = iniHelper.ReadValue("System", "EditionVnum", 1);
            DianCaiNum = iniHelper.ReadValue("PointCollSet", "collNum", DianCaiNum);
        }

        #region 串口
        public List<string> GetPortNames()
        {
            return new List<string>(SerialPort.GetPortNames());
        }

        public void OpenPort(string portName)
        {
            // Closing first clears PortOpenFlg and disconnects the old link, so the previous
            // receive thread leaves its loop.
            ClosePort();
            // Fixed at 115200 baud, 8 data bits, no parity and one stop bit, matching the frame
            // protocol.
            comPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            com = new SerialPortCom(comPort);
            try
            {
                com.Connect();
            }
            catch (Exception ex)
            {
                // A connect failure is only logged; PortOpenFlg below then stays false and no
                // receive thread is started.
                log.WriteErrorInfo("串口打开失败：" + portName + " " + ex.Message);
            }
            PortOpenFlg = com.Connected;
            if (PortOpenFlg)
            {
                lock (recvBuf)
                {
                    // Clearing the buffer keeps leftover bytes from an earlier port from being
                    // joined to the first frames of this one.
                    recvBuf.Clear();
                }
                recvThread = new Thread(RecvLoop);
                recvThread.IsBackground = true;
                // The thread gets this exact connection as its argument so it can later detect
                // that com has been replaced.
                recvThread.Start(com);
            }
        }

        public void ClosePort()
        {
            // Cleared before disconnecting so RecvLoop exits at its next check and Send stops
            // writing.
            PortOpenFlg = false;
            if (com != null)
            {
                com.Disconnect();
            }
        }

        /// <summary>
        /// 收数线程：只读打开它时的那个串口，串口关闭或重新打开后退出
        /// </summary>
        private void RecvLoop(object port)
        {
            SerialPortCom c = (SerialPortCom)port;
            // The c == com test matters after a reopen: PortOpenFlg is true again, but the old
            // thread must still exit because com now refers to the new connection.
            while (PortOpenFlg && c == com)
            {
                byte[] data = c.Receive();
                if (data != null)
                {
                    Unpack(data);
                }
                else
                {
                    // A short sleep when Receive returns null keeps the loop from spinning at full
                    // speed.
                    Thread.Sleep(5);
                }
            }
        }
        #endregion

        #region 命令
        public void SendCmd(CMD cmd)
        {
            // The three overloads differ only in how many parameters Pack writes, so the N byte
            // always equals the number of arguments given.
            Send(Pack(cmd));
        }

        public void SendCmd(CMD cmd, int para)
        {
            Send(Pack(cmd, para));
        }

        public void SendCmd(CMD cmd, int para1, int para2)
        {
            Send(Pack(cmd, para1, para2));
        }

        private void Send(byte[] frame)
        {
            // When the port is not open the frame is not sent and no error is raised.
            if (com != null && PortOpenFlg)
            {
                com.Send(frame);
            }
        }

        /// <summary>
        /// 组命令帧：AA 55 码 N 参数... 校验和
        /// </summary>
        internal static byte[] Pack(CMD cmd, params int[] paras)
        {
            // Header, code and N take 4 bytes, each parameter 4, and the checksum 1; two
            // parameters give 13 bytes.
            byte[] frame = new byte[4 + paras.Length * 4 + 1];
            frame[0] = Head1;
            frame[1] = Head2;
            frame[2] = (byte)cmd;
            frame[3] = (byte)paras.Length;
            for (int i = 0; i < paras.Length; i++)
            {
                // BitConverter uses the host byte order, which matches the protocol's
                // little-endian int32 on a little-endian machine.
                BitConverter.GetBytes(paras[i]).CopyTo(frame, 4 + i * 4);
            }
            // The count of Length - 3 skips the two header bytes and the checksum itself; a
            // command with no parameters becomes AA 55 c 00 c, where c is its code.
            frame[frame.Length - 1] = CheckSum(frame, 2, frame.Length - 3);
            return frame;
        }

        private static byte CheckSum(IList<byte> data, int start, int count)
        {
            byte sum = 0;
            for (int i = start; i < start + count; i++)
            {
                // Byte addition wraps in C#'s default unchecked context, so only the low 8 bits
                // remain: 0xF0 + 0x20 gives 0x10.
                sum += data[i];
            }
            return sum;
        }
        #endregion

        #region 收帧
        /// <summary>
        /// 把收到的字节接到缓冲区，取出其中每一个完整、校验和正确的帧
        /// </summary>
        internal void Unpack(byte[] data)
        {
            // Everything reached from here, including OnSample, SpeedLoop and the throttle command
            // it sends, runs while this lock is held.
            lock (recvBuf)
            {
                UnpackBuf(data);
            }
        }

        private void UnpackBuf(byte[] data)
        {
            recvBuf.AddRange(data);
            while (true)
            {
                int start = -1;
                // Finds the first AA 55 pair; the search stops one byte short of the end because a
                // pair needs two bytes.
                for (int i = 0; i + 1 < recvBuf.Count; i++)
                {
                    if (recvBuf[i] == Head1 && recvBuf[i + 1] == Head2)
                    {
                        start = i;
                        break;
                    }
                }
                if (start < 0)
                {
                    //只留下可能是帧头第一个字节的最后一个字节
                    if (recvBuf.Count > 0)
                    {
                        // With no header found, only a trailing 0xAA is kept, since its 0x55 may
                        // arrive in the next chunk: 12 34 AA becomes AA, and 12 34 becomes empty.
                        recvBuf.RemoveRange(0, recvBuf[recvBuf.Count - 1] == Head1 ? recvBuf.Count - 1 : recvBuf.Count);
                    }
                    return;
                }
                // Discards any noise before the header; nothing is removed when the header is
                // already at index 0.
                recvBuf.RemoveRange(0, start);
                // N sits at index 3, so four bytes are needed before the frame length is known.
                if (recvBuf.Count < 4)
                {
                    return;
                }
                int n = recvBuf[3];
                // N = 30 gives 125 bytes, N = 19 gives 81 and N = 11 gives 49; because N is one
                // byte, a frame is at most 1025 bytes.
                int len = 4 + n * 4 + 1;
                if (recvBuf.Count < len)
                {
                    // An incomplete frame stays in the buffer and is completed by a later call.
                    return;
                }
                if (CheckSum(recvBuf, 2, len - 3) != recvBuf[len - 1])
                {
                    //校验错：丢掉帧头，从后面重新找
                    recvBuf.RemoveRange(0, 2);
                    // Only the two header bytes are dropped, so a real header hidden inside the
                    // rejected bytes can still be found on the next pass.
                    continue;
                }
                byte type = recvBuf[2];
                int[] v = new int[n];
                for (int i = 0; i < n; i++)
                {
                    // Decodes little-endian explicitly; the top byte shifted by 24 sets the sign
                    // bit, so FC D4 FB FF decodes to -273100.
                    v[i] = recvBuf[4 + i * 4] | (recvBuf[5 + i * 4] << 8) | (recvBuf[6 + i * 4] << 16) | (recvBuf[7 + i * 4] << 24);
                }
                // The frame is consumed before dispatch, and the loop goes on to extract any
                // further frames in the same buffer.
                recvBuf.RemoveRange(0, len);
                OnFrame(type, v);
            }
        }

        private void OnFrame(byte type, int[] v)
        {
            // Frames of an unknown type or with too few values return without setting DataRecvFlg.
            if (type == FrameSample && v.Length >= SampleCount)
            {
                OnSample(ToSample(v));
            }
            else if (type == FramePara && v.Length >= ParaCount)
            {
                OnPara(v);
            }
            else if (type == FrameEcu && v.Length >= EcuCount)
            {
                // A new ECUData object replaces the old one on every ECU frame rather than being
                // updated in place.
                DataInfo = ToEcu(v);
            }
            else
            {
                return;
            }
            DataRecvFlg = true;
        }

        private static ProctrolData20 ToSample(int[] v)
        {
            ProctrolData20 p = new ProctrolData20();
            // Records when the PC received the sample; the device's own clock value is Time1,
            // counted in 0.1 s steps, so 123 means 12.3 s.
            p.AVGTime = DateTime.Now;
            p.Time1 = (uint)v[0];
            p.DeviceStatuMessage = (byte)v[1];
            p.DeviceErrStatu = v[2];
            // Scaled values are divided by 1000: a raw 12345 in [5] becomes 12.345 V, and -273100
            // in [10] becomes -273.1 for no temperature reading.
            p.PwmIn = v[3] / 1000.0;
            p.PwmOut = v[4] / 1000.0;
            p.Vol = v[5] / 1000.0;
            p.Current = v[6] / 1000.0;
            p.Pull = v[7] / 1000.0;
            p.Torque = v[8] / 1000.0;
            p.RSpeed = v[9] / 1000.0;
            p.Temp = v[10] / 1000.0;
            p.LightSpeedV = v[11] / 1000.0;
            p.AirSpeed = v[12] / 1000.0;
            p.SysPower = v[13] / 1000.0;
            p.MotorPower = v[14] / 1000.0;
            p.MotorRate = v[15] / 1000.0;
            p.PropellerEffect = v[16] / 1000.0;
            p.SysPowerEffect = v[17] / 1000.0;
            p.PropellerPowerDymanic = v[18] / 1000.0;
            p.PropellerRate_Dymanic = v[19] / 1000.0;
            p.SysRate_Dymanic = v[20] / 1000.0;
            p.PowerLossMaH = v[21] / 1000.0;
            p.PowerLossWH = v[22] / 1000.0;
            p.AirTemp = v[23] / 1000.0;
            p.AirHumidity = v[24] / 1000.0;
            p.AirPressure = v[25] / 1000.0;
            p.AirQulity = v[26] / 1000.0;
            p.Flow = v[27] / 1000.0;
            p.OilUsed = v[28] / 1000.0;
            p.MaxVibrate = v[29] / 1000.0;
            return p;
        }

        private static ECUData ToEcu(int[] v)
        {
            ECUData e = new ECUData();
            e.RPM = v[0] / 1000.0;
            e.ThrottleV = v[1] / 1000.0;
            e.TEMP_motor = v[2] / 1000.0;
            e.TEMP_airIN = v[3] / 1000.0;
            e.DT = v[4] / 1000.0;
            e.MK = v[5] / 1000.0;
            e.Vol = v[6] / 1000.0;
            e.Air_Press = v[7] / 1000.0;
            e.AimSpeed = v[8] / 1000.0;
            e.PWM = v[9] / 1000.0;
            // Status is taken unscaled, unlike the other ECU fields.
            e.Status = v[10];
            e.DTstamp = DateTime.Now;
            return e;
        }

        private void OnPara(int[] v)
        {
            // The ushort casts keep only the low 16 bits of each value, whereas PolesNum and
            // BladeNum are stored as int.
            parameterData.SoftVerson = (ushort)v[0];
            parameterData.HardWareVerson = (ushort)v[1];
            parameterData.ProductID = (ushort)v[2];
            parameterData.DynamicTest = (ushort)v[3];
            parameterData.PwmL = (ushort)v[4];
            parameterData.PwmH = (ushort)v[5];
            parameterData.PolesNum = v[6];
            parameterData.BladeNum = v[7];
            parameterData.VolOffset = (ushort)v[8];
            parameterData.PullSensorType = (ushort)v[9];
            parameterData.CurrentSensorType = (ushort)v[10];
            parameterData.SpeedDamping = (ushort)v[11];
            parameterData.SpeedRatio = (ushort)v[12];
            // Only the low byte of the configuration word is passed to GetConfig.
            parameterData.GetConfig((byte)v[13]);
            parameterData.PullPara = (ushort)v[14];
            parameterData.TorguePara = (ushort)v[15];
            parameterData.Arm = (ushort)v[16];
            parameterData.ZeroOffset = (ushort)v[17];
            parameterData.Ref1 = (ushort)v[18];
            if (ExampID == 2)
            {
                PWML2 = parameterData.PwmL;
                PWMH2 = parameterData.PwmH;
            }
            else
            {
                PWML = parameterData.PwmL;
                PWMH = parameterData.PwmH;
            }
            // Set after the ranges are updated, so a reader that sees the flag also sees the new
            // PWM limits.
            UpDataParaFlg = true;
        }

        private void OnSample(ProctrolData20 p)
        {
            // Every sample is a new object, so TestBench.Collect can detect a new sample by
            // comparing references.
            pDataOld = p;
            //单设备、发动机模式由本类写记录；其余模式由 TestBench 写
            if (TestBench.Mode == 1 || TestBench.Mode == 3)
            {
                if (LogWriteEnable || DianCaiFlag)
                {
                    // Rows are written during continuous logging or point collection; in other
                    // bench modes TestBench writes them.
                    Log.WriteLogNew(p);
                }
                if (DianCaiFlag)
                {
                    DianCaiDone();
                }
            }
            // The closed loop runs only in edition 3 with speed or pull control selected, once per
            // received sample.
            if (SpeedControlFlg != 0 && EditionVnum == 3)
            {
                SpeedLoop(p);
            }
        }
        #endregion

        /// <summary>
        /// 点采记下一帧；记满 DianCaiNum 帧后清 DianCaiFlag
        /// </summary>
        internal void DianCaiDone()
        {
            dianCaiCount++;
            // With DianCaiNum 10, calls 1 to 9 keep the flag set; the 10th clears it and resets
            // the count, so the next point collection starts from zero.
            if (dianCaiCount >= DianCaiNum)
            {
                dianCaiCount = 0;
                DianCaiFlag = false;
            }
        }

        /// <summary>
        /// 转速（SpeedControlFlg 1）或拉力（2）闭环：每帧采样按与 TargetV 的偏差（占目标的百分数）
        /// 增量调油门，系数为 speedK/speedD 或 pullK/pullD
        /// </summary>
        private void SpeedLoop(ProctrolData20 p)
        {
            if (ThrottleLock)
            {
                // While locked the loop state is reset and nothing is sent, so after unlocking the
                // throttle ramps up from 0%.
                loopThrottle = 0;
                loopErrOld = 0;
                return;
            }
            if (TargetV <= 0)
            {
                // A target of zero or less forces 0% throttle, which is still sent below; this
                // branch also keeps the division by TargetV from seeing zero.
                loopThrottle = 0;
                loopErrOld = 0;
            }
            else
            {
                double now = SpeedControlFlg == 1 ? p.RSpeed : p.Pull;
                double k = SpeedControlFlg == 1 ? speedK : pullK;
                double d = SpeedControlFlg == 1 ? speedD : pullD;
                // The error is a percentage of the target: TargetV 5000 with RSpeed 4500 gives 10.
                double err = (TargetV - now) * 100.0 / TargetV;
                // Incremental update: k times the error plus d times its change; with k 0.5, d 0.1
                // and a previous error of 0, a 10% error adds 6 to the throttle.
                loopThrottle += k * err + d * (err - loopErrOld);
                loopErrOld = err;
                // Clamped so the accumulated throttle stays between 0 and 100 percent.
                loopThrottle = Math.Max(0, Math.Min(100, loopThrottle));
            }
            // Maps the percentage into the device's pulse range: 6% with PwmL 1000 and PwmH 2000
            // gives 1060 us.
            int pwm = Convert.ToInt32(loopThrottle * (parameterData.PwmH - parameterData.PwmL) / 100 + parameterData.PwmL);
            // The throttle is sent multiplied by 100, so 6% goes out as 600 alongside the 1060 us
            // pulse width.
            SendCmd(CMD.SetThrottle, Convert.ToInt32(loopThrottle * 100), pwm);
        }

        /// <summary>
        /// 设备新报的错误码，未报过的返回一行文字，否则返回 null
        /// </summary>
        public string GetErrStatu()
        {
            int err = (int)pDataOld.DeviceErrStatu;
            // Each code is reported once: the sequence 0, 5, 5, 0, 5 returns null, a message,
            // null, null, then a message again.
            if (err == errReported)
            {
                return null;
            }
            // A return to 0 is stored too, so a repeat of an earlier error after a clear is
            // reported again.
            errReported = err;
            if (err == 0)
            {
                return null;
            }
            return "D" + ExampID + " Error: " + err + "\r\n";
        }

        /// <summary>
        /// 新建记录文件
        /// </summary>
        public void CreateNewLog()
        {
            // Passes this instance so the new file can be set up from the device's current state.
            Log.CreateFile2(this);
        }
    }
}
