/*
 * Runs the main test-bench window. It opens a serial link through one Proctrol instance, sends
 * throttle, speed or lock commands, and turns the latest sample in pDataOld into labels, charts
 * and limit warnings. Four timers share that state: a 1 s timer adds chart points, a 300 ms timer
 * refreshes readouts, tracks link loss and applies device status codes, a 300 ms timer watches for
 * new serial ports and opens them, and a dispatcher timer sends the control command. The lock flag
 * on proctrol gates every command path, and SettingWindow's auto-throttle and limits feed control
 * and warnings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Diagnostics;
using METV5.Lang;
using System.Windows.Input;
using MILETEC.TOOL;


namespace METV5.Home
{
    /// <summary>
    /// HomeView.xaml 的交互逻辑
    /// </summary>
    public partial class HomeView 
    {
        /// <summary>
        /// X position for the next chart point. SencendTask uses it for every chart, then advances
        /// it once per second and wraps it into 0..119.
        /// </summary>
        int index1 = 0;
        /// <summary>
        /// Static, so it is shared by every HomeView and exposed through Root; it starts true.
        /// </summary>
        static bool root = true;
        /// <summary>
        /// Backing field for RtChartsStopFlg; true means the live charts receive no new points.
        /// </summary>
        private bool rechartStop = false;
        /// <summary>
        /// Setting this also relabels the pause button, so the button always names the action that
        /// flips the current state: Continue while stopped, Pause while running. Assign through the
        /// property rather than the field, or the caption goes stale.
        /// </summary>
        private bool RtChartsStopFlg
        {
            get
            {
                return this.rechartStop;
            }
            set
            {
                this.rechartStop = value;
                if (this.rechartStop)
                {
                    this.button_StopContinue.Content = METV5.Lang.StringResource.btn_Continue;
                }
                else
                {
                    this.button_StopContinue.Content = METV5.Lang.StringResource.btn_Pause;
                }
            }
        }
        /// <summary>
        /// Single protocol object that owns the serial port, the latest sample (pDataOld), the
        /// device parameters, the lock flag and the control mode. Every timer callback and handler
        /// here reads or writes it.
        /// </summary>
        Proctrol proctrol = new Proctrol();
        /// <summary>
        /// Thread-pool timers. Their callbacks run off the UI thread, so each one posts its work to
        /// the Dispatcher before touching controls.
        /// </summary>
        System.Threading.Timer timer1, timer2;
        /// <summary>
        /// Dispatcher timer, so its Tick runs on the UI thread and ThroControl can read sliders
        /// without marshalling.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer3;

        /// <summary>
        /// Created once in the constructor with the shared Proctrol and kept for the window's
        /// lifetime. It supplies the auto-throttle, warning limits and parameter page used by the
        /// timers.
        /// </summary>
        SettingWindow  setting = null;
        /// <summary>
        /// Loaded from mainCfg.xml. It provides the port to reconnect to and is saved on each
        /// OpenPort.
        /// </summary>
        APPSetting appsetting = null;
        int throttleOld = 0;
        /// <summary>
        /// Polls every 300 ms for a newly attached serial port.
        /// </summary>
        System.Threading.Timer timeFindCOM;
        /// <summary>
        /// Port names from the previous poll. It is null until the first SearchCOM call, which uses
        /// that state to look for the saved port instead of comparing lists.
        /// </summary>
        List<string> OldportNames;

        LogHelper log4 = new LogHelper();

        /// <summary>
        /// True once data has arrived after a connect or after a lost link. It differs from
        /// comConnected, which only records that the port was opened here.
        /// </summary>
        bool connectFlg = false;
        /// <summary>
        /// Consecutive refresh ticks without received data. Any data resets it, and so does each
        /// declaration of a lost link.
        /// </summary>
        int disConnectTimes = 0;
        /// <summary>
        /// Number of the last limit check that tripped in CheckWorning (1 to 7). It selects which
        /// protection message is built; 0 means none.
        /// </summary>
        int WorningIndex = 0;
        /// <summary>
        /// Latch that allows only one protection message box until the warnings become inactive
        /// again.
        /// </summary>
        bool messboxReturn = false;
        bool dataSaveFlag = false;
         /// <summary>
         /// Static. When true, a product ID from the device that differs from the licence is
         /// adopted into it instead of being reported as an error.
         /// </summary>
         static bool innerMode = true;
        /// <summary>
        /// Saved port name read at start-up. SearchCOM returns it on its first call if that port is
        /// currently present.
        /// </summary>
        string ComPort = "";

        

        /// <summary>
        /// Static, so the setting applies to every HomeView instance at once.
        /// </summary>
        public static bool InnerMode
        {
            get { return innerMode; }
            set { innerMode = value; }
        }
        public static bool Root
        {
            get { return root; }
            set { root = value; }
        }

        int datafreshCount = 0;

        /// <summary>
        /// True between OpenPort and ClosePort. SencendTask2 uses it to spot a port that closed
        /// without ClosePort and to bring the UI back to idle.
        /// </summary>
        bool comConnected = false;
        /// <summary>
        /// True while an auto test started from button_AutoTest_Click is running; only that handler
        /// changes it.
        /// </summary>
        bool autoTestFlag = false;
        /// <summary>
        /// Turning saving on calls CreateNewLog before enabling writes, so each start opens a new
        /// log, and relabels the button to End. Turning it off only disables writes and restores
        /// the Begin label. Disconnect, lock, auto-test end and auto-run completion all set it
        /// false.
        /// </summary>
        public bool DataSaveFlag
        {
            set
            {

                dataSaveFlag = value;
                if (dataSaveFlag)
                {
                    proctrol.CreateNewLog();
                    proctrol.LogWriteEnable = true;
                    btn_DataFlag.Content = METV5.Lang.StringResource.btn_EndSaveData;
                }
                else
                {
                    btn_DataFlag.Content = METV5.Lang.StringResource.btn_BeginSaveData;
                    proctrol.LogWriteEnable = false;
                }
            }
            get
            {
                return dataSaveFlag;
            }
        }


        /// <summary>
        /// Backing field for ThroLocked_Monitor; it starts in the locked state.
        /// </summary>
        bool throLocked_m = true;

        //speed
        int maxSpeed = 10000;
        /// <summary>
        /// Read from the INI as a percent in checkBox and divided by 100 before it goes to
        /// proctrol.speedD; a stored 4 becomes 0.04.
        /// </summary>
        float speedDamping = 4f;
        /// <summary>
        /// Same scaling as the damping value for proctrol.speedK; a stored 20 becomes 0.2.
        /// </summary>
        float speedRatio = 20f;
        /// <summary>
        /// INI store opened under the name Engine. It holds the speed and pull limits and gains,
        /// the test mode text and the show-info flag.
        /// </summary>
        INIHelper iniHelper = new INIHelper("Engine");

        /// <summary>
        /// Step for the +/- buttons of the speed or pull panel, kept as a whole number taken from
        /// numSpeed.
        /// </summary>
        double speedChangeV = 0;

        AppMonitor app = new AppMonitor();

        /// <summary>
        /// Lets ShowTestInfoSetPage open the test info dialog when a port opens. Only
        /// ShowAgreementFrm sets it, after the agreement is accepted.
        /// </summary>
        bool showTestInfo = false;
        /// <summary>
        /// Builds the window in a disconnected, locked state. Edition 2 shows the speed mode box,
        /// edition 3 shows the speed and pull boxes, and other editions show neither. The
        /// thread-pool timers start at once, but their callbacks only post to the Dispatcher, and
        /// the constructor holds the UI thread, so none of that work runs before the constructor
        /// returns.
        /// </summary>
        public HomeView()
        {
            InitializeComponent();
            this.ckbSpeed.Visibility = System.Windows.Visibility.Collapsed;
            this.ckbPull.Visibility = System.Windows.Visibility.Collapsed;
            if (proctrol.EditionVnum == 2)
            {
                this.ckbSpeed.Visibility = System.Windows.Visibility.Visible;
            }else if(proctrol.EditionVnum == 3)
            {
                this.ckbSpeed.Visibility = System.Windows.Visibility.Visible;
                this.ckbPull.Visibility = System.Windows.Visibility.Visible;
            }

            // Closing this window ends the whole application through HomeView_Closed.
            this.Closed += new EventHandler(HomeView_Closed);
            METV5.ToolFunction.CheckSettingFile();

            // The settings window shares this Proctrol, so its parameter page and auto-throttle
            // act on this window's connection.
            setting = new SettingWindow(proctrol);
            bool isCansel = true;
            if (isCansel == false)
            {
                this.Close();
                return;
            }

            // Charts get a point every 1000 ms and readouts refresh every 300 ms. A due time of 0
            // makes both fire straight away.
            this.timer1 = new System.Threading.Timer(SencendTask, null, 0, 1000);
            this.timer2 = new System.Threading.Timer(SencendTask2, null, 0, 300);

            // Port watch at 300 ms. Its first run finds no snapshot, so it looks for the saved
            // port.
            this.timeFindCOM = new System.Threading.Timer( FindComTimer,null, 0, 300);

            // Drives ThroControl. TimeSpan(long) counts 100 ns ticks, so this interval is 1000
            // ticks (0.1 ms) and Tick fires as often as the dispatcher gets to it.
            timer3 = new System.Windows.Threading.DispatcherTimer();
            timer3.Interval = new System.TimeSpan(1000);
            timer3.Tick += Timer3_Tick;
            this.timer3.Start();
            // This port list fills the combo box below.
            List<string> portNames = this.proctrol.GetPortNames();
            try
            {
                appsetting = new APPSetting("mainCfg.xml");
                appsetting.Load();
            }
            catch
            {
                ToolFunction.ShowMessage("Get configration Failed！");
            }
            // The saved port becomes the candidate that SearchCOM returns on its first poll.
            this.ComPort = appsetting.PortName;
            try
            {
                this.comb_PortName.ItemsSource = portNames;
            }
            catch
            {
            }

            // Set through the property so the save button starts with its Begin label and log
            // writing is off.
            DataSaveFlag = false;

            // An INI value replaces the 10000 default when one is stored.
            maxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", maxSpeed);

            // Brings the controls into the disconnected look: port-bound buttons are disabled and
            // the charts are paused.
            this.ClosePort();
            
            // Throttle controls stay off until the device reports unlocked, which
            // ThroLocked_Monitor then applies.
            this.throSliderPanel.IsEnabled = false;
            this.slider_Throttle.IsEnabled = false;
            this.advanceThrottle.ActionEnable = false;
            this.button_AutoTest.IsEnabled = false;

            // The speed/pull panel stays hidden until checkBox selects a nonzero mode.
            this.speedGrid.IsEnabled = false;
            this.speedGrid.Visibility = System.Windows.Visibility.Collapsed;
            // The advanced throttle panel reports its exit and its lock button through these two
            // events.
            this.advanceThrottle.AdvanceExitEventHandler += AdvanceThrottle_AdvanceExitEventHandler;
            this.advanceThrottle.ThrottleLockEventHandler += AdvanceThrottle_ThrottleLockEventHandler;
        }

        /// <summary>
        /// Reads licence.LIC from the working directory and passes its whole text to
        /// licence.checkCode. A failed check, a missing file or any exception while reading shows a
        /// message box. A passing check writes a note into the status label.
        /// </summary>
        private bool CheakLicences()
        {
            bool ret = false;

            try
            {
                if (File.Exists(System.Environment.CurrentDirectory + "//licence.LIC"))
                {
                    StreamReader o_SR = new StreamReader(System.Environment.CurrentDirectory + "//licence.LIC");
                    string str = o_SR.ReadToEnd();
                    if (!licence.checkCode(str))
                    {
                        ToolFunction.ShowMessage("License error ！");
                    }
                    else
                    {
                        label_message.Content = "License Action";
                    }
                }
                else
                {
                    ToolFunction.ShowMessage("Licence lose，Add licence in File menu please");
                }
            }
            catch (Exception)
            {
                ToolFunction.ShowMessage("License Access error！");
            }
            return ret;
        }
        // 锁定按钮事件
        private void AdvanceThrottle_ThrottleLockEventHandler(object sender, RoutedEventArgs e)
        {
            // Changes proctrol.ThrottleLock here at once, unlike the main lock button, which waits
            // for the device's status reply. Unlocking enables the advanced panel. Locking sends
            // the lock command twice, 100 ms apart, which blocks the UI for that pause, then zeros
            // the main slider; slider_Throttle_ValueChanged carries that zero into the advanced
            // value too.
            if (this.proctrol.ThrottleLock)
            {
                this.proctrol.ThrottleLock = false;
                this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleUnlock);
                this.advanceThrottle.ActionEnable = true;
            }
            else
            {
                this.proctrol.ThrottleLock = true;
                proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                System.Threading.Thread.Sleep(100);
                proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                this.slider_Throttle.Value = 0;

                this.advanceThrottle.ActionEnable = false;
            }
        }
        /// <summary>
        /// Leaves the advanced panel. It restores the row heights, shows the normal controls again
        /// and copies the advanced value into the main slider, so ThroControl carries on from the
        /// same throttle on the next tick.
        /// </summary>
        private void AdvanceThrottle_AdvanceExitEventHandler(object sender, RoutedEventArgs e)
        {
            this.gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
            this.gridRow_Data.Height = new GridLength(45, GridUnitType.Star);
            this.gridRow_message.Height = new GridLength(15, GridUnitType.Star);
            this.advanceThrottle.Visibility = System.Windows.Visibility.Collapsed;
            this.group_Control.Visibility = System.Windows.Visibility.Visible;
            this.slider_Throttle.Value = advanceThrottle.ThrottleValue;
        }

        /// <summary>
        /// Makes the window visible once the splash reports that it has finished.
        /// </summary>
        private void Splach_SplachProcessDoneEventHandler(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Calls ThroControl on each tick unless the device is in read mode. In read mode no
        /// control command is sent and the advanced and lock buttons are disabled.
        /// </summary>
        private void Timer3_Tick(object sender, EventArgs e)
        {
            if (this.proctrol.DeviceReadMode == false)
            {
                ThroControl();
            }
            else
            {
                this.button_AdvanceThrottle.IsEnabled = false;
                this.button_ThrottleLockUnlock.IsEnabled = false;
            }
        }

        /// <summary>
        /// Sends one control command per call, and nothing while locked. With the advanced panel
        /// visible it sends the advanced throttle. Otherwise the auto-throttle may drive the
        /// slider, and proctrol.SpeedControlFlg chooses between a throttle command (0) and, on
        /// edition 2 only, a speed command.
        /// </summary>
        void ThroControl()
        {
            int thrTemp = 0;
            if (false == this.proctrol.ThrottleLock)
            {
                // Main-panel path, used whenever the advanced panel is not visible.
                if (advanceThrottle.Visibility != System.Windows.Visibility.Visible)
                {
                    // While the auto-throttle is enabled it owns both sliders, so manual slider
                    // moves are overwritten on the next tick.
                    if (setting.AutoThrottle.EnableState)
                    {
                        this.slider_Throttle.Value = setting.AutoThrottle.CurrentThrottle;
                        slider_Speed.Value = setting.AutoThrottle.CurrentThrottle / 100 * maxSpeed;
                    }
                    // When an auto run finishes, this zeros both sliders, locks locally and on the
                    // device (sent twice with a 10 ms pause), clears the completion flag so the
                    // block runs only once, stops saving and re-enables the save button.
                    if (setting.AutoThrottle.ProcessCompleted == true)
                    {
                        this.slider_Throttle.Value = 0;
                        this.slider_Speed.Value = 0;
                        proctrol.ThrottleLock = true;
                        proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                        Thread.Sleep(10);
                        proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                        setting.AutoThrottle.ProcessCompleted = false;
                        DataSaveFlag = false;
                        this.btn_DataFlag.IsEnabled = true;
                    }
                    if (proctrol.SpeedControlFlg == 0)
                    {
                        // Maps the percent linearly onto PwmL..PwmH. Example: slider 50, PwmL
                        // 1000, PwmH 2000 gives 50*1000/100+1000 = 1500. The command also carries
                        // the percent times 100 as a ushort, here 5000.
                        thrTemp = (ushort)(this.slider_Throttle.Value * (proctrol.parameterData.PwmH - proctrol.parameterData.PwmL) / 100 + proctrol.parameterData.PwmL);
                        this.proctrol.SendCmd(
                            METProctrol.Engine.MET2.Proctrol.CMD.SetThrottle,
                            (ushort)(this.slider_Throttle.Value * 100),
                            thrTemp);
                        string mes = "下发油门控制，油门量：" + this.slider_Throttle.Value.ToString() + "%，PWM值：" + thrTemp.ToString();
                        log4.WriteLogInfo(mes);
                    }
                    else
                    {
                        // Speed commands go out only on edition 2. For any other edition in a
                        // nonzero mode, this branch sends nothing.
                        if (this.proctrol.EditionVnum == 2)
                        {
                            int spd = (int)slider_Speed.Value;
                            // A zero speed target sends a throttle command with 0 percent at PwmL
                            // rather than a speed command of 0.
                            if (spd == 0)
                            {
                                thrTemp = proctrol.parameterData.PwmL;
                                this.proctrol.SendCmd(
                                METProctrol.Engine.MET2.Proctrol.CMD.SetThrottle,
                                0,
                                thrTemp);
                                string mes = "转速为零，下发油门控制：油门0，PWM值：" + thrTemp.ToString();
                                log4.WriteLogInfo(mes);
                            }else
                            {
                                // A nonzero target is sent as a speed command with the slider
                                // value truncated to int.
                                this.proctrol.SendCmd(
                                METProctrol.Engine.MET2.Proctrol.CMD.SetSpeed,
                                spd);
                                string mes = "下发转速控制，转速量：" + spd.ToString() + "rps";
                                log4.WriteLogInfo(mes);
                            }
                            
                        }
                    }
                }
                else
                {
                    // Advanced path with the same PWM mapping as the main slider; panel value 25
                    // with PWM 1000..2000 gives 1250, and 2500 as the percent field.
                    thrTemp = (ushort)(this.advanceThrottle.ThrottleValue * (proctrol.parameterData.PwmH - proctrol.parameterData.PwmL) / 100 + proctrol.parameterData.PwmL);
                    proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.SetThrottle, (ushort)(this.advanceThrottle.ThrottleValue * 100), thrTemp);
                    string mes = "高级油门控制，油门量：" + this.advanceThrottle.ThrottleValue.ToString() + "%，PWM值：" + thrTemp.ToString();
                    log4.WriteLogInfo(mes);
                }
            }
        }
        /// <summary>
        /// Shutting down the application also ends the thread-pool timers, which would otherwise
        /// keep posting to a closed window.
        /// </summary>
        private void HomeView_Closed(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Once per second on the UI thread, while charts are running, adds the current sample to
        /// every chart that exists, all at the same x = index1. Each chart key here must match the
        /// Name given in checkChartChecked, or that chart never receives points.
        /// </summary>
        private void SencendTask(object state)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // While paused, no points are added and index1 does not move, so resuming
                // continues at the same x.
                if (false == this.RtChartsStopFlg)
                {
                    if (this.IsChartExist("Vol"))
                    {
                        this.GetChart("Vol").AddPoint(index1, this.proctrol.pDataOld.Vol);
                    }
                    if (this.IsChartExist("Current"))
                    {
                        this.GetChart("Current").AddPoint(index1, this.proctrol.pDataOld.Current);
                    }
                    if (this.IsChartExist("Pull"))
                    {
                        this.GetChart("Pull").AddPoint(index1, this.proctrol.pDataOld.Pull);
                    }
                    if (this.IsChartExist("Torque"))
                    {
                        this.GetChart("Torque").AddPoint(index1, this.proctrol.pDataOld.Torque);
                    }
                    if (this.IsChartExist("Power"))
                    {
                        this.GetChart("Power").AddPoint(index1, this.proctrol.pDataOld.SysPower);
                    }
                    if (this.IsChartExist("Temp"))
                    {
                        this.GetChart("Temp").AddPoint(index1, this.proctrol.pDataOld.Temp);
                    }
                    if (this.IsChartExist("RSpeed"))
                    {
                        this.GetChart("RSpeed").AddPoint(index1, this.proctrol.pDataOld.RSpeed);
                    }
                    if (this.IsChartExist("AS"))
                    {
                        this.GetChart("AS").AddPoint(index1, this.proctrol.pDataOld.AirSpeed);
                    }
                    if (this.IsChartExist("MotorRate"))
                    {
                        this.GetChart("MotorRate").AddPoint(index1, this.proctrol.pDataOld.MotorRate);
                    }
                    if (this.IsChartExist("propellerFEffect"))
                    {
                        this.GetChart("propellerFEffect").AddPoint(index1,this.proctrol.pDataOld.PropellerEffect);
                    }
                    if (this.IsChartExist("OutPutPower"))
                    {
                        this.GetChart("OutPutPower").AddPoint(index1, this.proctrol.pDataOld.MotorPower);
                    }
                    if (this.IsChartExist("SysPowerEffect"))
                    {
                        this.GetChart("SysPowerEffect").AddPoint(index1, this.proctrol.pDataOld.SysPowerEffect);
                    }
                    if (this.IsChartExist("sysRateDymanic"))
                    {
                        this.GetChart("sysRateDymanic").AddPoint(index1, this.proctrol.pDataOld.SysRateDymanic);
                    }
                    if (this.IsChartExist("outPutF"))
                    {
                        this.GetChart("outPutF").AddPoint(index1, this.proctrol.pDataOld.PropellerPowerDymanic);
                    }
                    if (this.IsChartExist("propellerEfficiency"))
                    {
                        this.GetChart("propellerEfficiency").AddPoint(index1, this.proctrol.pDataOld.PropellerRateDymanic);
                    }
                    if (this.IsChartExist("LightEleSpeed"))
                    {
                        this.GetChart("LightEleSpeed").AddPoint(index1, this.proctrol.pDataOld.LightEleSpeed);
                    }
                    // After 119 the index becomes 120 and 120 % 120 = 0, so points cycle through x
                    // = 0..119.
                    index1++;
                    index1 %= 120;
                }
            }));
        }

        /// <summary>
        /// Every 300 ms on the UI thread: if SearchCOM names a port, log it and try to open it
        /// through InitPortAndOpen.
        /// </summary>
        void FindComTimer(object state)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string newPort = this.SearchCOM();
                if (newPort != "")
                {
                    log4.WriteErrorInfo("搜索新串口" + newPort);
                    InitPortAndOpen(newPort);
                }
            }));

        }
        /// <summary>
        /// Returns a port worth opening, or an empty string for none. On the first call it returns
        /// ComPort if the saved port is present. On later calls it looks for new names only when
        /// the port count has grown since the previous snapshot, and with several new ports the
        /// last in list order wins. Example: old [COM1], new [COM1, COM4] returns COM4. The
        /// snapshot is replaced on every later call, so a port counts as new for one poll only.
        /// </summary>
        string SearchCOM()
        {
            string ret = "";
            List<string> portNames = this.proctrol.GetPortNames();

            bool isfind = false;
            if (this.OldportNames != null)
            {
                if (portNames.Count > OldportNames.Count)
                {
                    for (int i = 0; i < portNames.Count; i++)
                    {
                        isfind = false;
                        string provalue = portNames[i];
                        for (int j = 0; j < OldportNames.Count; j++)
                        {

                            if (this.OldportNames[j] == provalue)
                            {
                                isfind = true;
                                break;
                            }
                        }
                        if (!isfind)
                        {
                            ret = provalue;
                        }
                    }
                    this.OldportNames = portNames;
                }
                else
                {
                    // An equal or shorter list only refreshes the snapshot, so removing a port
                    // never triggers a connect.
                    this.OldportNames = portNames;
                }

            }
            else
            {
                // First poll: take the snapshot and check whether the saved port is among the
                // names.
                this.OldportNames = this.proctrol.GetPortNames();
                for (int i = 0; i < OldportNames.Count; i++)
                {
                    if (this.OldportNames[i] == this.ComPort)
                    {
                        ret = this.ComPort;
                    }
                }
            }

            return ret;

        }
        /// <summary>
        /// Every 300 ms on the UI thread, while the port is open, it copies pDataOld into the
        /// readouts, checks for missing data, applies the device status code, appends error text,
        /// applies fresh parameters and runs the limit checks. If the port is closed while
        /// comConnected is still true, it runs ClosePort instead.
        /// </summary>
        void SencendTask2(object state)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (true == proctrol.comPort.IsOpen)
                {
                    this.label_AirSpeed.Content = this.proctrol.pDataOld.AirSpeed.ToString("f2");
                    this.label_AllEfficiency.Content = this.proctrol.pDataOld.SysRateDymanic.ToString("f2");
                    this.label_Current.Content = this.proctrol.pDataOld.Current.ToString("f2");
                    this.label_MotoEfficiency.Content = this.proctrol.pDataOld.MotorRate.ToString("f1");
                    this.label_OutPutF.Content = this.proctrol.pDataOld.PropellerPowerDymanic.ToString("f2");
                    this.label_OutPutPower.Content = this.proctrol.pDataOld.MotorPower.ToString();
                    this.label_Power.Content = this.proctrol.pDataOld.SysPower.ToString();
                    this.label_PowerLossMaH.Content = this.proctrol.pDataOld.PowerLossMaH.ToString("f2");
                    this.label_PowerLossWH.Content = this.proctrol.pDataOld.PowerLossWH.ToString("f2");
                    this.label_PropellerEfficiency.Content = this.proctrol.pDataOld.PropellerRateDymanic.ToString("f1");
                    this.label_PropellerFEffect.Content = this.proctrol.pDataOld.PropellerEffect.ToString("f1");
                    this.label_Pull.Content = this.proctrol.pDataOld.Pull.ToString();
                    double pwmIn = this.proctrol.pDataOld.PwmIn;
                    // While locked, the slider follows the PwmIn value reported by the device,
                    // with negative values shown as 0. While unlocked the slider belongs to the
                    // user and is not touched.
                    if (this.proctrol.ThrottleLock == true)
                    {
                        if (pwmIn > 0)
                            this.slider_Throttle.Value = pwmIn;
                        else
                            this.slider_Throttle.Value = 0;
                    }
                    this.label_RSpeed.Content = this.proctrol.pDataOld.RSpeed.ToString();
                    this.label_SysPowerEffect.Content = this.proctrol.pDataOld.SysPowerEffect.ToString("f1");
                    this.label_Temp.Content = this.proctrol.pDataOld.Temp.ToString();
                    this.label_Time.Content = (this.proctrol.pDataOld.Time1/10).ToString();

                    // The pull sensor type chooses the torque precision: below 65 it shows three
                    // decimals, otherwise two; a torque of 1.5 reads 1.500 or 1.50.
                    if (proctrol.parameterData.PullSensorType < 65)
                    {
                        this.label_Torque.Content = this.proctrol.pDataOld.Torque.ToString("f3");
                    }
                    else
                    {
                        this.label_Torque.Content = this.proctrol.pDataOld.Torque.ToString("f2");
                    }
                    
                    this.label_Vol.Content = this.proctrol.pDataOld.Vol.ToString("f2");

                    this.label_AirPressure.Content = this.proctrol.pDataOld.AirPressure;
                    this.label_EvnTemp.Content = this.proctrol.pDataOld.EnvironmentTemp.ToString();
                    this.label_AirQuality.Content = this.proctrol.pDataOld.AirQulity.ToString();
                    this.label_Humidity.Content = this.proctrol.pDataOld.Humidity.ToString();
                    this.label_RpmPhotoelectricity.Content = this.proctrol.pDataOld.LightEleSpeed.ToString();
                    this.lab_thro.Content = this.proctrol.pDataOld.PwmOut.ToString();
                    // These extra readouts and the optical RPM chart box are made visible on every
                    // refresh while the port is open.
                    label_AirPressure.Visibility = System.Windows.Visibility.Visible;
                    label_AirQuality.Visibility = System.Windows.Visibility.Visible;
                    label_Humidity.Visibility = System.Windows.Visibility.Visible;
                    label_RpmPhotoelectricity.Visibility = System.Windows.Visibility.Visible;
                    check_RpmPhotoelectricity.Visibility = System.Windows.Visibility.Visible;

                    // Status is applied on every tick except the one where CommunicationStatus
                    // declares the link lost and returns false.
                    if (this.CommunicationStatus())
                    {


                        // Code 3 does nothing. 0 shows a collecting message, 2 shows parameters
                        // updated, 4 locks through ThroLocked_Monitor and stops any auto run, 1
                        // unlocks, and 5 and 6 show command denied. The code comes from the last
                        // sample, so it is applied again every 300 ms until the device reports
                        // another.
                        switch (this.proctrol.pDataOld.StatuMessage)
                        {
                            case 3:
                                break;
                            case 0:
                                // The disconnect message, in either language, is not overwritten
                                // by the collecting text.
                                if (label_message.Content.ToString() != "设备已断开" && label_message.Content.ToString()!="Device disconnected")
                                {
                                    string showMes = "数据采集中";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        showMes = "Data collecting";
                                    }
                                    this.label_message.Content = showMes;
                                }
                                break;
                            case 2:

                                string showMes1 = "参数已更新";
                                if (!GlobalClass.IsChinese)
                                {
                                    showMes1 = "Parameters updated";
                                }
                                this.label_message.Content = showMes1;
                                break;
                            case 4:
                                // Lock reported: the monitor setter reconfigures the controls, the
                                // local flag stops ThroControl from sending, and any auto run is
                                // ended with false passed to its end method.
                                ThroLocked_Monitor = true;
                                this.proctrol.ThrottleLock = true;
                                if (setting != null)
                                {
                                    setting.AutoThrottle.EnableState = false;
                                    setting.AutoThrottle.AutoThrottleEnd(false);

                                    this.button_AdvanceThrottle.IsEnabled = true;
                                }
                                break;
                            case 1:
                                // Unlock reported. The throttle controls open here, on the
                                // device's confirmation, not in the lock button handler.
                                ThroLocked_Monitor = false;
                                this.proctrol.ThrottleLock = false;
                                break;
                            case 6:
                                string showMes2 = "命令被拒绝";
                                if (!GlobalClass.IsChinese)
                                {
                                    showMes2 = "Command is denied";
                                }
                                this.label_message.Content = showMes2;
                                break;
                            case 5:
                                string showMes3 = "命令被拒绝";
                                if (!GlobalClass.IsChinese)
                                {
                                    showMes3 = "Command is denied";
                                }
                                this.label_message.Content = showMes3;
                                break;
                        }
                    }
                    // The pause button is usable only while data is arriving.
                    if (connectFlg)
                        this.button_StopContinue.IsEnabled = true;
                    else
                        this.button_StopContinue.IsEnabled = false;
                    // A non-null error string from proctrol is appended to the message text, so
                    // messages build up rather than replace each other.
                    string strError = this.proctrol.GetErrStatu();
                    if (null != strError)
                    {
                        text_Message.Text += strError;
                    }
                    //参数更新
                    if (proctrol.UpDataParaFlg)
                    {
                        // The flag is cleared first, so this block runs once per parameter update.
                        // It shows the versions with a G or S tag depending on DynamicTest, plus
                        // the current sensor range, pull sensor type and ID. It then refreshes the
                        // settings page and gives PwmH and PwmL to the advanced panel.
                        proctrol.UpDataParaFlg = false;
                        if (proctrol.parameterData.DynamicTest == 0)
                        {
                            label_SoftVersion.Content = "METS-G-V" + proctrol.parameterData.SoftVerson.ToString();
                            label_HardVersion.Content = "METH-G-V" + proctrol.parameterData.HardWareVerson.ToString();
                        }
                        else
                        {
                            label_SoftVersion.Content = "METS-S-V" + proctrol.parameterData.SoftVerson.ToString();
                            label_HardVersion.Content = "METH-S-V" + proctrol.parameterData.HardWareVerson.ToString();
                        }
                        // Sensor types not listed here leave the label as it was.
                        switch ((Proctrol.CurrentSensorType)proctrol.parameterData.CurrentSensorType)
                        {
                            case Proctrol.CurrentSensorType.Sensor100U:
                                label_CurrentType.Content = "100";
                                break;
                            case Proctrol.CurrentSensorType.Sensor150U:
                                label_CurrentType.Content = "150";
                                break;
                            case Proctrol.CurrentSensorType.Sensor200U:
                                label_CurrentType.Content = "200";
                                break;
                            case Proctrol.CurrentSensorType.Sensor300A:
                                label_CurrentType.Content = "300";
                                break;
                            case Proctrol.CurrentSensorType.Sensor400A:
                                label_CurrentType.Content = "400";
                                break;
                            case Proctrol.CurrentSensorType.Sensor500A:
                                label_CurrentType.Content = "500";
                                break;
                            case Proctrol.CurrentSensorType.Sensor50U:
                                label_CurrentType.Content = "50";
                                break;
                        }
                        label_PullType.Content = proctrol.parameterData.PullSensorType;
                        label_ID.Content = proctrol.parameterData.ProductID;
                        setting.UpdataParameter();
                        advanceThrottle.PwmH = proctrol.parameterData.PwmH;
                        advanceThrottle.PwmL = proctrol.parameterData.PwmL;
                        string showMes = "参数已更新";
                        if (!GlobalClass.IsChinese)
                        {
                            showMes = "Parameters updated";
                        }
                        this.label_message.Content = showMes;
                        // If the product ID differs from the licence, inner mode adopts the new
                        // ID. Otherwise an error box appears, and it appears again on each later
                        // parameter update while the two still differ.
                        if (licence.Id != proctrol.parameterData.ProductID.ToString())
                        {
                            if (InnerMode)
                            {
                                licence.Id = proctrol.parameterData.ProductID.ToString();
                            }
                            else
                            {
                                ToolFunction.ShowMessage("Licence error！");
                            }
                        }
                    }


                    // The auto-throttle has stopped while an auto test is still marked active:
                    // restore the button caption and let the advanced panel be opened again.
                    if (!setting.AutoThrottle.EnableState && autoTestFlag)
                    {
                        this.button_AutoTest.Content = METV5.Lang.StringResource.btn_AutoTest;

                        this.button_AdvanceThrottle.IsEnabled = true;
                    }

                    // Limits are checked after status handling, so a lock reported on this tick
                    // already puts CheckWorning into its reset branch.
                    CheckWorning();
                }
                else
                {
                    // The port closed without ClosePort being called here (comConnected is still
                    // true), so bring the UI into the closed state.
                    if (comConnected == true)
                    {
                        ClosePort();

                    }
                }
            }));

        }

        /// <summary>
        /// Consumes the DataRecvFlg that proctrol raises when data arrives. The first data after a
        /// lost or new link enables the operating buttons and restarts the charts; any data resets
        /// the miss count. On the 11th consecutive miss, about 3.3 s at 300 ms per tick, the link
        /// is declared lost and false is returned. Every other call returns true.
        /// </summary>
        bool CommunicationStatus()
        {
            bool ret = true;
            if (proctrol.DataRecvFlg)
            {
                // Cleared here so that the next tick only sees data received since this one.
                proctrol.DataRecvFlg = false;
                if (connectFlg == false)
                {
                    string showMes = "设备已连接";
                    if (!GlobalClass.IsChinese)
                    {
                        showMes = "Device is Connected";
                    }
                    this.label_message.Content = showMes;
                    connectFlg = true;
                    this.button_ThrottleLockUnlock.IsEnabled = true;

                    this.btn_DataFlag.IsEnabled = true;
                    this.button_ClearPull.IsEnabled = true;
                    this.button_ClearAirSpeed.IsEnabled = true;
                    this.button_ClearPowerLoss.IsEnabled = true;
                    this.btn_CleareleCurr.IsEnabled = true;
                    this.button_AdvanceThrottle.IsEnabled = true;
                    this.RtChartsStopFlg = false;

                }
                disConnectTimes = 0;
            }
            else
            {
                disConnectTimes++;
                // The counter restarts inside this branch, so while data stays absent the lost
                // state is declared again every 11 ticks.
                if (disConnectTimes > 10)
                {
                    disConnectTimes = 0;
                    string showMes = "设备已断开";
                    if (!GlobalClass.IsChinese)
                    {
                        showMes = "Device disconnected";
                    }
                    this.label_message.Content = showMes;
                    button_connect.IsEnabled = true;
                    this.button_ThrottleLockUnlock.IsEnabled = false;
                    this.DataSaveFlag = false;
                    this.slider_Throttle.Value = 0;
                    this.slider_Throttle.IsEnabled = false;
                    this.throSliderPanel.IsEnabled = false;
                    this.speedGrid.IsEnabled = false;
                    this.advanceThrottle.ActionEnable = false;
                    this.button_AdvanceThrottle.IsEnabled = false;
                    this.btn_DataFlag.IsEnabled = false;
                    this.button_ClearPull.IsEnabled = false;
                    this.button_ClearAirSpeed.IsEnabled = false;
                    this.button_ClearPowerLoss.IsEnabled = false;
                    this.btn_CleareleCurr.IsEnabled = false;
                    this.RtChartsStopFlg = true;
                    this.button_AutoTest.IsEnabled = false;

                    setting.SetParaEnable = true;
                    proctrol.ThrottleLock = true;
                    if (null != setting)
                    {
                        setting.AutoThrottle.EnableState = false;
                    }
                    connectFlg = false;
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Creates an RTChart whose Name is the key used by GetChart, IsChartExist and SencendTask.
        /// It is added at the bottom of the chart stack, 200 high, with one series named after the
        /// y title.
        /// </summary>
        private void AddChart(string name, string xtitle, string ytitle, string chartTitle)
        {
            METV5.ChartView.RTChart chart = new METV5.ChartView.RTChart();
            chart.Name = name;
            this.stackPanel_Chart.Children.Add(chart);
            chart.Height = 200;
            chart.SetTitle(xtitle, ytitle);
            chart.Margin = new Thickness(3, 1, 3, 1);
            chart.Title = chartTitle;

            chart.AddSerise(ytitle);

        }

        /// <summary>
        /// A name with no chart is ignored.
        /// </summary>
        private void RemoveChart(string name)
        {
            METV5.ChartView.RTChart chart = GetChart(name);
            if (null != chart)
                this.stackPanel_Chart.Children.Remove(chart);
        }
        /// <summary>
        /// Linear search by Name that returns null when nothing matches. The foreach casts every
        /// child to RTChart, so the chart stack must hold only RTChart elements.
        /// </summary>
        private METV5.ChartView.RTChart GetChart(string name)
        {
            foreach (METV5.ChartView.RTChart chart in this.stackPanel_Chart.Children)
            {
                if (chart.Name == name)
                    return chart;
            }
            return null;
        }
        /// <summary>
        /// Same search as GetChart, but it returns only whether a match exists.
        /// </summary>
        private bool IsChartExist(string name)
        {
            foreach (METV5.ChartView.RTChart chart in this.stackPanel_Chart.Children)
            {
                if (chart.Name == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shared Checked handler for the chart boxes. It maps the box name to a chart key and
        /// builds the chart with a localized title and a unit in the y title, e.g. the voltage text
        /// followed by ": V". Two keys differ from their box names: check_MotoEfficiency uses
        /// MotorRate and check_allEfficiency uses sysRateDymanic. The existence check stops a
        /// repeated event from adding a duplicate.
        /// </summary>
        private void checkChartChecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            switch (checkBox.Name)
            {
                case "check_Vol":
                    if (!IsChartExist("Vol"))
                    {
                        string ytitle = StringResource.chart_Vol+": V";
                        string title = StringResource.chart_Vol + " " + StringResource.chartMoniter;
                        AddChart("Vol", "t", ytitle, title);
                    }
                    break;
                case "check_Current":
                    if (!IsChartExist("Current"))
                    {
                        string ytitle = StringResource.chart_Curr + ": A";
                        string title = StringResource.chart_Curr + " " + StringResource.chartMoniter;
                        AddChart("Current", "t", ytitle, title);
                    }
                    break;
                case "check_Pull":
                    if (!IsChartExist("Pull"))
                    {
                        string ytitle = StringResource.chart_Pull + ": gf";
                        string title = StringResource.chart_Pull + " " + StringResource.chartMoniter;
                        AddChart("Pull", "t", ytitle, title);
                    }
                    break;
                case "check_Torque":
                    if (!IsChartExist("Torque"))
                    {
                        string ytitle = StringResource.chart_Torque + ": N*m";
                        string title = StringResource.chart_Torque + " " + StringResource.chartMoniter;
                        AddChart("Torque", "t", ytitle, title);
                    }
                    break;
                case "check_Power":
                    if (!IsChartExist("Power"))
                    {
                        string ytitle = StringResource.chart_Power + ": W";
                        string title = StringResource.chart_Power + " " + StringResource.chartMoniter;
                        AddChart("Power", "t", ytitle, title);
                    }
                    break;
                case "check_Temp":
                    if (!IsChartExist("Temp"))
                    {
                        string ytitle = StringResource.chart_Temp + ": ℃";
                        string title = StringResource.chart_Temp + " " + StringResource.chartMoniter;
                        AddChart("Temp", "t", ytitle, title);
                    }
                    break;
                case "check_RSpeed":
                    if (!IsChartExist("RSpeed"))
                    {
                        string ytitle = StringResource.m_ele_RPM + ": RPM";
                        string title = StringResource.m_ele_RPM + " " + StringResource.chartMoniter;
                        AddChart("RSpeed", "t", ytitle, title);
                    }
                    break;
                case "check_AS":
                    if (!IsChartExist("AS"))
                    {
                        string ytitle = StringResource.Airspeed +": m/s";
                        string title = StringResource.Airspeed + " " + StringResource.chartMoniter;
                        AddChart("AS", "t", ytitle, title);
                    }
                    break;
                case "check_MotoEfficiency":
                    if (!IsChartExist("MotorRate"))
                    {
                        string ytitle = StringResource.chart_motoRate + ": %";
                        string title = StringResource.chart_motoRate + " " + StringResource.chartMoniter;
                        AddChart("MotorRate", "t", ytitle, title);
                    }
                    break;
                case "check_propellerFEffect":
                    if (!IsChartExist("propellerFEffect"))
                    {
                        string ytitle = StringResource.chart_proEffect + ": gf/W";
                        string title = StringResource.chart_proEffect + " " + StringResource.chartMoniter;
                        AddChart("propellerFEffect", "t", ytitle, title);
                    }
                    break;
                case "check_OutPutPower":
                    if (!IsChartExist("OutPutPower"))
                    {
                        string ytitle = StringResource.chart_motoPower + ": W";
                        string title = StringResource.chart_motoPower + " " + StringResource.chartMoniter;
                        AddChart("OutPutPower", "t", ytitle, title);
                    }
                    break;
                case "check_SysPowerEffect":
                    if (!IsChartExist("SysPowerEffect"))
                    {
                        string ytitle = StringResource.chart_sysEffect + ": gf/W";
                        string title = StringResource.chart_sysEffect + " " + StringResource.chartMoniter;
                        AddChart("SysPowerEffect", "t", ytitle, title);
                    }
                    break;
                case "check_allEfficiency":
                    if (!IsChartExist("sysRateDymanic"))
                    {
                        string ytitle = StringResource.chart_outRate+": %";
                        string title = StringResource.chart_outRate + " " + StringResource.chartMoniter;
                        AddChart("sysRateDymanic", "t", ytitle, title);
                    }
                    break;
                case "check_outPutF":
                    if (!IsChartExist("outPutF"))
                    {
                        string ytitle = StringResource.chart_outPower + ": W";
                        string title = StringResource.chart_outPower + " " + StringResource.chartMoniter;
                        AddChart("outPutF", "t", ytitle, title);
                    }
                    break;
                case "check_propellerEfficiency":
                    if (!IsChartExist("propellerEfficiency"))
                    {
                        string ytitle = StringResource.chart_proRate + ": %";
                        string title =StringResource.chart_proRate + " " + StringResource.chartMoniter;
                        AddChart("propellerEfficiency", "t", ytitle, title);
                    }
                    break;
                case "check_RpmPhotoelectricity":
                    if (!IsChartExist("LightEleSpeed"))
                    {
                        string ytitle = StringResource.chart_optRPM + ": RPM";
                        string title = StringResource.chart_optRPM + " " + StringResource.chartMoniter;
                        AddChart("LightEleSpeed", "t", ytitle, title);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes the chart for the box that was cleared, using the same name-to-key mapping as
        /// checkChartChecked; boxes with no chart do nothing.
        /// </summary>
        private void checkChartUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            switch (checkBox.Name)
            {
                case "check_Vol":
                    if (IsChartExist("Vol"))
                    {
                        RemoveChart("Vol");
                    }
                    break;
                case "check_Current":
                    if (IsChartExist("Current"))
                    {
                        RemoveChart("Current");
                    }
                    break;
                case "check_Pull":
                    if (IsChartExist("Pull"))
                    {
                        RemoveChart("Pull");
                    }
                    break;
                case "check_Torque":
                    if (IsChartExist("Torque"))
                    {
                        RemoveChart("Torque");
                    }
                    break;
                case "check_Power":
                    if (IsChartExist("Power"))
                    {
                        RemoveChart("Power");
                    }
                    break;
                case "check_Temp":
                    if (IsChartExist("Temp"))
                    {
                        RemoveChart("Temp");
                    }
                    break;
                case "check_RSpeed":
                    if (IsChartExist("RSpeed"))
                    {
                        RemoveChart("RSpeed");
                    }
                    break;
                case "check_AS":
                    if (IsChartExist("AS"))
                    {
                        RemoveChart("AS");
                    }
                    break;
                case "check_MotoEfficiency":
                    if (IsChartExist("MotorRate"))
                    {
                        RemoveChart("MotorRate");
                    }
                    break;
                case "check_propellerFEffect":
                    if (IsChartExist("propellerFEffect"))
                    {
                        RemoveChart("propellerFEffect");
                    }
                    break;
                case "check_OutPutPower":
                    if (IsChartExist("OutPutPower"))
                    {
                        RemoveChart("OutPutPower");
                    }
                    break;
                case "check_SysPowerEffect":
                    if (IsChartExist("SysPowerEffect"))
                    {
                        RemoveChart("SysPowerEffect");
                    }
                    break;
                case "check_allEfficiency":
                    if (IsChartExist("sysRateDymanic"))
                    {
                        RemoveChart("sysRateDymanic");
                    }
                    break;
                case "check_outPutF":
                    if (IsChartExist("outPutF"))
                    {
                        RemoveChart("outPutF");
                    }
                    break;
                case "check_propellerEfficiency":
                    if (IsChartExist("propellerEfficiency"))
                    {
                        RemoveChart("propellerEfficiency");
                    }
                    break;
                case "check_RpmPhotoelectricity":
                    if (IsChartExist("LightEleSpeed"))
                    {
                        RemoveChart("LightEleSpeed");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears every check box in the chart selector. No chart is removed here directly; removal
        /// is left to each box's Unchecked handling.
        /// </summary>
        private void button_ClearChart_Click(object sender, RoutedEventArgs e)
        {
            foreach (UIElement ele in this.wrap_CheckChart.Children)
            {
                if (ele is CheckBox)
                {
                    CheckBox checkBox = (CheckBox)ele;
                    checkBox.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Opens the port, sends a lock, waits 100 ms on the UI thread, then requests parameters. A
        /// new link therefore starts locked, and the parameter reply later runs the update block in
        /// SencendTask2. The port is saved for reconnecting next time, and the port-bound buttons
        /// are enabled; the throttle controls wait for the device's unlock status.
        /// </summary>
        public void OpenPort(string comport)
        {
            proctrol.OpenPort(comport);
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
            System.Threading.Thread.Sleep(100);
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.GetPara);
            this.button_connect.Content = METV5.Lang.StringResource.btnComDisConnect;
            this.comb_PortName.IsEnabled = false;
            this.slider_Throttle.Value = 0;
            // Saves the combo text, not the argument. InitPortAndOpen sets the text first, so the
            // two match on auto-connect.
            this.appsetting.PortName = this.comb_PortName.Text;
            this.appsetting.Save();
            this.comConnected = true;
            this.button_ThrottleLockUnlock.IsEnabled = true;
            this.btn_DataFlag.IsEnabled = true;
            this.button_ClearPull.IsEnabled = true;
            this.button_ClearAirSpeed.IsEnabled = true;
            this.button_ClearPowerLoss.IsEnabled = true;
            this.btn_CleareleCurr.IsEnabled = true;
            this.button_AdvanceThrottle.IsEnabled = true;
            this.RtChartsStopFlg = false;
            ShowTestInfoSetPage();
        }

        /// <summary>
        /// Closes the port and returns the controls to their idle state with the charts paused. The
        /// constructor calls it, and so does SencendTask2 when it finds the port closed.
        /// </summary>
        public void ClosePort()
        {
            proctrol.ClosePort();
            this.comConnected = false;
            this.button_connect.Content = METV5.Lang.StringResource.BtnComConnect;
            this.comb_PortName.IsEnabled = true;
            this.button_ClearPull.IsEnabled = false;
            this.button_ClearAirSpeed.IsEnabled = false;
            this.button_ClearPowerLoss.IsEnabled = false;
            this.btn_CleareleCurr.IsEnabled = false;
            this.button_AdvanceThrottle.IsEnabled = false;
            this.button_AutoTest.IsEnabled = false;
            this.button_ThrottleLockUnlock.IsEnabled = false;
            this.btn_DataFlag.IsEnabled = false;
            this.RtChartsStopFlg = true;
        }
        /// <summary>
        /// Chooses between ClosePort and OpenPort according to comConnected; an empty port name
        /// does nothing.
        /// </summary>
        private void button_connect_Click(object sender, RoutedEventArgs e)
        {
            if (this.comb_PortName.Text != "")
            {
                string comport = this.comb_PortName.Text;
                if (this.comConnected == true)
                {
                    this.ClosePort();
                }
                else
                {
                    OpenPort(comport);
                }
            }
        }
        /// <summary>
        /// Auto-detect path: refreshes the port list, selects the port and opens it. Any exception,
        /// such as a port that fails to open, is swallowed, so a failed attempt shows no message.
        /// </summary>
        private void InitPortAndOpen(string comport)
        {
            try
            {
                List<string> portNames = this.proctrol.GetPortNames();
                comb_PortName.ItemsSource = portNames;
                comb_PortName.Text = comport;
                OpenPort(comport);
            }
            catch
            {
            }


        }
       
        /// <summary>
        /// Toggles the chart pause; the property setter updates the button caption.
        /// </summary>
        private void button_StopContinue_Click(object sender, RoutedEventArgs e)
        {
            if (this.RtChartsStopFlg)
            {
                this.RtChartsStopFlg = false;
            }
            else
            {
                this.RtChartsStopFlg = true;
            }

        }

        /// <summary>
        /// An auto test needs an unlocked throttle; otherwise an info message is shown. Starting
        /// runs the auto-throttle, applies the settings card, writes a mode description to
        /// TestInfo/testMode, starts saving and clears the power-loss counter. Stopping ends the
        /// auto-throttle, zeros the slider, stops saving and re-enables the advanced and save
        /// buttons.
        /// </summary>
        private void button_AutoTest_Click(object sender, RoutedEventArgs e)
        {
            if (null != this.setting)
            {
                if (!proctrol.ThrottleLock)
                {
                    if (!autoTestFlag)
                    {
                        autoTestFlag = true;
                        setting.AutoThrottle.AutoThrottleStart();
                        setting.AutoThrottleCardApply();
                        this.button_AutoTest.Content = METV5.Lang.StringResource.btn_EndAutoTest;
                        this.button_AdvanceThrottle.IsEnabled = false;
                        string mode = "自动";
                        string tmode = setting.AutoThrottle.Mode.ToString();
                        // Hold time is in milliseconds and shown in seconds, e.g. 2500 becomes
                        // 2.5s; the increase gets a percent sign.
                        string holdTimeStr = (setting.AutoThrottle.AutoThHoldTime / 1000.0).ToString() + "s";
                        string increaseStr = (setting.AutoThrottle.AutoThIncrease).ToString()+"%";
                        // The enum value's name picks the description. Names that match no case
                        // fall back to the generic automatic-test text.
                        switch (tmode)
                        {
                            case "Increase":
                                mode = "增长测试（" + increaseStr + "，" + holdTimeStr + "）";
                                break;
                            case "Cycle":
                                mode = "单循环测试（" + increaseStr + "，" + holdTimeStr + "）";
                                break;
                            case "Costum":
                                mode = "自定义测试";
                                break;
                            default:
                                mode = "自动测试模式";
                                break;
                        }

                        // Written before DataSaveFlag starts the new log, the same order as the
                        // manual start in button_DataFlag_Click.
                        iniHelper.WriteValue("TestInfo","testMode", mode);

                        DataSaveFlag = true;
                        // The save button stays disabled while the auto test controls saving.
                        this.btn_DataFlag.IsEnabled = false;
                        proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ClearPowerLoss);


                    }
                    else
                    {
                        autoTestFlag = false;
                        this.button_AutoTest.Content = METV5.Lang.StringResource.btn_AutoTest;
                        setting.AutoThrottle.AutoThrottleEnd();
                        this.slider_Throttle.Value = 0;
                        this.button_AdvanceThrottle.IsEnabled = true;
                        this.DataSaveFlag = false;
                        this.btn_DataFlag.IsEnabled = true;
                    }

                }
                else
                {
                    METV5.ToolFunction.ShowMessage(METV5.Lang.StringResource.infoThrNolock);
                }
            }
        }

        /// <summary>
        /// Active only while warnings are enabled, data is arriving and the throttle is unlocked;
        /// otherwise it resets every label colour and re-arms the message latch. Each exceeded
        /// limit paints its label. The last check that trips sets WorningIndex, so with both
        /// current and temperature over, index 3 and the temperature message win.
        /// </summary>
        private void CheckWorning()
        {
            if (setting != null)
            {
                if (setting.WornEnable && connectFlg && (!proctrol.ThrottleLock))
                {
                    bool worningFlg = false;
                    // Voltage trips when it is at or below its limit, but only above 2; a reading
                    // of 2 or less never warns.
                    if (setting.VolLmit >= proctrol.pDataOld.Vol)
                    {
                        if (proctrol.pDataOld.Vol > 2)
                        {
                            this.label_Vol.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                            worningFlg = true;
                            WorningIndex = 1;

                        }
                    }
                    else
                    {
                        this.label_Vol.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (setting.CurrentLmit <= proctrol.pDataOld.Current)
                    {
                        this.label_Current.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                        worningFlg = true;
                        WorningIndex = 2;

                    }
                    else
                    {
                        this.label_Current.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (setting.MotoTempLmit <= proctrol.pDataOld.Temp)
                    {
                        this.label_Temp.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                        worningFlg = true;
                        WorningIndex = 3;

                    }
                    else
                    {
                        this.label_Temp.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (setting.PullLmit <= proctrol.pDataOld.Pull)
                    {
                        this.label_Pull.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                        worningFlg = true;
                        WorningIndex = 4;

                    }
                    else
                    {
                        this.label_Pull.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (setting.PowerLmit <= proctrol.pDataOld.SysPower)
                    {
                        this.label_Power.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                        worningFlg = true;
                        WorningIndex = 5;

                    }
                    else
                    {
                        this.label_Power.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    // A speed outside either bound paints the label. Only the upper bound sets the
                    // warning flag and can trigger shutdown, and a speed of exactly 0 is ignored.
                    if (setting.RpmLmitH <= proctrol.pDataOld.RSpeed || proctrol.pDataOld.RSpeed<=setting.RpmLmitL)
                    {
                        if (proctrol.pDataOld.RSpeed != 0)
                        {
                            if (setting.RpmLmitH <= proctrol.pDataOld.RSpeed)
                            {
                                this.label_RSpeed.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                                worningFlg = true;
                                WorningIndex = 6;

                            }
                            else
                            {
                                this.label_RSpeed.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                            }
                        }
                    }
                    else
                    {
                        this.label_RSpeed.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (setting.PowerLossLmit <= proctrol.pDataOld.PowerLossMaH)
                    {
                        this.label_PowerLossMaH.Foreground = ToolFunction.GetBrush(this, "WorningBrush");
                        worningFlg = true;
                        WorningIndex = 7;

                    }
                    else
                    {
                        this.label_PowerLossMaH.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    }
                    if (worningFlg)
                    {
                        // With shutdown enabled, the auto throttle target is zeroed and the lock
                        // is sent twice, 100 ms apart, on every tick that trips. Only the message
                        // box is latched.
                        if (setting.LmitShutDown)
                        {
                            setting.AutoThrottle.CurrentThrottle = 0;
                            this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                            Thread.Sleep(100);
                            this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);

                            string text = "无";
                            switch (WorningIndex)
                            {
                                case 1:
                                    string volOverrunText = "电压超限保护！当前电压：";
                                    string volLimitText = "保护电压：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        volOverrunText = "Voltage overrun protection! Current voltage:";
                                        volLimitText = "Protection voltage:";
                                    }
                                    text =volOverrunText  + proctrol.pDataOld.Vol.ToString("f2") + "V ;"+ volLimitText + setting.VolLmit.ToString() + "V";
                                    break;
                                case 2:
                                    string currentOverrunText = "电流超限保护！当前电流：";
                                    string currentLimitText = "保护电流：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        currentOverrunText = "Current overrun protection! Current current:";
                                        currentLimitText = "Protection current:";
                                    }
                                    text =currentOverrunText + proctrol.pDataOld.Current.ToString("f2") + "A ;" + currentLimitText + setting.CurrentLmit.ToString() + "A";
                                    break;
                                case 3:
                                    string tempOverrunText = "温度超限保护！当前温度：";
                                    string tempLimitText = "保护温度：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        tempOverrunText = "Temperature overrun protection! Current temperature:";
                                        tempLimitText = "Protection ";
                                    }
                                    text =  tempOverrunText + proctrol.pDataOld.Temp.ToString("f2") + "℃  ;" + tempLimitText + setting.MotoTempLmit.ToString() + "℃";
                                    break;
                                case 4:
                                    string pullOverrunText = "拉力超限保护！当前拉力：";
                                    string pullLimitText = "保护拉力：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        pullOverrunText = "Thrust overrun protection! Current thrust:";
                                        pullLimitText = "Protection thrust:";
                                    }
                                    text =pullOverrunText + proctrol.pDataOld.Pull.ToString() + "g ;" + pullLimitText + setting.PullLmit.ToString() + "g";
                                    break;
                                case 5:
                                    string powerOverrunText = "功率超限保护！当前功率：";
                                    string powerLimitText = "保护功率：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        powerOverrunText = "Power overrun protection! Current power:";
                                        powerLimitText = "Protection power:";
                                    }
                                    text = powerOverrunText + proctrol.pDataOld.SysPower.ToString() + "W;" + powerLimitText + setting.PowerLmit.ToString() + "W";
                                    break;
                                case 6:
                                    string rpmOverrunText = "转速超限保护！当前转速：";
                                    string rpmLimitText = "保护转速：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        rpmOverrunText = "RPM overrun protection! Current RPM:";
                                        rpmLimitText = "Protection RPM:";
                                    }
                                    text = rpmOverrunText + proctrol.pDataOld.RSpeed.ToString() + "RPM; " + rpmLimitText + setting.RpmLmitH.ToString() + "RPM";
                                    break;
                                case 7:
                                    string powerLossOverrunText = "耗电量超限保护！当前耗电量：";
                                    string powerLossLimitText = "耗电量保护：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        powerLossOverrunText = "Power consumption overrun protection! Current power consumption:";
                                        powerLossLimitText = "Protection power consumption:";
                                    }
                                    text = powerLossOverrunText + proctrol.pDataOld.PowerLossMaH.ToString() + "maH; " + powerLossLimitText + setting.PowerLossLmit.ToString() + "maH";
                                    break;
                            }
                            worningFlg = false;
                            WorningIndex = 0;
                            // One message box per episode. messboxReturn stays true until
                            // CheckWorning takes its reset branch, which the device's lock status
                            // after the command above normally brings about.
                            if (!messboxReturn)
                            {
                                messboxReturn = true;
                                string strInfos = "保护触发！";
                                if (!GlobalClass.IsChinese)
                                {
                                    strInfos = "Protection trigger! ";
                                }
                                ToolFunction.ShowMessage(strInfos + text);
                            }
                        }
                    }
                    
                }
                else
                {
                    this.label_Vol.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_PowerLossMaH.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_RSpeed.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_Power.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_Pull.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_Current.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    this.label_Temp.Foreground = System.Windows.SystemColors.ControlTextBrush;
                    messboxReturn = false;
                }
            }
        }

        /// <summary>
        /// Shows the settings window on top, asks the device for fresh parameters and reloads the
        /// page. The reply is handled later by the parameter update in SencendTask2.
        /// </summary>
        private void menu_Config_Click(object sender, RoutedEventArgs e)
        {
            this.setting.Show();
            this.setting.Topmost = true;
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.GetPara);
            this.setting.Reload();

        }

        /// <summary>
        /// The about window is modal, so this handler waits until it closes.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow about = new AboutWindow();
            about.ShowDialog();
        }

        /// <summary>
        /// Mirrors the device lock state reported through status codes into the UI. Locking resets
        /// the throttle and speed sliders to 0, stops data saving and allows settings changes.
        /// Unlocking does the reverse and blocks port and zeroing actions.
        /// </summary>
        public bool ThroLocked_Monitor
        {
            get
            {
                return this.throLocked_m;
            }
            set
            {
                // Called only from the status switch in SencendTask2, so these control states are
                // reapplied every 300 ms while the device keeps reporting the same lock or unlock
                // code.
                this.throLocked_m = value;
                if(this.throLocked_m)
                {
                    this.button_ThrottleLockUnlock.Content = METV5.Lang.StringResource.btn_ThroUnlock;
                    this.button_ThrottleLockUnlock.IsEnabled = true;
                    this.slider_Throttle.Value = 0;
                    this.slider_Speed.Value = 0;
                    this.slider_Throttle.IsEnabled = false;
                    this.throSliderPanel.IsEnabled = false;
                    this.speedGrid.IsEnabled = false;
                    this.ckbSpeed.IsEnabled = true;
                    this.ckbPull.IsEnabled = true;
                    this.button_AdvanceThrottle.IsEnabled = false;
                    this.advanceThrottle.ActionEnable = false;
                    this.button_connect.IsEnabled = true;
                    this.button_ClearPull.IsEnabled = true;
                    this.button_ClearAirSpeed.IsEnabled = true;
                    this.button_ClearPowerLoss.IsEnabled = true;
                    this.btn_CleareleCurr.IsEnabled = true;
                    this.btn_DataFlag.IsEnabled = true;
                    // Every lock ends data saving, including one set by the auto test.
                    this.DataSaveFlag = false;
                    this.button_AutoTest.IsEnabled = false;

                    this.setting.SetParaEnable = true;

                    this.label_message.Content = METV5.Lang.StringResource.btn_ThroLock;
                }
                else
                {
                    this.button_ThrottleLockUnlock.Content = METV5.Lang.StringResource.btn_ThroLock;
                    this.button_ThrottleLockUnlock.IsEnabled = true;
                    this.throSliderPanel.IsEnabled = true;
                    this.slider_Throttle.IsEnabled = true;
                    this.speedGrid.IsEnabled = true;
                    this.ckbSpeed.IsEnabled = false;
                    this.ckbPull.IsEnabled = false;
                    this.button_AdvanceThrottle.IsEnabled = true;
                    this.advanceThrottle.ActionEnable = true;
                    // While unlocked the connect button is disabled, so the port cannot be closed
                    // from the UI during a run.
                    this.button_connect.IsEnabled = false;
                    this.button_ClearPull.IsEnabled = false;
                    this.button_ClearAirSpeed.IsEnabled = false;
                    this.button_ClearPowerLoss.IsEnabled = false;
                    this.btn_CleareleCurr.IsEnabled = false;
                    this.button_AutoTest.IsEnabled = true;
                    this.setting.SetParaEnable = false;
                    this.label_message.Content = METV5.Lang.StringResource.btn_ThroUnlock;

                }
            }
        }
        /// <summary>
        /// Sends a zero command for the pull reading. The zeroing buttons are enabled while locked
        /// and disabled while unlocked.
        /// </summary>
        private void button_ClearPull_Click(object sender, RoutedEventArgs e)
        {

            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ClearPull);
        }

        private void button_ClearAirSpeed_Click(object sender, RoutedEventArgs e)
        {
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ClearAirspeed);
        }

        private void button_ClearPowerLoss_Click(object sender, RoutedEventArgs e)
        {
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ClearPowerLoss);
        }

        private void btn_CleareleCurr_Click(object sender, RoutedEventArgs e)
        {
            proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ClearEleCurrent);
        }

        /// <summary>
        /// Sends lock or unlock according to the local flag but changes no lock state itself. That
        /// change waits for the status code the device sends back. Locking also zeros both sliders
        /// at once. Without data from the device it only shows a message.
        /// </summary>
        private void button_ThrottleLockUnlock_Click(object sender, RoutedEventArgs e)
        {
            if (connectFlg)
            {
                if (proctrol.ThrottleLock)
                {
                    this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleUnlock);
                    this.log4.WriteLogInfo("油门解锁命令已下发，命令码：" + METProctrol.Engine.MET2.Proctrol.CMD.ThrottleUnlock.ToString());
                }
                else
                {
                    this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                    this.log4.WriteLogInfo("油门上锁命令已下发，命令码：" + METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock.ToString());
                    this.slider_Throttle.Value = 0;
                    this.slider_Speed.Value = 0;
                }
            }
            else
            {
                string mes = "设备未连接，请先连接设备后再操作！";
                if (!GlobalClass.IsChinese)
                {
                    mes = "The device is not connected, please connect the device before operation!";
                }
                ToolFunction.ShowMessage(mes);
            }

        }

        /// <summary>
        /// Shows the value with two decimals and mirrors it into the advanced panel, so both hold
        /// the same throttle whenever the panel is switched.
        /// </summary>
        private void slider_Throttle_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.label_throttleValue.Content = this.slider_Throttle.Value.ToString("f2");
            advanceThrottle.ThrottleValue = (float)this.slider_Throttle.Value;
        }

        /// <summary>
        /// Starts the data query program from the working directory without the shell. Any start
        /// failure shows a message asking the user to open it by hand.
        /// </summary>
        private void Analyze_Click(object sender, RoutedEventArgs e)
        {
            Process p = new Process();
            try
            {
                p.StartInfo.UseShellExecute = false;//如果为 true，则用Shell打开该进程。若为 false，则拿自已程序直接打开该进程  
                p.StartInfo.FileName = System.Environment.CurrentDirectory + "\\METDataQuery.exe";
                p.StartInfo.CreateNoWindow = true;
                p.Start();
            }
            catch (Exception)
            {
                string mes = "无法打开程序，请手动打开";
                if (!GlobalClass.IsChinese)
                {
                    mes = "Unable to open the program. Please open it manually";
                }
                ToolFunction.ShowMessage(mes);
            }

        }

        /// <summary>
        /// Opens Explorer at the folder that holds the saved data logs.
        /// </summary>
        private void menu_OpenSaveFoder_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("Explorer.exe", ToolFunction.GetLogDataFullPath());
        }

        /// <summary>
        /// Copies the current log to a chosen .csv path and overwrites an existing file; copy
        /// errors show their message. With no current log path, the user is told to copy from the
        /// storage folder.
        /// </summary>
        private void menu_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            if (proctrol.Log.FilePath != "")
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                string mes = "保存测试台日志文件";
                string filter = "测试台日志文件(*csv)|*.csv";
                if (!GlobalClass.IsChinese)
                {
                    mes = "Save test bench log file";
                     filter = "Test bench log file(*csv)|*.csv";
                }
                dlg.Filter = filter;
                dlg.FilterIndex = 2;
                dlg.DefaultExt = ".csv";//默认文件扩展名         
                dlg.DereferenceLinks = false;
                dlg.Title = mes;
                dlg.RestoreDirectory = true;//保存对话框是否记忆上次打开的目录  
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fName = dlg.FileName;
                    try
                    {
                        System.IO.File.Copy(proctrol.Log.FilePath, fName, true);
                    }
                    catch (Exception ex)
                    {
                        ToolFunction.ShowMessage(ex.Message);
                    }
                }
            }
            else
            {
                if (GlobalClass.IsChinese)
                {
                    ToolFunction.ShowMessage("当前无日志文件，想要拷贝历史文件请点击：“打开存储目录”，找到想要拷贝的文件自行拷贝");
                }
                else
                {
                    ToolFunction.ShowMessage("There is no log file. Please click 'open storage directory' find the file you want to copy and copy it yourself,If you want to copy the historical file.");
                }
                
            }

        }

        /// <summary>
        /// Shows the advanced panel and hides the normal controls. From the next tick, ThroControl
        /// sends the advanced value instead of the slider.
        /// </summary>
        private void button_AdvanceThrottle_Click(object sender, RoutedEventArgs e)
        {
            this.gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
            this.gridRow_Data.Height = new GridLength(45, GridUnitType.Star);
            this.gridRow_message.Height = new GridLength(15, GridUnitType.Star);
            this.advanceThrottle.Visibility = System.Windows.Visibility.Visible;
            this.group_Control.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Menu_Licence_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Speed mode box: checked selects mode 1 and cleared selects mode 0.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            bool isChecked = this.ckbSpeed.IsChecked.Value;
            if (isChecked)
            {
                checkBox(1);
            }
            else
            {
                checkBox(0);
            }
        }
        /// <summary>
        /// Pull mode box: checked selects mode 2 and cleared selects mode 0.
        /// </summary>
        private void CheckBox2_Checked(object sender, RoutedEventArgs e)
        {
            bool isChecked = this.ckbPull.IsChecked.Value;
            if (isChecked)
            {
                checkBox(2);
            }
            else
            {
                checkBox(0);
            }
        }

        /// <summary>
        /// Switches the control mode. Mode 0 shows the throttle slider. Mode 1 shows the speed
        /// panel limited by maxSpeed with a step of 500. Mode 2 uses the same panel for pull,
        /// limited by maxPull (INI, default 5000) with a step of 50. Both boxes are cleared and
        /// only the chosen one is checked again, so at most one stays checked. Limits are written
        /// back so the INI holds them.
        /// </summary>
        private void checkBox(int checkFlag)
        {
            this.ckbSpeed.IsChecked = false;
            this.ckbPull.IsChecked = false;
            maxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", maxSpeed);
            int maxPull = iniHelper.ReadValue("PullSet", "maxPull", 5000);

            if (checkFlag == 0)
            {
                this.throSliderPanel.Visibility = System.Windows.Visibility.Visible;
                this.speedGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.throSliderPanel.Visibility = System.Windows.Visibility.Collapsed;
                this.speedGrid.Visibility = System.Windows.Visibility.Visible;
                switch (checkFlag)
                {
                    case 1:
                        this.ckbSpeed.IsChecked = true;
                        this.sliTitle.Content = "转速：";
                        this.labSpeedTitle.Content = "转速增量：";
                        this.btnSpeedDown.Content = "转速 -";
                        this.btnSpeedUp.Content = "转速 +";
                        this.slider_Speed.Maximum = maxSpeed;
                        this.lab_VMax.Content = "/" + maxSpeed.ToString() + "rps";
                        this.numSpeed.Value = 500;
                        break;
                    case 2:
                        this.ckbPull.IsChecked = true;
                        this.sliTitle.Content = "拉力：";
                        this.labSpeedTitle.Content = "拉力增量：";
                        this.btnSpeedDown.Content = "拉力 -";
                        this.btnSpeedUp.Content = "拉力 +";
                        this.slider_Speed.Maximum = maxPull;
                        this.lab_VMax.Content = "/" + maxPull.ToString() + "gf";
                        this.numSpeed.Value = 50;
                        break;
                    default:
                        break;
                }
            }
            iniHelper.WriteValue("SpeedSet", "maxSpeed", maxSpeed.ToString());
            iniHelper.WriteValue("PullSet", "maxPull", maxPull.ToString());

            speedRatio = iniHelper.ReadValue("SpeedSet", "speedRatio", 20);
            speedDamping = iniHelper.ReadValue("SpeedSet", "speedDamping", 4);

            // Gains are stored as percents: a stored 20 and 4 become 0.2 and 0.04. Pull gains
            // below get the same scaling.
            speedRatio /= 100.0f;
            speedDamping /= 100.0f;

            float pullK = iniHelper.ReadValue("PullSet", "pullK", 20);
            float pullD = iniHelper.ReadValue("PullSet", "pullD", 4);

            pullK *= 0.01f;
            pullD *= 0.01f;

            // The mode is stored last, after the gains are read. ThroControl switches path on its
            // next tick.
            proctrol.SpeedControlFlg = checkFlag;
            proctrol.speedK = speedRatio;
            proctrol.speedD = speedDamping;

            proctrol.pullD = pullD;
            proctrol.pullK = pullK;
        }

        /// <summary>
        /// The label shows a whole number. TargetV is the slider value passed through
        /// Convert.ToInt32, which rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private void slider_Speed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            label_speedValue.Content = slider_Speed.Value.ToString("f0");

            proctrol.TargetV = System.Convert.ToInt32(slider_Speed.Value);
        }

        /// <summary>
        /// The step from numSpeed is truncated to int, e.g. 50.9 becomes 50. The slider clamps to
        /// its range, so the value never exceeds Maximum.
        /// </summary>
        private void btnSpeedUp_Click(object sender, RoutedEventArgs e)
        {
            if (numSpeed.Value.HasValue)
                speedChangeV = (int)numSpeed.Value.Value;
            slider_Speed.Value += speedChangeV;
        }

        /// <summary>
        /// Same step downward; the slider clamps at its minimum.
        /// </summary>
        private void btnSpeedDown_Click(object sender, RoutedEventArgs e)
        {
            if (numSpeed.Value.HasValue)
                speedChangeV = (int)numSpeed.Value.Value;
            slider_Speed.Value -= speedChangeV;
        }

        /// <summary>
        /// Keeps the step in line with the box. A null value keeps the previous step.
        /// </summary>
        private void numSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            if (numSpeed.Value.HasValue)
                speedChangeV = (int)numSpeed.Value.Value;
        }

        /// <summary>
        /// Rejects typed text that contains any character other than digits, '.' or '-'. Input "12"
        /// passes and "1a" is blocked; the count and position of dots and minus signs are not
        /// checked here.
        /// </summary>
        private void numSpeed_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// A manual start records a fixed mode text in TestInfo/testMode before saving begins;
        /// stopping only ends saving.
        /// </summary>
        private void button_DataFlag_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataSaveFlag == true)
            {
                this.DataSaveFlag = false;
            }
            else
            {
                string mode = "手动out";
                iniHelper.WriteValue("TestInfo", "testMode", mode);
                this.DataSaveFlag = true;
            }

        }

        private void lab_VMax_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Space acts as an emergency lock. When unlocked, it sends a lock, zeros both sliders and
        /// sends the lock again after 10 ms. As a preview handler it runs whichever control has
        /// focus, and since e.Handled is not set, that control still receives the key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    if (!this.proctrol.ThrottleLock)
                    {
                        this.proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                        this.log4.WriteLogInfo("油门上锁命令已下发，命令码：" + METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock.ToString());
                        this.slider_Throttle.Value = 0;
                        this.slider_Speed.Value = 0;

                        System.Threading.Thread.Sleep(10);
                        proctrol.SendCmd(METProctrol.Engine.MET2.Proctrol.CMD.ThrottleLock);
                    }
                    break;
                default:
                    break;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the shown-info flag and asks for agreement in a modal dialog. Declining closes
        /// the window, which shuts down the application; accepting allows the test info dialog and
        /// opens it.
        /// </summary>
        private void ShowAgreementFrm()
        {
            iniHelper.WriteValue("TestInfo", "showInfo", "");
            AgreementPage agreement = new AgreementPage();
            agreement.ShowDialog();
            bool act = agreement.DialogResult.Value;
            if (!act)
            {
                this.Close();
            }
            else
            {
                this.showTestInfo = true;
                ShowTestInfoSetPage(true);
            }
        }

        /// <summary>
        /// Checking these three boxes at load makes the voltage, pull and torque charts appear at
        /// start-up.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            this.check_Vol.IsChecked = true;
            this.check_Pull.IsChecked = true;
            this.check_Torque.IsChecked = true;

        }
        /// <summary>
        /// 显示测试信息设置窗口
        /// </summary>
        /// <param name="f">如果f==true，不检查是否显示过</param>
        private void ShowTestInfoSetPage(bool f = false)
        {
            // The dialog only opens while connected. Normally that needs an accepted agreement and
            // an INI flag other than "1". With f set, those two checks are skipped. OpenPort calls
            // this without f on each connect, so with showTestInfo false nothing opens there.
            string showStr = iniHelper.ReadValue("TestInfo", "showInfo", "");
            if (showStr != "1" && showTestInfo && comConnected)
            {
                TestInfoSet dlg = new TestInfoSet();
                dlg.ShowDialog();
            }
            else
            {
                if (f && comConnected)
                {
                    TestInfoSet dlg = new TestInfoSet();
                    dlg.ShowDialog();
                }
            }

        }
    }
}
