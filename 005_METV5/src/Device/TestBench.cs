/*
 * Combines the bench's devices into record-file rows. StartCollect runs a 100 ms timer whose
 * Collect callback takes the main device's newest sample, skips it if already seen, and, while
 * continuous saving or point collection is on, writes it together with the second device's newest
 * sample in two-device mode, or with the newest ECU data in any other mode. ReSaveData creates the
 * matching file layout and sets saveFlag, and EndSaveData clears it.
 */
using System.Threading;
using MILETEC.Model;

namespace METV5
{
    /// <summary>
    /// 测试台：主设备 proctrol，加上第二台设备 proctrol2（双电机）和发动机 ECU proctrolEcu。
    /// 双电机、ECU 模式下由本类把两路数据合成一行写入主设备的记录文件。
    /// </summary>
    public class TestBench
    {
        /// <summary>
        /// 测试台模式：1 单设备，2 双设备，3 发动机，0 单设备加发动机 ECU（Engine.ini [System] testbenchmode）
        /// </summary>
        public static int Mode = 1;

        public Proctrol proctrol;
        /// <summary>
        /// ExampID 2 makes this device's parameter frames update PWML2/PWMH2.
        /// </summary>
        public Proctrol proctrol2 = new Proctrol(2);
        public Proctrol proctrolEcu = new Proctrol(3);

        private Timer collectTimer;
        private bool saveFlag = false;
        private ProctrolData20 lastData;
        /// <summary>
        /// Timer callbacks run on pool threads and can overlap, so Collect serialises them with
        /// this lock.
        /// </summary>
        private object collectLock = new object();

        public TestBench(Proctrol p)
        {
            proctrol = p;
        }

        /// <summary>
        /// 开始采集：每 100ms 查一次主设备有没有新的采样
        /// </summary>
        public void StartCollect()
        {
            EndCollect();
            collectTimer = new Timer(Collect, null, 0, 100);
        }

        public void EndCollect()
        {
            if (collectTimer != null)
            {
                collectTimer.Dispose();
                collectTimer = null;
            }
        }

        /// <summary>
        /// 新建记录文件；save 为 true 时开始连续记录（点采新建文件时传入当前的记录状态）
        /// </summary>
        public void ReSaveData(bool save = true)
        {
            if (Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                proctrol.Log.CreateFileWithDoublePropeller(proctrol);
            }
            else
            {
                proctrol.Log.CreateFileDorlaVik(proctrol);
            }
            saveFlag = save;
        }

        public void EndSaveData()
        {
            saveFlag = false;
        }

        /// <summary>
        /// 主设备每来一帧新采样，记录（或点采）时写一行
        /// </summary>
        internal void Collect(object state)
        {
            lock (collectLock)
            {
                ProctrolData20 p = proctrol.pDataOld;
                // A reference comparison suffices because OnSample stores a new object for every
                // frame; each sample is written at most once.
                if (p == lastData)
                {
                    return;
                }
                // lastData is updated before the save check, so a sample that arrived while saving
                // was off is not written later when saving starts.
                lastData = p;
                if (!saveFlag && !proctrol.DianCaiFlag)
                {
                    return;
                }
                if (Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                {
                    proctrol.Log.WriteLogNew(p, proctrol2.pDataOld);
                }
                else
                {
                    proctrol.Log.WriteLogGARRORA(p, proctrolEcu.DataInfo);
                }
                if (proctrol.DianCaiFlag)
                {
                    proctrol.DianCaiDone();
                }
            }
        }
    }
}
