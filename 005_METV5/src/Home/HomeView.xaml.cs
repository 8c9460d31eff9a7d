/*
 * Runs the main window of a test-bench program that talks to one or two measuring devices over
 * serial ports, shows their readings as labels and rolling charts, and drives the throttle. The
 * constructor reads the bench mode from the Engine INI file, lays out the page for that mode,
 * builds TestBench and SettingWindow around the proctrol connection, and starts four timers.
 * SencendTask samples charts every second, SencendTask2 refreshes labels, connection state and
 * protection checks every 300 ms, FindComTimer watches for newly plugged ports every 300 ms, and
 * the dispatcher timer resends the throttle through ThroControl. The pool-thread timers do their
 * work through Dispatcher.BeginInvoke, so every handler reads and writes the shared fields
 * (proctrol, connectFlg, comConnected, ThrottleLock and the other flags) on the UI thread.
 * Throttle lock state follows what the device reports: ThroLockBtnFunc only sends commands, and
 * SencendTask2 applies the reported state through ThroLocked_Monitor.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Authentication;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Markup;
using MILETEC.TOOL;
using MILETEC.Model;
using MahApps.Metro.Controls;
using METV5.ChartView;
using METV5.Lang;
using METV5.Tools;
using Path = System.IO.Path;
using Slider = System.Windows.Controls.Slider;
using Application = System.Windows.Application;
using System.Xml;
using METV5.view;
using System.Security.Policy;
using System.Windows.Media.Media3D;
using System.Data.SqlTypes;

namespace METV5.Home
{
    public partial class HomeView : MetroWindow
    {

        /// <summary>
        /// Holds the second device connection proctrol2, the ECU connection proctrolEcu and the
        /// save and collect calls that DataSaveFlag uses in every mode other than 1 and 3; it is
        /// built after proctrol in the constructor because it takes that instance.
        /// </summary>
        private TestBench testBench;
        /// <summary>
        /// Thread-pool timer that calls SencendTask once a second to add one point to each open
        /// chart.
        /// </summary>
        private System.Threading.Timer timer1;
        /// <summary>
        /// Thread-pool timer that calls SencendTask2 every 300 ms; each tick also counts toward the
        /// disconnect threshold in CommunicationStatus, so this period sets how long a silent
        /// device takes to be declared gone.
        /// </summary>
        private System.Threading.Timer timer2;
        /// <summary>
        /// Dispatcher timer whose ticks run Timer3_Tick on the UI thread, so ThroControl can read
        /// the sliders and send throttle commands without marshalling.
        /// </summary>
        private DispatcherTimer timer3;
        /// <summary>
        /// Settings window built in the constructor from both device connections; FindComTimer
        /// rewrites its Proctrol and proctrol2 after a device swap, and its SetParaEnable follows
        /// the lock state.
        /// </summary>
        private SettingWindow setting;
        /// <summary>
        /// Loaded from mainCfg.xml; supplies the remembered port names at start and is saved again
        /// by OpenPort with the names shown in the port boxes.
        /// </summary>
        private APPSetting appsetting;
        /// <summary>
        /// Thread-pool timer that runs FindComTimer every 300 ms to pick up newly attached serial
        /// ports and to reorder the two devices by ProductID.
        /// </summary>
        private System.Threading.Timer timeFindCOM;
        /// <summary>
        /// Port list seen on the previous SearchCOM call; null until the first call, which only
        /// takes the snapshot and checks for the remembered port.
        /// </summary>
        private List<string> OldportNames;
        /// <summary>
        /// Pauses chart sampling: SencendTask adds no points while it is true. The setter also
        /// switches the pause button text between Continue and Pause, so set the property rather
        /// than rechartStop.
        /// </summary>
        private bool RtChartsStopFlg
        {
            get
            {
                return rechartStop;
            }
            set
            {
                rechartStop = value;
                if (rechartStop)
                {
                    button_StopContinue.Content = StringResource.btn_Continue;
                }
                else
                {
                    button_StopContinue.Content = StringResource.btn_Pause;
                }
            }
        }
        private bool rechartStop = false;//重画图是否停止
        /// <summary>
        /// X coordinate for the next chart point; SencendTask advances it and wraps it modulo 120,
        /// so it runs 1 to 119, then 0, 1 and onward.
        /// </summary>
        private int index1 = 1;
        /// <summary>
        /// Connection to device 1. FindComTimer may swap this reference with testBench.proctrol2 so
        /// that device 1 is the one with the lower ProductID, so read the field each time instead
        /// of keeping a copy.
        /// </summary>
        Proctrol proctrol = new Proctrol(1);                  //当前实例
        private int throttleOld = 0;
        /// <summary>
        /// Logger for throttle and speed command traces and for port discovery messages.
        /// </summary>
        MILETEC.TOOL.LogHelper log4 = new MILETEC.TOOL.LogHelper();
        /// <summary>
        /// True while device 1 is sending data; set by CommunicationStatus on the first received
        /// packet and cleared after more than 10 silent 300 ms ticks. comConnected, by contrast,
        /// only says the port was opened.
        /// </summary>
        private bool connectFlg = false;
        /// <summary>
        /// Same meaning as connectFlg for device 2, kept by CommunicationStatus2.
        /// </summary>
        private bool connectFlg2 = false;
        /// <summary>
        /// Count of consecutive SencendTask2 ticks without data from device 1; reset to 0 whenever
        /// data arrives.
        /// </summary>
        private int disConnectTimes = 0;
        private int disConnectTimes2 = 0;
        /// <summary>
        /// Code of the most recently lit protection limit: 1 voltage, 2 current, 3 temperature, 4
        /// thrust, 5 power, 6 RPM, 7 consumed mAh. Set by the light methods and read when building
        /// the shutdown message.
        /// </summary>
        private int WorningIndex = 0;
        /// <summary>
        /// True once a protection message box has been shown; it blocks further boxes until a check
        /// runs with warnings off, the device disconnected or the throttle locked, which resets it.
        /// </summary>
        private bool messboxReturn = false;
        private static bool root = true;
        public static bool Root
        {
            get { return root; }
            set { root = value; }
        }
        /// <summary>
        /// Run mode read from the TestInfo section; OneProPage checks it for AUTOMATIC, so it must
        /// be read before the page layout is chosen.
        /// </summary>
        private int deviceRunMode = 0;
        private bool dataSaveFlag = false;
        /// <summary>
        /// Starts or stops recording. In modes 1 and 3 starting opens a new proctrol log file and
        /// enables writing, and stopping only disables writing; in other modes it calls
        /// testBench.ReSaveData or EndSaveData. The button text always follows, and setting false
        /// again, as every disconnect and lock does, repeats the stop call.
        /// </summary>
        public bool DataSaveFlag
        {
            get
            {
                return dataSaveFlag;
            }
            set
            {
                dataSaveFlag = value;
                if (dataSaveFlag)
                {
                    if (TestBench.Mode == 1)
                    {
                        proctrol.CreateNewLog();
                        proctrol.LogWriteEnable = true;
                    }
                    else if (TestBench.Mode == 3)
                    {
                        proctrol.CreateNewLog();
                        proctrol.LogWriteEnable = true;
                    }
                    else
                    {

                        testBench.ReSaveData();
                    }
                    btn_DataFlag.Content = StringResource.btn_EndSaveData;
                }
                else
                {
                    btn_DataFlag.Content = StringResource.btn_BeginSaveData;
                    if (TestBench.Mode == 1 || TestBench.Mode == 3)
                    {
                        proctrol.LogWriteEnable = false;
                    }
                    else
                    {
                        testBench.EndSaveData();
                    }
                }
            }
        }
        /// <summary>
        /// Port names for device 1 and device 2 as chosen by FindComTimer and handed to
        /// InitPortAndOpen.
        /// </summary>
        private string comPort1 = "";
        private string comPort2 = "";
        /// <summary>
        /// Which slot the next newly found port fills in the double-machine mode; it alternates 1,
        /// 2, 1 so two ports plugged in one after another land in different slots.
        /// </summary>
        private int portBindFlag = 1;
        /// <summary>
        /// Port name remembered in mainCfg.xml; the first SearchCOM call returns it if it is
        /// present, which reopens the last used port at start.
        /// </summary>
        private string ComPort = "";
        private int datafreshCount = 0;
        /// <summary>
        /// Version, sensor and ID texts for device 1, kept so the double-machine labels can be
        /// rebuilt as device1,device2 pairs.
        /// </summary>
        private string softV = "";
        private string hardV = "";
        private string currentSensorType = "";
        private string pullType = "";
        private string productID = "";
        /// <summary>
        /// Device 2 texts; pullType2 stays empty until device 2 first reports parameters, and
        /// SencendTask2 uses that to decide whether to show paired labels.
        /// </summary>
        private string softV2 = "";
        private string hardV2 = "";
        private string currentSensorType2 = "";
        private string pullType2 = "";
        private string productID2 = "";
        /// <summary>
        /// True from OpenPort to ClosePort; SencendTask2 uses it to close the ports and reset the
        /// UI when the port is found closed while still marked connected.
        /// </summary>
        private bool comConnected = false;

        /// <summary>
        /// True while an auto test started from button_AutoTest is running; SencendTask2 clears it
        /// when the settings window reports the auto throttle is no longer enabled.
        /// </summary>
        private bool autoTestFlag = false;
        private SolidColorBrush blankColor = SystemColors.ControlTextBrush;
        /// <summary>
        /// Single brush instance used for every lit warning label; the light methods test other
        /// labels against it by reference, so lit labels must be given this instance and not an
        /// equal new brush.
        /// </summary>
        private SolidColorBrush lightColor = new SolidColorBrush(Color.FromRgb(255, 0, 0));
        /// <summary>
        /// Starts true so the panel begins in the locked layout.
        /// </summary>
        private bool throLocked_m = true;
        /// <summary>
        /// When true, a ProductID different from licence.Id is adopted into licence.Id; when false
        /// the same mismatch raises a licence error message.
        /// </summary>
        public static bool InnerMode { get; set; } = true;
        /// <summary>
        /// Upper end of the speed slider, read from SpeedSet/maxSpeed in the INI; with auto
        /// throttle the speed slider is set to CurrentThrottle percent of this value.
        /// </summary>
        int maxSpeed = 10000;
        /// <summary>
        /// Speed loop factors kept in the INI as whole percentages and divided by 100 in checkBox,
        /// so an INI value of 20 becomes 0.2 before it reaches proctrol.speedK.
        /// </summary>
        float speedDamping = 4;
        float speedRatio = 20;
        /// <summary>
        /// INI access for the file named Engine; it holds the bench mode, run mode, speed and pull
        /// settings and the test info keys.
        /// </summary>
        private INIHelper iniHelper = new INIHelper("Engine");

        /// <summary>
        /// Step used by the speed up and down buttons, taken from numSpeed.
        /// </summary>
        private double speedChangeV = 0;

        private AppMonitor app = new AppMonitor();

        /// <summary>
        /// Set after the agreement is accepted; ShowTestInfoSetPage shows the test info dialog on
        /// connect only once this is true.
        /// </summary>
        private bool showTestInfo = false;
        /// <summary>
        /// Mirrors the lock state the device reports and switches the whole control panel to match.
        /// Locking also zeroes the throttle and speed sliders and stops recording through
        /// DataSaveFlag.
        /// </summary>
        public bool ThroLocked_Monitor
        {
            get { return throLocked_m; }
            set
            {
                throLocked_m = value;
                if (throLocked_m)
                {
                    button_ThrottleLockUnlock.Content = StringResource.btn_ThroUnlock;
                    button_ThrottleLockUnlock.IsEnabled = true;
                    // Zeroes both sliders so the throttle starts from 0 when the lock is next
                    // released.
                    slider_Throttle.Value = 0;
                    slider_Speed.Value = 0;
                    slider_Throttle.IsEnabled = false;
                    throSliderPanel.IsEnabled = false;
                    speedGrid.IsEnabled = false;
                    // The control mode boxes can only be switched while locked, so speed or pull
                    // control is never chosen with the throttle live.
                    ckbSpeed.IsEnabled = true;
                    ckbPull.IsEnabled = true;
                    button_AdvanceThrottle.IsEnabled = false;
                    advanceThrottle.ActionEnable = false;
                    advanceThrottle2.ActionEnable = false;
                    // Connect and clear buttons are usable only while locked; the unlocked branch
                    // disables them so ports and counters stay put while the throttle is live.
                    button_connect.IsEnabled = true;
                    button_ClearPull.IsEnabled = true;
                    button_ClearAirSpeed.IsEnabled = true;
                    button_ClearPowerLoss.IsEnabled = true;
                    btn_CleareleCurr.IsEnabled = true;
                    btn_DataFlag.IsEnabled = true;
                    // Goes through the DataSaveFlag setter, which ends recording in the current
                    // mode.
                    DataSaveFlag = false;
                    button_AutoTest.IsEnabled = false;
                    // Device settings become editable only while locked.
                    setting.SetParaEnable = true;
                    ShowInfoInLabel(StringResource.btn_ThroLock);
                }
                else
                {
                    button_ThrottleLockUnlock.Content = StringResource.btn_ThroLock;
                    button_ThrottleLockUnlock.IsEnabled = true;
                    throSliderPanel.IsEnabled = true;
                    slider_Throttle.IsEnabled = true;
                    speedGrid.IsEnabled = true;
                    ckbSpeed.IsEnabled = false;
                    ckbPull.IsEnabled = false;
                    button_AdvanceThrottle.IsEnabled = true;
                    advanceThrottle.ActionEnable = true;
                    advanceThrottle2.ActionEnable = true;
                    button_connect.IsEnabled = false;
                    button_ClearPull.IsEnabled = false;
                    button_ClearAirSpeed.IsEnabled = false;
                    button_ClearPowerLoss.IsEnabled = false;
                    btn_CleareleCurr.IsEnabled = false;
                    // Auto test can only start while unlocked; button_AutoTest_Click also checks
                    // the lock before starting.
                    button_AutoTest.IsEnabled = true;
                    setting.SetParaEnable = false;
                    ShowInfoInLabel(StringResource.btn_ThroUnlock);
                }
            }
        }

        /// <summary>
        /// Builds the window. The steps run in this order because later ones use earlier results:
        /// the mode and run mode come from the INI before the layout is picked, proctrol exists
        /// before TestBench, and both exist before SettingWindow and the timers.
        /// </summary>
        public HomeView()
        {
            InitializeComponent();
            // Control mode boxes start hidden; EditionVnum 2 adds speed control and 3 adds speed
            // and pull control.
            ckbSpeed.Visibility = Visibility.Hidden;
            ckbPull.Visibility = Visibility.Hidden;
            if (proctrol.EditionVnum == 2)
            {
                ckbSpeed.Visibility = Visibility.Visible;
            }
            else if (proctrol.EditionVnum == 3)
            {
                ckbSpeed.Visibility = Visibility.Visible;
                ckbPull.Visibility = Visibility.Visible;
            }
            this.Closed += HomeView_Closed;
            // Makes sure the settings file exists before any INI value is read.
            ToolFunction.CheckSettingFile();
            // Both values are read before the layout branch below because OneProPage reads
            // deviceRunMode.
            deviceRunMode = iniHelper.ReadValue("TestInfo", "deviceRunMode", (int)Const.DeviceRunMode.NORMAL);
            TestBench.Mode = iniHelper.ReadValue("System", "testbenchmode", 1);
            // Each branch writes the mode back as a plain digit; a value that matches no branch
            // keeps the layout from XAML and is not written back. Mode 1 is used when the key is
            // missing.
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                iniHelper.WriteValue("System", "testbenchmode", "2");
                DoubleProPage();
            }
            else if (TestBench.Mode == 1)
            {
                iniHelper.WriteValue("System", "testbenchmode", "1");
                OneProPage();
            }
            else if (TestBench.Mode == 0)
            {
                iniHelper.WriteValue("System", "testbenchmode", "0");
                ThrProPage();
            }
            else if (TestBench.Mode == 3)
            {
                iniHelper.WriteValue("System", "testbenchmode", "3");
                EngineProPage();
            }
            // TestBench wraps proctrol and provides proctrol2; SettingWindow receives both so its
            // settings can act on each device.
            testBench = new TestBench(proctrol);
            setting = new SettingWindow(proctrol, testBench.proctrol2);
            bool result = true;
            if (result)
            {
                // Due time 0 starts the timers at once; their callbacks run on pool threads and
                // only queue work with Dispatcher.BeginInvoke.
                timer1 = new System.Threading.Timer(SencendTask, null, 0, 1000);
                timer2 = new System.Threading.Timer(SencendTask2, null, 0, 300);
                timeFindCOM = new System.Threading.Timer(FindComTimer, null, 0, 300);

                // A DispatcherTimer rather than a pool timer, so ThroControl runs on the UI thread
                // and can read the sliders directly.
                timer3 = new DispatcherTimer();
                timer3.Interval = new TimeSpan(1000);//基本单位是100纳秒，现在定义为0.1毫秒
                timer3.Tick += new EventHandler(Timer3_Tick);
                timer3.Start();
                List<string> serPorts = proctrol.GetPortNames();
                try
                {
                    // A failure to create or load the configuration is reported with a message and
                    // not rethrown.
                    appsetting = new APPSetting("mainCfg.xml");
                    appsetting.Load();
                }
                catch
                {
                    ToolFunction.ShowMessage("Get configration Failed！");
                }
                // ComPort drives the first SearchCOM call; comPort1 and comPort2 start as the
                // remembered ports for the two slots.
                ComPort = appsetting.PortName;
                comPort1 = appsetting.PortName;
                comPort2 = appsetting.PortName2;
                try
                {
                    // Both port boxes share one list; errors while binding it are ignored.
                    comb_PortName.ItemsSource = serPorts;
                    comb_PortName2.ItemsSource = serPorts;
                }
                catch
                {

                }
                // Sets the save button text and runs the stop path of the current mode.
                DataSaveFlag = false;
                // maxSpeed keeps its default of 10000 when the key is absent.
                maxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", maxSpeed);
                // Puts every port-dependent button in its disconnected state and pauses chart
                // sampling.
                ClosePort();
                throSliderPanel.IsEnabled = false;
                slider_Throttle.IsEnabled = false;


                advanceThrottle.ActionEnable = false;
                advanceThrottle2.ActionEnable = false;
                button_AutoTest.IsEnabled = false;

                speedGrid.IsEnabled = false;
                // The speed panel stays hidden until checkBox selects speed or pull control.
                speedGrid.Visibility = Visibility.Hidden;

                // Both advanced panels share one exit handler and one lock handler, so either
                // panel toggles the lock for both devices.
                advanceThrottle.AdvanceExitEventHandler += AdvanceThrottle_AdvanceExitEventHandler;
                advanceThrottle.ThrottleLockEventHandler += AdvanceThrottle_ThrottleLockEventHandler;
                advanceThrottle2.AdvanceExitEventHandler += AdvanceThrottle_AdvanceExitEventHandler;
                advanceThrottle2.ThrottleLockEventHandler += AdvanceThrottle_ThrottleLockEventHandler;

            }
            else
            {
                this.Close();
            }
            // Starts the update program with -check when it exists next to the executable; nothing
            // happens if it is missing.
            RunExeFile(@"update\LansaNo.exe", "-check");
            // Shows the new-version icon when the update folder's version file is newer than the
            // installed one.
            CheckAndShowUpdateInfo();
            // Relative path, resolved against the working directory.
            PictureOfGif.Image = System.Drawing.Image.FromFile("Config/NewVersion.gif");
            verLabel.Content = "Ver : V" + AppVersion.ReleaseVersion;
            // 闪屏淡出后由 Splach_SplachProcessDoneEventHandler 显示主窗口（在 Window_Loaded 中隐藏）
            Splach splach = new Splach();
            splach.SplachProcessDoneEventHandler += Splach_SplachProcessDoneEventHandler;
            splach.Show();
        }

        /// <summary>
        /// 初始化为发动机百叶窗测试台模式
        /// 发动机转速，发动机四个开度测试传感器数据
        /// 发动机功率
        /// </summary>
        private void EngineProPage()
        {
            // Hides the electrical efficiency and consumption fields and shows flow, oil used and
            // vibration for the engine bench.
            spanSysFEff.Visibility = Visibility.Collapsed;
            spanMotoRate.Visibility = Visibility.Collapsed;
            spanLossMaH.Visibility = Visibility.Collapsed;
            spanLossWH.Visibility = Visibility.Collapsed;
            spanEleSpeed.Visibility = Visibility.Collapsed;
            spanMaxVibrate.Visibility = Visibility.Visible;
            spanFlow.Visibility = Visibility.Visible;
            spanUsedOil.Visibility = Visibility.Visible;

            //加没用项的行高
            spanRowEleUsed.Height = new GridLength(1);

            // Chart choices follow the same split: speed and efficiency charts hidden, flow, oil
            // and vibration charts offered.
            check_RSpeed.Visibility = Visibility.Collapsed;
            check_MotoEfficiency.Visibility = Visibility.Collapsed;
            check_SysPowerEffect.Visibility = Visibility.Collapsed;

            check_Flow.Visibility = Visibility.Visible;
            check_OilUsed.Visibility = Visibility.Visible;
            check_MaxVibrate.Visibility = Visibility.Visible;

            // Engine mode uses one port, so the second port selector is collapsed.
            ShowCOM2(false);
        }
        /// <summary>
        /// Double-machine layout: the two-column data panel with the 1 and 2 suffixed labels, and
        /// the second port selector.
        /// </summary>
        private void DoubleProPage()
        {
            Rdata_Doub.Visibility = Visibility.Visible;
            Rdata_One.Visibility = Visibility.Collapsed;
            ShowCOM2();
        }

        /// <summary>
        /// Single-device layout with one port selector; in AUTOMATIC run mode it also shows the
        /// output power and propeller and overall efficiency fields.
        /// </summary>
        private void OneProPage()
        {
            Rdata_Doub.Visibility = Visibility.Collapsed;
            Rdata_One.Visibility = Visibility.Visible;
            if (deviceRunMode == (int)Const.DeviceRunMode.AUTOMATIC)
            {
                spanOutPutF.Visibility = Visibility.Visible;
                spanPropellerEF.Visibility = Visibility.Visible;
                spanAllEF.Visibility = Visibility.Visible;
            }
            ShowCOM2(false);
        }

        /// <summary>
        /// Layout for mode 0: one data column, both port selectors (OpenPort opens the second port
        /// as the ECU link in this mode), and the spanHFPara rows shown.
        /// </summary>
        private void ThrProPage()
        {
            Rdata_Doub.Visibility = Visibility.Collapsed;
            Rdata_One.Visibility = Visibility.Visible;
            ShowCOM2();
            // Gives the five hfth rows equal star height and spanRow a tenth of one of them.
            hfthRow1.Height = new GridLength(10, GridUnitType.Star);
            hfthRow2.Height = new GridLength(10, GridUnitType.Star);
            hfthRow3.Height = new GridLength(10, GridUnitType.Star);
            hfthRow4.Height = new GridLength(10, GridUnitType.Star);
            hfthRow5.Height = new GridLength(10, GridUnitType.Star);
            spanRow.Height = new GridLength(1, GridUnitType.Star);

            spanThro.Visibility = Visibility.Collapsed;
            span.Visibility = Visibility.Visible;

            spanHFPara1.Visibility = Visibility.Visible;
            spanHFPara2.Visibility = Visibility.Visible;
            spanHFPara3.Visibility = Visibility.Visible;
            spanHFPara4.Visibility = Visibility.Visible;
            spanHFPara5.Visibility = Visibility.Visible;
            spanHFPara6.Visibility = Visibility.Visible;
            spanHFPara7.Visibility = Visibility.Visible;
            spanHFPara8.Visibility = Visibility.Visible;
            spanHFPara9.Visibility = Visibility.Visible;
            spanHFPara10.Visibility = Visibility.Visible;
            spanHFPara11.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the two port labels and the second port box when f is true, the default, and
        /// collapses them otherwise; device 1's box stays visible either way.
        /// </summary>
        private void ShowCOM2(bool f = true)
        {
            if (f)
            {
                port1L.Visibility = Visibility.Visible;
                port2L.Visibility = Visibility.Visible;
                comb_PortName2.Visibility = Visibility.Visible;
            }
            else
            {
                port1L.Visibility = Visibility.Collapsed;
                port2L.Visibility = Visibility.Collapsed;
                comb_PortName2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 检查licenec
        /// </summary>
        /// <returns></returns>
        private bool CheakLicences()
        {
            bool result = false;
            try
            {
                // Reads licence.LIC from the working directory; a missing file, a failed check and
                // a read error each end in a different message, and a passing check only writes to
                // the status label.
                if (File.Exists(Environment.CurrentDirectory + "//licence.LIC"))
                {
                    StreamReader reader = new StreamReader(Environment.CurrentDirectory + "//licence.LIC");
                    string verInfo = reader.ReadToEnd();
                    if (!licence.checkCode(verInfo))
                    {
                        ToolFunction.ShowMessage("License error ！");
                    }
                    else
                    {
                        ShowInfoInLabel("License Action", "", lightColor);
                    }
                }
                else
                {
                    ToolFunction.ShowMessage("Licence lose，Add licence in File menu please");
                }
            }
            catch (Exception msg)
            {
                ToolFunction.ShowMessage("License Access error！");
            }
            return result;
        }

        /// <summary>
        /// 发送油门解锁命令
        /// </summary>
        private void SendCMDThroUnLock()
        {
            // Device 1 always gets the command; device 2 only in the double-machine mode, where
            // testBench.proctrol2 is the second bench.
            proctrol.SendCmd(CMD.ThrottleUnlock);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ThrottleUnlock);
            }
        }
        /// <summary>
        /// 发送油门上锁命令
        /// </summary>
        private void SendCMDThroLock()
        {
            // The lock is sent twice, 100 ms apart, to each device that applies; Thread.Sleep
            // blocks the calling thread, so callers on the UI thread stall for that pause.
            proctrol.SendCmd(CMD.ThrottleLock);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ThrottleLock);
            }
            Thread.Sleep(100);
            proctrol.SendCmd(CMD.ThrottleLock);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ThrottleLock);
            }

        }
        /// <summary>
        /// 发送获取参数命令
        /// </summary>
        private void SendCMDPara()
        {
            // Asks each device for its parameters; SencendTask2 shows them once the connection
            // raises UpDataParaFlg.
            proctrol.SendCmd(CMD.GetPara);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.GetPara);
            }
        }

        /// <summary>
        /// 高级控制油门开锁动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdvanceThrottle_ThrottleLockEventHandler(object sender, RoutedEventArgs e)
        {
            // Unlike ThroLockBtnFunc, this flips proctrol.ThrottleLock at once instead of waiting
            // for the device to report its state, so ThroControl starts or stops sending the
            // advanced values on its next tick.
            if (proctrol.ThrottleLock)
            {
                proctrol.ThrottleLock = false;
                SendCMDThroUnLock();
                advanceThrottle.ActionEnable = true;
                advanceThrottle2.ActionEnable = true;
            }
            else
            {
                proctrol.ThrottleLock = true;
                SendCMDThroLock();
                // Zeroing the main slider also zeroes the advanced panel through
                // slider_Throttle_ValueChanged.
                slider_Throttle.Value = 0;
                advanceThrottle.ActionEnable = false;
                advanceThrottle2.ActionEnable = false;
            }
        }

        /// <summary>
        /// 退出高级控制界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdvanceThrottle_AdvanceExitEventHandler(object sender, RoutedEventArgs e)
        {
            // Restores the default 25/45/15 row split used elsewhere in the window.
            gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
            gridRow_Data.Height = new GridLength(45, GridUnitType.Star);
            gridRow_message.Height = new GridLength(15, GridUnitType.Star);
            advanceThrottle.Visibility = Visibility.Hidden;
            advanceView.Visibility = Visibility.Hidden;
            group_Control.Visibility = Visibility.Visible;

            // Carries the advanced value back to the main slider so ThroControl continues from the
            // same throttle once it reads the slider again.
            slider_Throttle.Value = advanceThrottle.ThrottleValue;
        }



        /// <summary>
        /// 隐藏闪屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Splach_SplachProcessDoneEventHandler(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Visible;
            // 主窗口可见后再弹出协议，ShowDialog 才会禁用主窗口
            ShowAgreementFrm();
        }

        /// <summary>
        /// 间隔100us
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer3_Tick(object sender, EventArgs e)
        {
            // In read mode the throttle buttons are disabled and no throttle command is sent;
            // otherwise the throttle is resent on every tick, so the device keeps receiving the
            // current value rather than only changes.
            if (proctrol.DeviceReadMode)
            {
                button_AdvanceThrottle.IsEnabled = false;
                button_ThrottleLockUnlock.IsEnabled = false;
            }
            else
            {
                ThroControl();
            }
        }

        /// <summary>
        /// Runs only while proctrol reports the throttle unlocked. With the advanced panel hidden
        /// it takes values from the auto throttle, handles its completion, then sends either a
        /// throttle or a speed command; with the panel shown it sends the two advanced values.
        /// </summary>
        private void ThroControl()
        {
            if (proctrol.ThrottleLock == false)
            {

                if (advanceThrottle.Visibility == Visibility.Hidden)
                {
                    // -1 tells SendThroSize to give device 2 the same value as device 1 unless the
                    // auto throttle supplies its own second value.
                    double throSize2 = -1;
                    if (setting.AutoThrottle.EnableState == true)
                    {
                        slider_Throttle.Value = setting.AutoThrottle.CurrentThrottle;
                        throSize2 = setting.AutoThrottle.CurrentThrottle2;
                        // The speed target is the same percentage of maxSpeed: CurrentThrottle 40
                        // with maxSpeed 10000 gives 4000.
                        slider_Speed.Value = setting.AutoThrottle.CurrentThrottle / 100.0 * maxSpeed;
                    }
                    if (setting.AutoThrottle.ProcessCompleted == true)//自动测试完成自动关闭
                    {
                        // Completion zeroes both sliders, locks locally and on the device, clears
                        // the completion flag so this runs once, stops recording and re-enables
                        // the save button.
                        slider_Throttle.Value = 0;
                        slider_Speed.Value = 0;
                        proctrol.ThrottleLock = true;
                        SendCMDThroLock();
                        setting.AutoThrottle.ProcessCompleted = false;

                        DataSaveFlag = false;
                        btn_DataFlag.IsEnabled = true;
                    }
                    // SpeedControlFlg 0 is plain throttle control, as set by checkBox; 1 and 2 are
                    // speed and pull control.
                    if (proctrol.SpeedControlFlg == 0)
                    {
                        SendThroSize(slider_Throttle.Value, throSize2);
                    }
                    else
                    {
                        if (proctrol.EditionVnum == 2)//一代1.0,1.5中转速控制
                        {
                            // The speed target is the rounded slider value. A target of 0 is sent
                            // as throttle 0 at the lowest PWM value PwmL instead of as speed 0;
                            // any other target goes out as a SetSpeed command. With another
                            // edition nothing is sent from here in speed or pull mode.
                            int targetV = Convert.ToInt32(slider_Speed.Value);
                            if (targetV == 0)
                            {
                                int pwm = proctrol.parameterData.PwmL;
                                proctrol.SendCmd(CMD.SetThrottle, 0, pwm);
                                string dbglog = "转速为零，下发油门控制：油门0，PWM值：" + pwm.ToString();
                                log4.WriteLogInfo(dbglog);
                            }
                            else
                            {
                                proctrol.SendCmd(CMD.SetSpeed, targetV);
                                string dbglog = "下发转速控制，转速量：" + targetV.ToString() + "rps";
                                log4.WriteLogInfo(dbglog);
                            }
                        }
                    }
                    

                }
                else
                {
                    // Advanced panel values go out for both devices; SendThroSize sends the second
                    // value only in the double-machine mode.
                    SendThroSize(advanceThrottle.ThrottleValue, advanceThrottle2.ThrottleValue);
                }
            }
        }
        /// <summary>
        /// 关闭主窗口，配置窗口也关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HomeView_Closed(object sender, EventArgs e)
        {
            // Closing the main window ends the whole application, so the settings window and any
            // other open windows close with it.
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// 数据刷新任务1：图像刷新
        /// </summary>
        /// <param name="state"></param>
        private void SencendTask(object state)
        {
            // Queued to the UI thread because the charts are controls. Each chart that exists gets
            // the newest pDataOld value of device 1 as series 0 and, in the double-machine mode,
            // device 2 as series 1.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (RtChartsStopFlg == false)
                {
                    if (IsChartExist("Vol"))
                    {
                        GetChart("Vol").AddPoint(index1, proctrol.pDataOld.Vol, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Vol").AddPoint(index1, testBench.proctrol2.pDataOld.Vol, 1);
                        }
                    }
                    if (IsChartExist("Current"))
                    {
                        GetChart("Current").AddPoint(index1, proctrol.pDataOld.Current, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Current").AddPoint(index1, testBench.proctrol2.pDataOld.Current, 1);
                        }
                    }
                    if (IsChartExist("Pull"))
                    {
                        GetChart("Pull").AddPoint(index1, proctrol.pDataOld.Pull, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Pull").AddPoint(index1, testBench.proctrol2.pDataOld.Pull, 1);
                        }
                    }
                    if (IsChartExist("Torque"))
                    {
                        GetChart("Torque").AddPoint(index1, proctrol.pDataOld.Torque, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Torque").AddPoint(index1, testBench.proctrol2.pDataOld.Torque, 1);
                        }
                    }
                    if (IsChartExist("Power"))
                    {
                        GetChart("Power").AddPoint(index1, proctrol.pDataOld.SysPower, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Power").AddPoint(index1, testBench.proctrol2.pDataOld.SysPower, 1);
                        }
                    }
                    if (IsChartExist("Temp"))
                    {
                        GetChart("Temp").AddPoint(index1, proctrol.pDataOld.Temp, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("Temp").AddPoint(index1, testBench.proctrol2.pDataOld.Temp, 1);
                        }
                    }
                    if (IsChartExist("RSpeed"))
                    {
                        GetChart("RSpeed").AddPoint(index1, proctrol.pDataOld.RSpeed, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("RSpeed").AddPoint(index1, testBench.proctrol2.pDataOld.RSpeed, 1);
                        }
                    }

                    if (IsChartExist("OutPutPower"))
                    {
                        GetChart("OutPutPower").AddPoint(index1, proctrol.pDataOld.MotorPower, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("OutPutPower").AddPoint(index1, testBench.proctrol2.pDataOld.MotorPower, 1);
                        }
                    }
                    if (IsChartExist("MotorRate"))
                    {
                        GetChart("MotorRate").AddPoint(index1, proctrol.pDataOld.MotorRate, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("MotorRate").AddPoint(index1, testBench.proctrol2.pDataOld.MotorRate, 1);
                        }
                    }
                    if (IsChartExist("propellerFEffect"))
                    {
                        GetChart("propellerFEffect").AddPoint(index1, proctrol.pDataOld.PropellerEffect, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("propellerFEffect").AddPoint(index1, testBench.proctrol2.pDataOld.PropellerEffect, 1);
                        }
                    }
                    if (IsChartExist("SysPowerEffect"))
                    {
                        GetChart("SysPowerEffect").AddPoint(index1, proctrol.pDataOld.SysPowerEffect, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("SysPowerEffect").AddPoint(index1, testBench.proctrol2.pDataOld.SysPowerEffect, 1);

                        }
                    }
                    if (IsChartExist("LightEleSpeed"))
                    {
                        GetChart("LightEleSpeed").AddPoint(index1, proctrol.pDataOld.LightSpeedV, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("LightEleSpeed").AddPoint(index1, testBench.proctrol2.pDataOld.LightSpeedV, 1);
                        }
                    }
                    if (IsChartExist("AS"))
                    {
                        GetChart("AS").AddPoint(index1, proctrol.pDataOld.AirSpeed, 0);
                        if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                        {
                            GetChart("AS").AddPoint(index1, testBench.proctrol2.pDataOld.AirSpeed, 1);
                        }
                    }
                    // These six charts plot device 1 only, even in the double-machine mode where
                    // AddChart created a Dev2 series.
                    if (IsChartExist("sysRateDymanic"))
                    {
                        GetChart("sysRateDymanic").AddPoint(index1, proctrol.pDataOld.SysRate_Dymanic, 0);
                    }
                    if (IsChartExist("outPutF"))
                    {
                        GetChart("outPutF").AddPoint(index1, proctrol.pDataOld.PropellerPowerDymanic, 0);
                    }
                    if (IsChartExist("propellerEfficiency"))
                    {
                        GetChart("propellerEfficiency").AddPoint(index1, proctrol.pDataOld.PropellerRate_Dymanic, 0);
                    }
                    if (IsChartExist("Flow"))
                    {
                        GetChart("Flow").AddPoint(index1, proctrol.pDataOld.Flow, 0);
                    }
                    if (IsChartExist("OilUsed"))
                    {
                        GetChart("OilUsed").AddPoint(index1, proctrol.pDataOld.OilUsed, 0);
                    }
                    if (IsChartExist("MaxVibrate"))
                    {
                        GetChart("MaxVibrate").AddPoint(index1, proctrol.pDataOld.MaxVibrate, 0);
                    }
                    // Wraps the x index after 119: 119 + 1 = 120, and 120 % 120 = 0, so it
                    // restarts at 0.
                    index1++;
                    index1 = index1 % 120;
                }
            }), null);
        }

        /// <summary>
        /// 数据刷新任务1.3：搜索设备
        /// </summary>
        /// <param name="state"></param>
        private void FindComTimer(object state)
        {
            // Runs on the UI thread every 300 ms. When SearchCOM reports a new port it is assigned
            // to a slot and the ports are refreshed through InitPortAndOpen; afterwards the two
            // connections are swapped when needed so device 1 holds the lower nonzero ProductID.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                string portname = SearchCOM();
                if (portname != "")
                {
                    this.log4.WriteErrorInfo("搜索新串口" + portname);
                    if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                    {
                        // A port already in either slot is ignored; otherwise new ports fill slot
                        // 1 then slot 2 in turn.
                        if (portname != comPort1 && portname != comPort2)
                        {
                            if (portBindFlag == 1)
                            {
                                comPort1 = portname;
                                portBindFlag = 2;
                            }
                            else
                            {
                                comPort2 = portname;
                                portBindFlag = 1;
                            }
                        }
                    }
                    else
                    {
                        // Single-device modes always take the newest port for device 1.
                        comPort1 = portname;
                    }
                    // In modes 1 and 3 this opens the port only when no answering device is
                    // connected; in the other modes it only updates the port boxes.
                    InitPortAndOpen(comPort1, comPort2);
                }

                Proctrol viewData;
                int p1Data = proctrol.parameterData.ProductID;
                int p2Data = testBench.proctrol2.parameterData.ProductID;
                // Swap rule, with 0 meaning not yet reported: p1 25 and p2 12 swap; p1 0 and p2 12
                // swap; p2 0 never swaps; p1 12 and p2 25 stay. OpenPort resets both IDs to 0, so
                // no swap happens until fresh parameters arrive.
                if (((p1Data > p2Data) && p2Data != 0) || ((p2Data != 0) && (p1Data == 0)))
                {
                    // Every holder of the two references is updated together: this window,
                    // testBench and the settings window, and the port boxes then show the swapped
                    // port names.
                    viewData = proctrol;
                    proctrol = testBench.proctrol2;
                    testBench.proctrol2 = viewData;
                    testBench.proctrol = proctrol;
                    setting.Proctrol = proctrol;
                    setting.proctrol2 = testBench.proctrol2;
                    comb_PortName.Text = proctrol.comPort.PortName;
                    comb_PortName2.Text = testBench.proctrol2.comPort.PortName;
                }
                // The instance numbers are reassigned on every tick, so after a swap the object
                // now held in proctrol is numbered 1.
                proctrol.ExampID = 1;
                testBench.proctrol2.ExampID = 2;


            }), null);
        }


        /// <summary>
        /// Returns one new port name or an empty string. The first call snapshots the port list and
        /// returns ComPort if it is listed. Later calls return a name only when the list has grown,
        /// choosing a listed name missing from the snapshot: old [COM1] and new [COM1, COM3] give
        /// COM3. Every call replaces the snapshot, so a port removed and later plugged back is
        /// reported again.
        /// </summary>
        private string SearchCOM()
        {
            string portName = "";
            List<string> portNames = proctrol.GetPortNames();
            bool foundFlag = false;
            if (OldportNames != null)
            {
                // A list of equal or smaller size is not searched, so one port removed and another
                // added between two calls is not reported.
                if (portNames.Count > OldportNames.Count)
                {
                    for (int j = 0; j < portNames.Count; j++)
                    {
                        foundFlag = false;
                        string newPortName = portNames[j];

                        for (int i = 0; i < OldportNames.Count; i++)
                        {
                            if (OldportNames[i] == newPortName)
                            {
                                foundFlag = true;
                                break;
                            }
                        }
                        // No break here: when two ports appear between calls, the later one in the
                        // list is returned and the earlier one is absorbed into the snapshot
                        // without being reported.
                        if (foundFlag == false)
                        {
                            portName = newPortName;
                        }
                    }
                    OldportNames = portNames;
                }

                else
                {
                    OldportNames = portNames;
                }
            }
            else
            {
                OldportNames = proctrol.GetPortNames();
                for (int i = 0; i < OldportNames.Count; i++)
                {
                    if (OldportNames[i] == ComPort)
                    {
                        portName = ComPort;
                    }
                }
            }

            return portName;
        }
        /// <summary>
        /// 处理状态自查界面等数据
        /// </summary>
        /// <param name="state"></param>
        private void SencendTask2(object state)
        {
            // Refreshes everything that depends on the latest data, every 300 ms on the UI thread.
            // Single-device modes fill the main labels, ECU readings, status messages, parameter
            // labels and protection checks for device 1; the double-machine mode fills the 1 and 2
            // columns, runs CommunicationStatus2 and CheckWorning2 for device 2 and shows paired
            // parameter texts.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                //串口1操作
                if (TestBench.Mode != (int)Const.DeviceMode.FourSyncDoubleMachine)
                {
                    // Labels are only refreshed while the port is open; the else branch below
                    // handles a port found closed while still marked connected.
                    if (proctrol.comPort.IsOpen)
                    {
                        label_AirSpeed.Content = proctrol.pDataOld.AirSpeed.ToString("f2");
                        label_AllEfficiency.Content = proctrol.pDataOld.SysRate_Dymanic.ToString("f2");
                        label_Current.Content = proctrol.pDataOld.Current.ToString("f2");
                        label_MotoEfficiency.Content = proctrol.pDataOld.MotorRate.ToString("f1");
                        label_OutPutF.Content = proctrol.pDataOld.PropellerPowerDymanic.ToString("f2");
                        label_OutPutPower.Content = proctrol.pDataOld.MotorPower.ToString();
                        label_Power.Content = proctrol.pDataOld.SysPower.ToString();
                        label_PowerLossMaH.Content = proctrol.pDataOld.PowerLossMaH.ToString("f2");
                        label_PowerLossWH.Content = proctrol.pDataOld.PowerLossWH.ToString("f2");
                        label_PropellerEfficiency.Content = proctrol.pDataOld.PropellerRate_Dymanic.ToString("f1");
                        label_PropellerFEffect.Content = proctrol.pDataOld.PropellerEffect.ToString("f1");
                        label_Pull.Content = proctrol.pDataOld.Pull.ToString();
                        /////////Pwm应由数据提供，而不是多算一下
                        double PWM = proctrol.pDataOld.PwmIn;
                        // While locked the throttle slider mirrors the device's input PWM reading
                        // instead of driving it; a reading of 0 or less shows as 0.
                        if (proctrol.ThrottleLock)
                        {
                            if (PWM > 0)
                            {
                                slider_Throttle.Value = PWM;
                            }
                            else
                            {
                                slider_Throttle.Value = 0;
                            }
                        }

                        label_RSpeed.Content = proctrol.pDataOld.RSpeed.ToString();
                        label_SysPowerEffect.Content = proctrol.pDataOld.SysPowerEffect.ToString("f1");
                        label_Temp.Content = proctrol.pDataOld.Temp.ToString();
                        label_Time.Content = (proctrol.pDataOld.Time1 / 10).ToString();
                        // PullSensorType 65 and above shows torque with two decimals, lower types
                        // with three.
                        if (proctrol.parameterData.PullSensorType >= 65)
                        {
                            label_Torque.Content = proctrol.pDataOld.Torque.ToString("f2");
                        }
                        else  //小螺旋
                        {
                            label_Torque.Content = proctrol.pDataOld.Torque.ToString("f3");
                        }

                        label_Vol.Content = proctrol.pDataOld.Vol.ToString("f2");
                        label_AirPressure.Content = proctrol.pDataOld.AirPressure;
                        label_EvnTemp.Content = proctrol.pDataOld.AirTemp.ToString();
                        label_AirQuality.Content = proctrol.pDataOld.AirQulity.ToString();
                        label_Humidity.Content = proctrol.pDataOld.AirHumidity.ToString();
                        label_RpmPhotoelectricity.Content = proctrol.pDataOld.LightSpeedV.ToString();
                        lab_thro.Content = proctrol.pDataOld.PwmOut.ToString();

                        label_AirPressure.Visibility = Visibility.Visible;
                        label_AirQuality.Visibility = Visibility.Visible;
                        label_Humidity.Visibility = Visibility.Visible;
                        label_RpmPhotoelectricity.Visibility = Visibility.Visible;
                        check_RpmPhotoelectricity.Visibility = Visibility.Visible;

                        label_Flow.Content = proctrol.pDataOld.Flow.ToString("f2");
                        label_UsedOil.Content = proctrol.pDataOld.OilUsed.ToString("f3");
                        label_MaxVibrate.Content = proctrol.pDataOld.MaxVibrate.ToString("f2");

                        //油门发动机台读数
                        ECUData ecuData = testBench.proctrolEcu.DataInfo;
                        // ECU readings are shown only while the last ECU packet is less than 1 s
                        // old; older data shows as zeros so a lost ECU link does not leave stale
                        // values on screen.
                        double s = MILETEC.TOOL.Tool.DateDiffToSec(DateTime.Now, ecuData.DTstamp);
                        if (s < 1.0)//最后数据不超过1s
                        {
                            labSpeed.Content = ecuData.RPM.ToString("f1");
                            labThro.Content = ecuData.ThrottleV.ToString("f2");
                            labTempMoto.Content = ecuData.TEMP_motor.ToString("f2");
                            labTempairIN.Content = ecuData.TEMP_airIN.ToString("f2");
                            labDT.Content = ecuData.DT.ToString("f2");
                            labMK.Content = ecuData.MK.ToString("f2");
                            labVOL.Content = ecuData.Vol.ToString("f2");
                            labAirPress.Content = ecuData.Air_Press.ToString("f4");
                            labAimSpeed.Content = ecuData.AimSpeed.ToString("f0");
                            labPWM.Content = ecuData.PWM.ToString("f2");
                            labStatus.Content = ecuData.Status.ToString("f0");
                        }
                        else
                        {
                            labSpeed.Content = "0";
                            labThro.Content = "0";
                            labTempMoto.Content = "0";
                            labTempairIN.Content = "0";
                            labDT.Content = "0";
                            labMK.Content = "0";
                            labVOL.Content = "0";
                            labAirPress.Content = "0";
                            labAimSpeed.Content = "0";
                            labPWM.Content = "0";
                            labStatus.Content = "0";
                        }

                        // The device status message is acted on only while the device counts as
                        // connected; CommunicationStatus also makes the connect and disconnect UI
                        // changes as a side effect.
                        if (CommunicationStatus())
                        {
                            switch ((CurrentStatu)proctrol.pDataOld.DeviceStatuMessage)
                            {
                                case CurrentStatu.CmdRecivied:
                                    {
                                        break;
                                    }
                                case CurrentStatu.None:
                                    {
                                        // Shows the collecting message unless the label currently
                                        // holds the disconnect notice, which this case never
                                        // overwrites.
                                        string msgStr = label_message.Content.ToString();
                                        if (msgStr != "设备已断开" && msgStr != "Device disconnected")
                                        {
                                            string infoStr = "数据采集中";
                                            if (!GlobalClass.IsChinese)
                                            {
                                                infoStr = "Data collecting";
                                            }
                                            ShowInfoInLabel(infoStr);
                                        }
                                        break;
                                    }
                                case CurrentStatu.ParameterSet:
                                    {
                                        string infoStr = "参数已更新";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Parameters updated";
                                        }
                                        ShowInfoInLabel(infoStr);
                                        break;
                                    }
                                case CurrentStatu.ThrottleLocked:
                                    {
                                        // The device's reported lock drives the panel:
                                        // ThroLocked_Monitor relocks the UI and the auto throttle
                                        // is switched off and ended.
                                        ThroLocked_Monitor = true;
                                        proctrol.ThrottleLock = true;
                                        if (null != setting)
                                        {
                                            setting.AutoThrottle.EnableState = false;
                                            setting.AutoThrottle.AutoThrottleEnd(false);
                                            button_AdvanceThrottle.IsEnabled = true;
                                        }
                                        break;
                                    }
                                case CurrentStatu.ThrottleUnlocked:
                                    {

                                        // A reported unlock enables the throttle controls;
                                        // ThroControl starts sending on its next tick because
                                        // ThrottleLock is now false.
                                        ThroLocked_Monitor = false;
                                        proctrol.ThrottleLock = false;
                                        break;
                                    }
                                case CurrentStatu.RefuseCmd:
                                    {
                                        string infoStr = "命令被拒绝";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Command is denied";
                                        }
                                        ShowInfoInLabel(infoStr);
                                        break;
                                    }
                                case CurrentStatu.RefuseParameter:
                                    {
                                        string infoStr = "命令被拒绝";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Command is denied";
                                        }
                                        ShowInfoInLabel(infoStr);
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                        // The pause button is usable only while data is arriving.
                        if (connectFlg)
                        {
                            button_StopContinue.IsEnabled = true;
                        }
                        else
                        {
                            button_StopContinue.IsEnabled = false;
                        }
                        string errText;
                        // Any error text from the device is appended, so the message box keeps a
                        // running history.
                        errText = proctrol.GetErrStatu();
                        if (errText != null)
                        {

                            text_Message.Text += errText;
                        }
                        // Handled once per parameter report: the flag is cleared first, then
                        // versions, sensor types and ID are shown and pushed to the settings
                        // window and to the advanced panel's PWM range.
                        if (proctrol.UpDataParaFlg)
                        {
                            proctrol.UpDataParaFlg = false;
                            // DynamicTest 0 gives the G prefix and any other value S; SoftVerson
                            // 12 with DynamicTest 0 shows METS-G-V12.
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
                            // A sensor type without a case leaves the label unchanged here, unlike
                            // GetCurrentSensorType, which shows the number.
                            switch ((CurrentSensorType)proctrol.parameterData.CurrentSensorType)
                            {
                                case CurrentSensorType.Sensor100U:
                                    {
                                        label_CurrentType.Content = "100";
                                        break;
                                    }
                                case CurrentSensorType.Sensor150U:
                                    {
                                        label_CurrentType.Content = "150";
                                        break;
                                    }
                                case CurrentSensorType.Sensor200U:
                                    {
                                        label_CurrentType.Content = "200";
                                        break;
                                    }
                                case CurrentSensorType.Sensor300A:
                                    {
                                        label_CurrentType.Content = "300";
                                        break;
                                    }
                                case CurrentSensorType.Sensor400A:
                                    {
                                        label_CurrentType.Content = "400";
                                        break;
                                    }
                                case CurrentSensorType.Sensor500A:
                                    {
                                        label_CurrentType.Content = "500";
                                        break;
                                    }
                                case CurrentSensorType.Sensor50U:
                                    {
                                        label_CurrentType.Content = "50";
                                        break;
                                    }
                            }

                            label_PullType.Content = proctrol.parameterData.PullSensorType;

                            label_ID.Content = proctrol.parameterData.ProductID;
                            setting.UpdataParameter();
                            // The advanced panel's PWM range follows the device so its percentage
                            // maps onto the same pulse widths SendThroSize uses.
                            advanceThrottle.PwmH = proctrol.parameterData.PwmH;
                            advanceThrottle.PwmL = proctrol.parameterData.PwmL;
                            string infoStr = "参数已更新";
                            if (!GlobalClass.IsChinese)
                            {
                                infoStr = "Parameters updated";
                            }
                            ShowInfoInLabel(infoStr);
                            // A changed ProductID is adopted into licence.Id in InnerMode and
                            // reported as a licence error otherwise; the check runs once per
                            // parameter report.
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
                        // An auto test that ended on its own, seen as EnableState false while
                        // autoTestFlag is still set, restores the auto test button and re-enables
                        // the advanced panel button.
                        if (!setting.AutoThrottle.EnableState && autoTestFlag)
                        {
                            button_AutoTest.Content = StringResource.btn_AutoTest;
                            button_AdvanceThrottle.IsEnabled = true;
                            autoTestFlag = false;
                        }
                        // Protection checks for device 1 run on every tick while its port is open.
                        CheckWorning();
                    }
                    else
                    {
                        // The port is closed while still marked connected; ClosePort resets the
                        // buttons and comConnected, so this runs once.
                        if (comConnected)
                        {
                            ClosePort();
                        }
                    }
                }
                //串口2操作
                else if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                {

                    if (proctrol.comPort.IsOpen)
                    {
                        /////////Pwm应由数据提供，而不是多算一下
                        double PWM = proctrol.pDataOld.PwmIn;
                        // Same PWM mirroring as in the single-device path.
                        if (proctrol.ThrottleLock)
                        {
                            if (PWM > 0)
                            {
                                slider_Throttle.Value = PWM;
                            }
                            else
                            {
                                slider_Throttle.Value = 0;
                            }
                        }

                        // Device 1 values go to the 1 suffixed column here; the environment labels
                        // further down come from device 1 only.
                        label_Pull1.Content = proctrol.pDataOld.Pull.ToString();
                        if (proctrol.parameterData.PullSensorType >= 65)
                        {
                            label_Torque1.Content = proctrol.pDataOld.Torque.ToString("f2");
                        }
                        else  //小螺旋
                        {
                            label_Torque1.Content = proctrol.pDataOld.Torque.ToString("f3");
                        }

                        label_Vol1.Content = proctrol.pDataOld.Vol.ToString("f2");
                        label_Current1.Content = proctrol.pDataOld.Current.ToString("f2");
                        label_Temp1.Content = proctrol.pDataOld.Temp.ToString();
                        label_RSpeed1.Content = proctrol.pDataOld.RSpeed.ToString();
                        label_RpmPhotoelectricity1.Content = proctrol.pDataOld.LightSpeedV.ToString();

                        label_Power1.Content = proctrol.pDataOld.SysPower.ToString();
                        label_OutPutPower1.Content = proctrol.pDataOld.MotorPower.ToString();
                        label_MotoEfficiency1.Content = proctrol.pDataOld.MotorRate.ToString("f1");
                        label_PropellerFEffect1.Content = proctrol.pDataOld.PropellerEffect.ToString("f1");
                        label_SysPowerEffect1.Content = proctrol.pDataOld.SysPowerEffect.ToString("f1");
                        label_PowerLossMaH1.Content = proctrol.pDataOld.PowerLossMaH.ToString("f2");
                        label_PowerLossWH1.Content = proctrol.pDataOld.PowerLossWH.ToString("f2");


                        label_AirSpeed.Content = proctrol.pDataOld.AirSpeed.ToString("f2");
                        label_AirPressure.Content = proctrol.pDataOld.AirPressure;
                        label_EvnTemp.Content = proctrol.pDataOld.AirTemp.ToString();
                        label_AirQuality.Content = proctrol.pDataOld.AirQulity.ToString();
                        label_Humidity.Content = proctrol.pDataOld.AirHumidity.ToString();

                        label_Time.Content = (proctrol.pDataOld.Time1 / 10).ToString();
                        if (CommunicationStatus())
                        {
                            switch ((CurrentStatu)proctrol.pDataOld.DeviceStatuMessage)
                            {
                                case CurrentStatu.CmdRecivied:
                                    {
                                        break;
                                    }
                                case CurrentStatu.None:
                                    {
                                        string msgStr = label_message.Content.ToString();
                                        if (msgStr != "设备已断开" && msgStr != "Device disconnected")
                                        {
                                            string infoStr = "数据采集中";
                                            if (!GlobalClass.IsChinese)
                                            {
                                                infoStr = "Data collecting";
                                            }
                                            ShowInfoInLabel(infoStr);
                                        }
                                        break;
                                    }
                                case CurrentStatu.ParameterSet:
                                    {
                                        string infoStr = "参数已更新";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Parameters updated";
                                        }
                                        ShowInfoInLabel(infoStr);
                                        break;
                                    }
                                case CurrentStatu.ThrottleLocked:
                                    {
                                        ThroLocked_Monitor = true;
                                        proctrol.ThrottleLock = true;
                                        if (null != setting)
                                        {
                                            setting.AutoThrottle.EnableState = false;
                                            setting.AutoThrottle.AutoThrottleEnd(false);
                                            button_AdvanceThrottle.IsEnabled = true;
                                        }
                                        break;
                                    }
                                case CurrentStatu.ThrottleUnlocked:
                                    {
                                        ThroLocked_Monitor = false;
                                        proctrol.ThrottleLock = false;
                                        break;
                                    }
                                case CurrentStatu.RefuseCmd:
                                    {
                                        string infoStr = "命令被拒绝";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Command is denied";
                                        }
                                        // In this path refused commands are shown in the warning
                                        // color with a D1 prefix.
                                        ShowInfoInLabel(infoStr, "D1", lightColor);
                                        break;
                                    }
                                case CurrentStatu.RefuseParameter:
                                    {
                                        string infoStr = "命令被拒绝";
                                        if (!GlobalClass.IsChinese)
                                        {
                                            infoStr = "Command is denied";
                                        }
                                        ShowInfoInLabel(infoStr, "D1", lightColor);
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                        if (connectFlg)
                        {
                            button_StopContinue.IsEnabled = true;
                        }
                        else
                        {
                            button_StopContinue.IsEnabled = false;
                        }
                        string errText;
                        errText = proctrol.GetErrStatu();
                        if (errText != null)
                        {
                            text_Message.Text += errText;
                        }
                        if (proctrol.UpDataParaFlg)
                        {
                            proctrol.UpDataParaFlg = false;
                            // The texts are also kept in fields so the paired labels at the end of
                            // this method can combine them with device 2's.
                            if (proctrol.parameterData.DynamicTest == 0)
                            {
                                softV = "METS-G-V" + proctrol.parameterData.SoftVerson.ToString();
                                hardV = "METH-G-V" + proctrol.parameterData.HardWareVerson.ToString();
                            }
                            else
                            {
                                softV = "METS-S-V" + proctrol.parameterData.SoftVerson.ToString();
                                hardV = "METH-S-V" + proctrol.parameterData.HardWareVerson.ToString();
                            }
                            pullType = proctrol.parameterData.PullSensorType.ToString();
                            productID = proctrol.parameterData.ProductID.ToString();
                            currentSensorType = GetCurrentSensorType(proctrol.parameterData.CurrentSensorType);


                            label_CurrentType.Content = currentSensorType;
                            label_PullType.Content = pullType;
                            label_ID.Content = productID;
                            label_SoftVersion.Content = softV;
                            label_HardVersion.Content = hardV;
                            setting.UpdataParameter();
                            advanceThrottle.PwmH = proctrol.parameterData.PwmH;
                            advanceThrottle.PwmL = proctrol.parameterData.PwmL;
                            string infoStr = "参数已更新";
                            if (!GlobalClass.IsChinese)
                            {
                                infoStr = "Parameters updated";
                            }
                            ShowInfoInLabel(infoStr);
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
                        if (!setting.AutoThrottle.EnableState && autoTestFlag)
                        {
                            button_AutoTest.Content = StringResource.btn_AutoTest;
                            button_AdvanceThrottle.IsEnabled = true;
                            autoTestFlag = false;
                        }
                        CheckWorning();
                    }
                    else
                    {
                        if (comConnected)
                        {
                            ClosePort();
                        }
                    }

                    // Device 2 is handled only while its port is open.
                    if (testBench.proctrol2.comPort.IsOpen)
                    {
                        CommunicationStatus2();
                        // Until device 2 sends data its labels read 0 and its data is replaced by
                        // a fresh ProctrolData20 object, so charts and CheckWorning2 no longer see
                        // the values from before the loss.
                        if (!connectFlg2)
                        {
                            label_Pull2.Content = "0";
                            label_Torque2.Content = "0";
                            label_Vol2.Content = "0";
                            label_Current2.Content = "0";
                            label_Temp2.Content = "0";
                            label_RSpeed2.Content = "0";
                            label_RpmPhotoelectricity2.Content = "0";

                            label_Power2.Content = "0";
                            label_OutPutPower2.Content = "0";
                            label_MotoEfficiency2.Content = "0";
                            label_PropellerFEffect2.Content = "0";
                            label_SysPowerEffect2.Content = "0";
                            label_PowerLossMaH2.Content = "0";
                            label_PowerLossWH2.Content = "0";
                            testBench.proctrol2.pDataOld = new ProctrolData20();

                        }
                        else
                        {
                            label_Pull2.Content = testBench.proctrol2.pDataOld.Pull.ToString();
                            if (testBench.proctrol2.parameterData.PullSensorType >= 65)
                            {
                                label_Torque2.Content = testBench.proctrol2.pDataOld.Torque.ToString("f2");
                            }
                            else  //小螺旋
                            {
                                label_Torque2.Content = testBench.proctrol2.pDataOld.Torque.ToString("f3");
                            }

                            label_Vol2.Content = testBench.proctrol2.pDataOld.Vol.ToString("f2");
                            label_Current2.Content = testBench.proctrol2.pDataOld.Current.ToString("f2");
                            label_Temp2.Content = testBench.proctrol2.pDataOld.Temp.ToString();
                            label_RSpeed2.Content = testBench.proctrol2.pDataOld.RSpeed.ToString();
                            label_RpmPhotoelectricity2.Content = testBench.proctrol2.pDataOld.LightSpeedV.ToString();

                            label_Power2.Content = testBench.proctrol2.pDataOld.SysPower.ToString();
                            label_OutPutPower2.Content = testBench.proctrol2.pDataOld.MotorPower.ToString();
                            label_MotoEfficiency2.Content = testBench.proctrol2.pDataOld.MotorRate.ToString("f1");
                            label_PropellerFEffect2.Content = testBench.proctrol2.pDataOld.PropellerEffect.ToString("f1");
                            label_SysPowerEffect2.Content = testBench.proctrol2.pDataOld.SysPowerEffect.ToString("f1");
                            label_PowerLossMaH2.Content = testBench.proctrol2.pDataOld.PowerLossMaH.ToString("f2");
                            label_PowerLossWH2.Content = testBench.proctrol2.pDataOld.PowerLossWH.ToString("f2");

                        }
                        // licence.Ids2 follows device 2's ProductID without the InnerMode check
                        // applied to device 1.
                        if (licence.Ids2 != testBench.proctrol2.parameterData.ProductID.ToString())
                        {
                            licence.Ids2 = testBench.proctrol2.parameterData.ProductID.ToString();
                        }
                        // Device 2 parameter texts are stored without the G or S prefix used for
                        // device 1.
                        if (testBench.proctrol2.UpDataParaFlg)
                        {
                            testBench.proctrol2.UpDataParaFlg = false;
                            softV2 = testBench.proctrol2.parameterData.SoftVerson.ToString();
                            hardV2 = testBench.proctrol2.parameterData.HardWareVerson.ToString();
                            currentSensorType2 = GetCurrentSensorType(testBench.proctrol2.parameterData.CurrentSensorType);
                            pullType2 = testBench.proctrol2.parameterData.PullSensorType.ToString();
                            productID2 = testBench.proctrol2.parameterData.ProductID.ToString();
                            label_CurrentType.Content = currentSensorType + "," + currentSensorType2;
                            label_PullType.Content = pullType + "," + pullType2;
                            label_ID.Content = productID + "," + productID2;
                            label_SoftVersion.Content = softV + "," + softV2;
                            label_HardVersion.Content = hardV + "," + hardV2;
                            advanceThrottle2.PwmH = testBench.proctrol2.parameterData.PwmH;
                            advanceThrottle2.PwmL = testBench.proctrol2.parameterData.PwmL;
                        }
                        CheckWorning2();
                    }
                    // Once device 2 has reported, the paired texts are rewritten on every tick,
                    // which also replaces the device-1-only texts written by a device 1 parameter
                    // update in the same tick.
                    if (pullType2 != "")
                    {
                        label_CurrentType.Content = currentSensorType + "," + currentSensorType2;
                        label_PullType.Content = pullType + "," + pullType2;
                        label_ID.Content = productID + "," + productID2;
                        label_SoftVersion.Content = softV + "," + softV2;
                        label_HardVersion.Content = hardV + "," + hardV2;
                    }
                }
                // The two buttons that set DianCaiFlag are enabled only while the port is open and
                // DianCaiFlag is not set.
                if (proctrol.comPort.IsOpen)
                {
                    UpdateDiancaiBtnState(!proctrol.DianCaiFlag);
                }
                else
                {
                    UpdateDiancaiBtnState(false);
                }
            }), null);
        }
        /// <summary>
        /// Sets both buttons together so they are never out of step.
        /// </summary>
        private void UpdateDiancaiBtnState(bool f)
        {
            btn_NewPointColl.IsEnabled = f;
            btn_PointColl.IsEnabled = f;
        }
        /// <summary>
        /// Maps a sensor type id to its display text; every path assigns the string, so an id that
        /// matches no case comes back as its decimal digits.
        /// </summary>
        private string GetCurrentSensorType(ushort typeID)
        {
            string currentSensorStr = "333";
            switch ((CurrentSensorType)typeID)
            {
                case CurrentSensorType.Sensor100U:
                    {
                        currentSensorStr = "100";
                        break;
                    }
                case CurrentSensorType.Sensor150U:
                    {
                        currentSensorStr = "150";
                        break;
                    }
                case CurrentSensorType.Sensor200U:
                    {
                        currentSensorStr = "200";
                        break;
                    }
                case CurrentSensorType.Sensor300A:
                    {
                        currentSensorStr = "300";
                        break;
                    }
                case CurrentSensorType.Sensor400A:
                    {
                        currentSensorStr = "400";
                        break;
                    }
                case CurrentSensorType.Sensor500A:
                    {
                        currentSensorStr = "500";
                        break;
                    }
                case CurrentSensorType.Sensor50U:
                    {
                        currentSensorStr = "50";
                        break;
                    }
                default:
                    currentSensorStr = typeID.ToString();
                    break;
            }
            return currentSensorStr;
        }
        /// <summary>
        /// Consumes proctrol.DataRecvFlg once per tick. The first tick with data after a loss
        /// enables the data buttons and resumes charts. More than 10 ticks in a row without data,
        /// about 3.3 s at 300 ms, declares the device gone. Returns false only on the tick that
        /// declares the loss; ticks still counting toward it return true.
        /// </summary>
        private bool CommunicationStatus()
        {
            bool comStatus = true;
            if (proctrol.DataRecvFlg)
            {
                // Clearing the flag here means the next tick sees it set only if more data arrived
                // in between.
                proctrol.DataRecvFlg = false;
                if (connectFlg == false)
                {
                    string infoStr = "设备已连接";
                    if (!GlobalClass.IsChinese)
                    {
                        infoStr = "Device is Connected";
                    }
                    ShowInfoInLabel(infoStr);
                    connectFlg = true;
                    button_ThrottleLockUnlock.IsEnabled = true;
                    btn_DataFlag.IsEnabled = true;
                    button_ClearPull.IsEnabled = true;
                    button_ClearAirSpeed.IsEnabled = true;
                    button_ClearPowerLoss.IsEnabled = true;
                    btn_CleareleCurr.IsEnabled = true;
                    button_AdvanceThrottle.IsEnabled = true;
                    RtChartsStopFlg = false;
                }
                disConnectTimes = 0;
            }
            else
            {
                disConnectTimes++;
                if (disConnectTimes > 10)
                {
                    // The count restarts, so while the device stays silent the disconnect handling
                    // repeats every 11 ticks.
                    disConnectTimes = 0;
                    string infoStr = "设备已断开";
                    if (!GlobalClass.IsChinese)
                    {
                        infoStr = "Device disconnected";
                    }
                    ShowInfoInLabel(infoStr);
                    button_connect.IsEnabled = true;
                    button_ThrottleLockUnlock.IsEnabled = false;
                    DataSaveFlag = false;
                    slider_Throttle.Value = 0;
                    slider_Throttle.IsEnabled = false;
                    throSliderPanel.IsEnabled = false;
                    speedGrid.IsEnabled = false;
                    advanceThrottle.ActionEnable = false;
                    advanceThrottle2.ActionEnable = false;
                    button_AdvanceThrottle.IsEnabled = false;
                    btn_DataFlag.IsEnabled = false;
                    button_ClearPull.IsEnabled = false;
                    button_ClearAirSpeed.IsEnabled = false;
                    button_ClearPowerLoss.IsEnabled = false;
                    btn_CleareleCurr.IsEnabled = false;
                    RtChartsStopFlg = true;
                    button_AutoTest.IsEnabled = false;
                    setting.SetParaEnable = true;
                    // Local lock only; the throttle controls are disabled above and ThroControl
                    // stops sending.
                    proctrol.ThrottleLock = true;
                    if (null != setting)
                    {
                        setting.AutoThrottle.EnableState = false;
                    }
                    connectFlg = false;
                    comStatus = false;
                }
            }
            return comStatus;
        }
        /// <summary>
        /// Same counting for device 2, but a loss only changes connectFlg2 and the status label;
        /// the throttle and buttons are left as they are.
        /// </summary>
        private bool CommunicationStatus2()
        {
            bool comStatus = true;
            if (testBench.proctrol2.DataRecvFlg)
            {
                testBench.proctrol2.DataRecvFlg = false;
                if (connectFlg2 == false)
                {
                    string infoStr = "设备已连接";
                    if (!GlobalClass.IsChinese)
                    {
                        infoStr = "Device is Connected";
                    }
                    ShowInfoInLabel(infoStr, "D2 ");
                    connectFlg2 = true;
                }
                disConnectTimes2 = 0;
            }
            else
            {
                disConnectTimes2++;
                if (disConnectTimes2 > 10)
                {
                    disConnectTimes2 = 0;
                    string infoStr = "设备已断开";
                    if (!GlobalClass.IsChinese)
                    {
                        infoStr = "Device disconnected";
                    }
                    ShowInfoInLabel(infoStr, "D2 ", lightColor);
                    connectFlg2 = false;
                    comStatus = false;
                }
            }
            return comStatus;
        }
        /// <summary>
        /// Writes to the single status label; addinfoStr is a prefix, so ("Device disconnected",
        /// "D2 ") shows "D2 Device disconnected". A null color means the normal system text color.
        /// </summary>
        private void ShowInfoInLabel(string infoStr, string addinfoStr = "", SolidColorBrush colors = null)
        {
            if (colors == null)
            {
                colors = SystemColors.ControlTextBrush;
            }
            label_message.Foreground = colors;
            label_message.Content = addinfoStr + infoStr;
        }
        /// <summary>
        /// 创建曲线显示界面
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xtitle"></param>
        /// <param name="ytitle"></param>
        /// <param name="chartTitle"></param>
        private void AddChart(string name, string xtitle, string ytitle, string chartTitle)
        {
            // Charts are found later by Name, so name must match the strings SencendTask and
            // checkChartUnchecked use.
            METV5.ChartView.RTChart chart = new METV5.ChartView.RTChart();
            chart.Name = name;
            stackPanel_Chart.Children.Add(chart);

            // Up to three charts share the window height while each would stay taller than 170:
            // Height 900 with two charts passes (900 - 200) / 2 = 350 and sets each to (900 - 210)
            // / 2 = 345. A fourth chart, or a window too short, sets every chart to 200.
            int count = stackPanel_Chart.Children.Count;
            //布局组分配，4个一组动态分配
            if (count < 4 && (this.Height - 200) / count > 170)
            {
                foreach (RTChart item in stackPanel_Chart.Children)
                {
                    item.Height = (this.Height - 210) / count;
                }
            }
            else
            {
                foreach (RTChart item in stackPanel_Chart.Children)
                {
                    item.Height = 200;
                }
            }

            chart.SetTitle(xtitle, ytitle);
            chart.Margin = new Thickness(3, 1, 3, 1);
            chart.Title = chartTitle;
            // Double-machine charts get two series, Dev1 at index 0 and Dev2 at index 1, matching
            // the series indexes SencendTask passes; other modes get one series named after the y
            // title.
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                chart.AddSerise("Dev1", 0);
                chart.AddSerise("Dev2", 1);
            }
            else
            {
                chart.AddSerise(ytitle, 0);
            }
        }
        /// <summary>
        /// 移除界面
        /// </summary>
        /// <param name="name"></param>
        private void RemoveChart(string name)
        {
            // Resizes the remaining charts by the same rule, here using Height - 200 for the size.
            // After the last chart is removed count is 0 and the loops run over no children, so
            // nothing changes.
            METV5.ChartView.RTChart chart = GetChart(name);
            if (chart != null)
            {
                stackPanel_Chart.Children.Remove(chart);
                int count = stackPanel_Chart.Children.Count;
                //布局组分配，4个一组动态分配
                if (count < 4 && (this.Height - 200) / count > 170)
                {
                    foreach (RTChart item in stackPanel_Chart.Children)
                    {
                        item.Height = (this.Height - 200) / count;
                    }
                }
                else
                {
                    foreach (RTChart item in stackPanel_Chart.Children)
                    {
                        item.Height = 200;
                    }
                }
            }
        }
        /// <summary>
        /// 获取图像界面
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private METV5.ChartView.RTChart GetChart(string name)
        {
            // Linear search by Name; returns the first match or null.
            foreach (RTChart item in stackPanel_Chart.Children)
            {
                if (item.Name == name)
                    return item;
            }
            return null;
        }
        /// <summary>
        /// 判断有无某个界面存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool IsChartExist(string name)
        {
            // Same search as GetChart, reduced to a yes or no.
            foreach (RTChart item in stackPanel_Chart.Children)
            {
                if (item.Name == name)
                    return true;
            }
            return false;
        }



        /// <summary>
        /// 自定义界面生成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkChartChecked(object sender, RoutedEventArgs e)
        {
            // Maps each checkbox name to a chart name and title; some names differ, such as
            // check_MotoEfficiency to MotorRate and check_RpmPhotoelectricity to LightEleSpeed. A
            // chart already present is not added twice, and unlisted box names are ignored.
            CheckBox chk = (CheckBox)sender;
            switch (chk.Name)
            {
                case "check_Vol":
                    {
                        if (!IsChartExist("Vol"))
                        {
                            // The y title is the localized quantity name plus its unit; the x axis
                            // is always titled t.
                            string ytitle = StringResource.chart_Vol + ": V";
                            string titletex = StringResource.chart_Vol + " " + StringResource.chartMoniter;
                            AddChart("Vol", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Current":
                    {
                        if (!IsChartExist("Current"))
                        {
                            string ytitle = StringResource.chart_Curr + ": A";
                            string titletex = StringResource.chart_Curr + " " + StringResource.chartMoniter;
                            AddChart("Current", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Pull":
                    {
                        if (!IsChartExist("Pull"))
                        {
                            string ytitle = StringResource.chart_Pull + ": gf";
                            string titletex = StringResource.chart_Pull + " " + StringResource.chartMoniter;
                            AddChart("Pull", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Torque":
                    {
                        if (!IsChartExist("Torque"))
                        {
                            string ytitle = StringResource.chart_Torque + ": N*m";
                            string titletex = StringResource.chart_Torque + " " + StringResource.chartMoniter;
                            AddChart("Torque", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Power":
                    {
                        if (!IsChartExist("Power"))
                        {
                            string ytitle = StringResource.chart_Power + ": W";
                            string titletex = StringResource.chart_Power + " " + StringResource.chartMoniter;
                            AddChart("Power", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Temp":
                    {
                        if (!IsChartExist("Temp"))
                        {
                            string ytitle = StringResource.chart_Temp + ": ℃";
                            string titletex = StringResource.chart_Temp + " " + StringResource.chartMoniter;
                            AddChart("Temp", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_RSpeed":
                    {
                        if (!IsChartExist("RSpeed"))
                        {
                            string ytitle = StringResource.m_ele_RPM + ": RPM";
                            string titletex = StringResource.m_ele_RPM + " " + StringResource.chartMoniter;
                            AddChart("RSpeed", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_AS":
                    {
                        if (!IsChartExist("AS"))
                        {
                            string ytitle = StringResource.Airspeed + ": m/s";
                            string titletex = StringResource.Airspeed + " " + StringResource.chartMoniter;
                            AddChart("AS", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_MotoEfficiency":
                    {
                        if (!IsChartExist("MotorRate"))
                        {
                            string ytitle = StringResource.chart_motoRate + ": %";
                            string titletex = StringResource.chart_motoRate + " " + StringResource.chartMoniter;
                            AddChart("MotorRate", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_propellerFEffect":
                    {
                        if (!IsChartExist("propellerFEffect"))
                        {
                            string ytitle = StringResource.chart_proEffect + ": gf/W";
                            string titletex = StringResource.chart_proEffect + " " + StringResource.chartMoniter;
                            AddChart("propellerFEffect", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_OutPutPower":
                    {
                        if (!IsChartExist("OutPutPower"))
                        {
                            string ytitle = StringResource.chart_motoPower + ": W";
                            string titletex = StringResource.chart_motoPower + " " + StringResource.chartMoniter;
                            AddChart("OutPutPower", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_SysPowerEffect":
                    {
                        if (!IsChartExist("SysPowerEffect"))
                        {
                            string ytitle = StringResource.chart_sysEffect + ": gf/W";
                            string titletex = StringResource.chart_sysEffect + " " + StringResource.chartMoniter;
                            AddChart("SysPowerEffect", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_allEfficiency":
                    {
                        if (!IsChartExist("sysRateDymanic"))
                        {
                            string ytitle = StringResource.chart_outRate + ": %";
                            string titletex = StringResource.chart_outRate + " " + StringResource.chartMoniter;
                            AddChart("sysRateDymanic", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_outPutF":
                    {
                        if (!IsChartExist("outPutF"))
                        {
                            string ytitle = StringResource.chart_outPower + ": W";
                            string titletex = StringResource.chart_outPower + " " + StringResource.chartMoniter;
                            AddChart("outPutF", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_propellerEfficiency":
                    {
                        if (!IsChartExist("propellerEfficiency"))
                        {
                            string ytitle = StringResource.chart_proRate + ": %";
                            string titletex = StringResource.chart_proRate + " " + StringResource.chartMoniter;
                            AddChart("propellerEfficiency", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_RpmPhotoelectricity":
                    {
                        if (!IsChartExist("LightEleSpeed"))
                        {
                            string ytitle = StringResource.chart_optRPM + ": RPM";
                            string titletex = StringResource.chart_optRPM + " " + StringResource.chartMoniter;
                            AddChart("LightEleSpeed", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_Flow":
                    {
                        if (!IsChartExist("Flow"))
                        {
                            string ytitle = StringResource.check_Flow + ": ml/min";
                            string titletex = StringResource.check_Flow + " " + StringResource.chartMoniter;
                            AddChart("Flow", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_OilUsed":
                    {
                        if (!IsChartExist("OilUsed"))
                        {
                            string ytitle = StringResource.check_OilUsed + ": L";
                            string titletex = StringResource.check_OilUsed + " " + StringResource.chartMoniter;
                            AddChart("OilUsed", "t", ytitle, titletex);
                        }
                        break;
                    }
                case "check_MaxVibrate":
                    {
                        if (!IsChartExist("MaxVibrate"))
                        {
                            string ytitle = StringResource.check_MaxVibrate + ": mm/s";
                            string titletex = StringResource.check_MaxVibrate + " " + StringResource.chartMoniter;
                            AddChart("MaxVibrate", "t", ytitle, titletex);
                        }
                        break;
                    }
            }
        }

        private void checkChartUnchecked(object sender, RoutedEventArgs e)
        {
            // Mirror of checkChartChecked: uses the same box-to-chart name mapping and removes the
            // chart if present.
            CheckBox chk = (CheckBox)sender;
            switch (chk.Name)
            {
                case "check_Vol":
                    {
                        if (IsChartExist("Vol"))
                        {
                            RemoveChart("Vol");
                        }
                        break;
                    }
                case "check_Current":
                    {
                        if (IsChartExist("Current"))
                        {
                            RemoveChart("Current");
                        }
                        break;
                    }
                case "check_Pull":
                    {
                        if (IsChartExist("Pull"))
                        {
                            RemoveChart("Pull");
                        }
                        break;
                    }
                case "check_Torque":
                    {
                        if (IsChartExist("Torque"))
                        {
                            RemoveChart("Torque");
                        }
                        break;
                    }
                case "check_Power":
                    {
                        if (IsChartExist("Power"))
                        {
                            RemoveChart("Power");
                        }
                        break;
                    }
                case "check_Temp":
                    {
                        if (IsChartExist("Temp"))
                        {
                            RemoveChart("Temp");
                        }
                        break;
                    }
                case "check_RSpeed":
                    {
                        if (IsChartExist("RSpeed"))
                        {
                            RemoveChart("RSpeed");
                        }
                        break;
                    }
                case "check_AS":
                    {
                        if (IsChartExist("AS"))
                        {
                            RemoveChart("AS");
                        }
                        break;
                    }
                case "check_MotoEfficiency":
                    {
                        if (IsChartExist("MotorRate"))
                        {
                            RemoveChart("MotorRate");
                        }
                        break;
                    }
                case "check_propellerFEffect":
                    {
                        if (IsChartExist("propellerFEffect"))
                        {
                            RemoveChart("propellerFEffect");
                        }
                        break;
                    }
                case "check_OutPutPower":
                    {
                        if (IsChartExist("OutPutPower"))
                        {
                            RemoveChart("OutPutPower");
                        }
                        break;
                    }
                case "check_SysPowerEffect":
                    {
                        if (IsChartExist("SysPowerEffect"))
                        {
                            RemoveChart("SysPowerEffect");
                        }
                        break;
                    }
                case "check_allEfficiency":
                    {
                        if (IsChartExist("sysRateDymanic"))
                        {
                            RemoveChart("sysRateDymanic");
                        }
                        break;
                    }
                case "check_outPutF":
                    {
                        if (IsChartExist("outPutF"))
                        {
                            RemoveChart("outPutF");
                        }
                        break;
                    }
                case "check_propellerEfficiency":
                    {
                        if (IsChartExist("propellerEfficiency"))
                        {
                            RemoveChart("propellerEfficiency");
                        }
                        break;
                    }
                case "check_RpmPhotoelectricity":
                    {
                        if (IsChartExist("LightEleSpeed"))
                        {
                            RemoveChart("LightEleSpeed");
                        }
                        break;
                    }
                case "check_Flow":
                    {
                        if (IsChartExist("Flow"))
                        {
                            RemoveChart("Flow");
                        }
                        break;
                    }
                case "check_OilUsed":
                    {
                        if (IsChartExist("OilUsed"))
                        {
                            RemoveChart("OilUsed");
                        }
                        break;
                    }
                case "check_MaxVibrate":
                    {
                        if (IsChartExist("MaxVibrate"))
                        {
                            RemoveChart("MaxVibrate");
                        }
                        break;
                    }
            }
        }




        private void button_ClearChart_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking raises each box's Unchecked event; the charts are removed by whichever
            // handler that event is wired to, such as checkChartUnchecked.
            foreach (UIElement elem in wrap_CheckChart.Children)
            {
                if (elem is CheckBox)
                {
                    CheckBox chk = (CheckBox)elem;
                    chk.IsChecked = false;
                }
            }
        }


        public void OpenPort(string comport, string comport2 = "")
        {
            // ProductIDs are reset to 0 first so FindComTimer does not reorder the devices on
            // stale IDs; the swap waits until the devices report again.
            proctrol.parameterData.ProductID = 0;
            testBench.proctrol2.parameterData.ProductID = 0;
            // After opening, the throttle is locked through SendCMDThroLock and parameters are
            // requested 100 ms later, so a device always starts locked. These sleeps block the UI
            // thread.
            proctrol.OpenPort(comport);
            SendCMDThroLock();
            Thread.Sleep(100);
            SendCMDPara();

            // In the double-machine mode the second port is a second bench; in the other modes
            // that pass two ports, such as mode 0, it is the ECU link.
            if (comport2 != "")
            {
                if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                {
                    testBench.proctrol2.OpenPort(comport2);
                    testBench.proctrol2.SendCmd(CMD.ThrottleLock);
                    Thread.Sleep(100);
                    testBench.proctrol2.SendCmd(CMD.GetPara);
                    comb_PortName2.IsEnabled = false;
                }
                else
                {
                    testBench.proctrolEcu.OpenPort(comport2);
                    comb_PortName2.IsEnabled = false;
                }

            }
            comb_PortName.IsEnabled = false;
            slider_Throttle.Value = 0;
            // comConnected marks the port open; connectFlg follows only once data arrives in
            // CommunicationStatus.
            comConnected = true;
            button_connect.Content = StringResource.btnComDisConnect;
            button_ThrottleLockUnlock.IsEnabled = true;
            btn_DataFlag.IsEnabled = true;
            button_ClearPull.IsEnabled = true;
            button_ClearAirSpeed.IsEnabled = true;
            button_ClearPowerLoss.IsEnabled = true;
            btn_CleareleCurr.IsEnabled = true;
            button_AdvanceThrottle.IsEnabled = true;
            RtChartsStopFlg = false;

            // Remembers the ports in mainCfg.xml for the next start.
            appsetting.PortName = comb_PortName.Text;
            appsetting.PortName2 = comb_PortName2.Text;
            appsetting.Save();
            // May show the test info dialog if the agreement was accepted this run; see
            // ShowTestInfoSetPage.
            ShowTestInfoSetPage(false);
        }

        public void ClosePort()
        {
            // Closes all three connections whatever the mode and returns the buttons to their
            // disconnected state; it leaves the lock flag and recording state as they are.
            proctrol.ClosePort();
            testBench.proctrol2.ClosePort();
            testBench.proctrolEcu.ClosePort();
            comConnected = false;
            button_connect.Content = StringResource.BtnComConnect;
            comb_PortName.IsEnabled = true;
            comb_PortName2.IsEnabled = true;
            button_ClearPull.IsEnabled = false;
            button_ClearAirSpeed.IsEnabled = false;
            button_ClearPowerLoss.IsEnabled = false;
            btn_CleareleCurr.IsEnabled = false;
            button_AdvanceThrottle.IsEnabled = false;
            button_AutoTest.IsEnabled = false;
            button_ThrottleLockUnlock.IsEnabled = false;
            btn_DataFlag.IsEnabled = false;
            RtChartsStopFlg = true;
        }
        private void button_connect_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the connection. Modes 1 and 3 need a non-empty first port. The
            // double-machine mode and mode 0 need two different non-empty ports and also start or
            // stop testBench collection; other modes do nothing.
            if (TestBench.Mode == 1 || TestBench.Mode == 3)
            {
                if (comb_PortName.Text != "")
                {
                    string comport = comb_PortName.Text;
                    if (comConnected)
                    {
                        ClosePort();
                    }
                    else
                    {
                        OpenPort(comport);
                    }
                }
            }
            else if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine || TestBench.Mode == 0)
            {
                string comport = comb_PortName.Text;
                string comport2 = comb_PortName2.Text;
                if (comport != "" && comport2 != "" && comport != comport2)
                {
                    if (comConnected)
                    {
                        ClosePort();
                        testBench.EndCollect();
                    }
                    else
                    {
                        OpenPort(comport, comport2);
                        testBench.StartCollect();
                    }
                }
            }
        }

        private void InitPortAndOpen(string comport1, string comport2)
        {
            // Reloads the port lists because a new port was just found, then shows the chosen
            // names; any exception inside is swallowed.
            try
            {
                List<string> serPorts = proctrol.GetPortNames();
                comb_PortName.ItemsSource = serPorts;
                comb_PortName.Text = comport1;
                comb_PortName2.ItemsSource = serPorts;
                comb_PortName2.Text = comport2;
                // A bench that is connected and answering keeps its port; a new port is opened
                // only when none is, or when the bench has stopped answering (unplugged).
                if ((TestBench.Mode == 1 || TestBench.Mode == 3) && !(comConnected && connectFlg))
                {
                    OpenPort(comport1);
                }
            }
            catch
            {
            }
        }


        private void button_StopContinue_Click(object sender, RoutedEventArgs e)
        {
            // Toggles chart sampling; the property setter updates the button text.
            if (RtChartsStopFlg)
            {
                RtChartsStopFlg = false;
            }
            else
            {
                RtChartsStopFlg = true;
            }
        }

        private void button_AutoTest_Click(object sender, RoutedEventArgs e)
        {
            // Requires an unlocked throttle; pressing while locked only shows a message. The same
            // button starts and stops the test according to autoTestFlag.
            if (null != setting)
            {
                if (proctrol.ThrottleLock == false)
                {
                    if (autoTestFlag == false)
                    {
                        autoTestFlag = true;
                        // Starts the auto throttle and applies the settings card; ThroControl then
                        // copies CurrentThrottle into the sliders on each tick.
                        setting.AutoThrottle.AutoThrottleStart();
                        setting.AutoThrottleCardApply();
                        button_AutoTest.Content = StringResource.btn_EndAutoTest;
                        button_AdvanceThrottle.IsEnabled = false;
                        string modeRe = "自动";
                        // Builds the description stored as TestInfo/testMode: mode Increase with
                        // AutoThIncrease 5 and AutoThHoldTime 3000 gives 增长测试（5%，3s）, the hold
                        // time being divided by 1000 to show seconds.
                        string modeStr = setting.AutoThrottle.Mode.ToString();
                        string tStimeStr = (setting.AutoThrottle.AutoThHoldTime / 1000.0).ToString() + "s";
                        string tSIncreaseStr = (setting.AutoThrottle.AutoThIncrease).ToString() + "%";
                        switch (modeStr)
                        {
                            case "Increase":
                                modeRe = "增长测试（" + tSIncreaseStr + "，" + tStimeStr + "）";
                                break;
                            case "Cycle":
                                modeRe = "单循环测试（" + tSIncreaseStr + "，" + tStimeStr + "）";
                                break;
                            case "Costum":
                                modeRe = "自定义测试";
                                break;
                            default:
                                modeRe = "自动测试模式";
                                break;
                        }
                        iniHelper.WriteValue("TestInfo", "testMode", modeRe);
                        // Recording starts with the test, the manual save button is locked out and
                        // the power loss counters are cleared so the record starts from zero.
                        DataSaveFlag = true;
                        btn_DataFlag.IsEnabled = false;
                        ClearElePowerLoss();
                    }
                    else
                    {
                        // Stopping ends the auto throttle, zeroes the slider and ends recording;
                        // the lock state is left as it is.
                        autoTestFlag = false;
                        button_AutoTest.Content = StringResource.btn_AutoTest;
                        setting.AutoThrottle.AutoThrottleEnd();
                        slider_Throttle.Value = 0;
                        button_AdvanceThrottle.IsEnabled = true;
                        DataSaveFlag = false;
                        btn_DataFlag.IsEnabled = true;
                    }
                }
                else
                {
                    string infoStr = StringResource.infoThrNolock;
                    ToolFunction.ShowMessage(infoStr);
                }
            }

        }

        private void CheckWorning()
        {
            // Runs for device 1 on each tick. With warnings enabled, device 1 connected and the
            // throttle unlocked, each limit lights or clears its labels; if any lit and
            // LmitShutDown is set, the auto throttle is zeroed, the lock is sent and one message
            // box names the last limit that lit. Otherwise every device 1 warning is cleared and
            // the message box guard reset.
            if (null != setting)
            {
                if (setting.WornEnable && connectFlg && (proctrol.ThrottleLock == false))
                {
                    bool wornF = false;

                    // Voltage is a lower limit: it warns when the reading is at or below VolLmit
                    // but above 2, so VolLmit 10 lights at 9.5. A reading of 2 or less neither
                    // lights nor clears, so the labels keep their previous color.
                    if (setting.VolLmit >= proctrol.pDataOld.Vol)
                    {
                        if (proctrol.pDataOld.Vol > 2)
                        {
                            lightVol(1, 1, ref wornF);
                        }
                    }
                    else
                    {
                        lightVol(1, 0, ref wornF);
                    }
                    // Current, temperature, thrust, power and consumed mAh are upper limits that
                    // light at or above the setting.
                    if (setting.CurrentLmit <= proctrol.pDataOld.Current)
                    {
                        lightCurrent(1, 1, ref wornF);
                    }
                    else
                    {
                        lightCurrent(1, 0, ref wornF);
                    }
                    if (setting.MotoTempLmit <= proctrol.pDataOld.Temp)
                    {
                        lightTemp(1, 1, ref wornF);
                    }
                    else
                    {
                        lightTemp(1, 0, ref wornF);
                    }
                    if (setting.PullLmit <= proctrol.pDataOld.Pull)
                    {
                        lightPull(1, 1, ref wornF);
                    }
                    else
                    {
                        lightPull(1, 0, ref wornF);
                    }
                    if (setting.PowerLmit <= proctrol.pDataOld.SysPower)
                    {
                        lightPower(1, 1, ref wornF);
                    }
                    else
                    {
                        lightPower(1, 0, ref wornF);
                    }
                    // RPM lights at or above RpmLmitH. At or below RpmLmitL a nonzero reading
                    // clears it and a reading of exactly 0 changes nothing; between the limits it
                    // clears.
                    if (proctrol.pDataOld.RSpeed >= setting.RpmLmitH || proctrol.pDataOld.RSpeed <= setting.RpmLmitL)
                    {
                        if (proctrol.pDataOld.RSpeed != 0)
                        {
                            if (proctrol.pDataOld.RSpeed >= setting.RpmLmitH)
                            {
                                lightRSpeed(1, 1, ref wornF);
                            }
                            else//<
                            {
                                lightRSpeed(1, 0, ref wornF);
                            }
                        }
                    }
                    else
                    {
                        lightRSpeed(1, 0, ref wornF);
                    }
                    if (setting.PowerLossLmit <= proctrol.pDataOld.PowerLossMaH)
                    {
                        lightPowerLossMaH(1, 1, ref wornF);
                    }
                    else
                    {
                        lightPowerLossMaH(1, 0, ref wornF);
                    }

                    //保护关机
                    if (wornF && setting.LmitShutDown)
                    {
                        // WorningIndex holds the code of the last light call that fired in the
                        // order above, so with current and temperature both over, the message
                        // names temperature, code 3.
                        setting.AutoThrottle.CurrentThrottle = 0;
                        // Shutdown sends the lock command; the panel relocks when the device
                        // reports ThrottleLocked back through SencendTask2.
                        SendCMDThroLock();
                        string infor = "无";
                        switch (WorningIndex)
                        {
                            case 1:
                                {
                                    string dLmit = "电压超限保护！当前电压：";
                                    string wLmit = "保护电压：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Voltage overrun protection! Current voltage:";
                                        wLmit = "Protection voltage:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.Vol.ToString("f2") + "V ;" + wLmit + setting.VolLmit.ToString() + "V";
                                    break;
                                }
                            case 2:
                                {
                                    string dLmit = "电流超限保护！当前电流：";
                                    string wLmit = "保护电流：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Current overrun protection! Current current:";
                                        wLmit = "Protection current:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.Current.ToString("f2") + "A ;" + wLmit + setting.CurrentLmit.ToString() + "A";
                                    break;
                                }
                            case 3:
                                {
                                    string dLmit = "温度超限保护！当前温度：";
                                    string wLmit = "保护温度：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Temperature overrun protection! Current temperature:";
                                        wLmit = "Protection ";
                                    }
                                    infor = dLmit + proctrol.pDataOld.Temp.ToString("f2") + "℃  ;" + wLmit + setting.MotoTempLmit.ToString() + "℃";
                                    break;
                                }
                            case 4:
                                {
                                    string dLmit = "拉力超限保护！当前拉力：";
                                    string wLmit = "保护拉力：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Thrust overrun protection! Current thrust:";
                                        wLmit = "Protection thrust:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.Pull.ToString() + "g ;" + wLmit + setting.PullLmit.ToString() + "g";
                                    break;
                                }
                            case 5:
                                {
                                    string dLmit = "功率超限保护！当前功率：";
                                    string wLmit = "保护功率：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Power overrun protection! Current power:";
                                        wLmit = "Protection power:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.SysPower.ToString() + "W;" + wLmit + setting.PowerLmit.ToString() + "W";
                                    break;
                                }
                            case 6:
                                {
                                    string dLmit = "转速超限保护！当前转速：";
                                    string wLmit = "保护转速：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "RPM overrun protection! Current RPM:";
                                        wLmit = "Protection RPM:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.RSpeed.ToString() + "RPM; " + wLmit + setting.RpmLmitH.ToString() + "RPM";
                                    break;
                                }
                            case 7:
                                {
                                    string dLmit = "耗电量超限保护！当前耗电量：";
                                    string wLmit = "耗电量保护：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Power consumption overrun protection! Current power consumption:";
                                        wLmit = "Protection power consumption:";
                                    }
                                    infor = dLmit + proctrol.pDataOld.PowerLossMaH.ToString() + "maH; " + wLmit + setting.PowerLossLmit.ToString() + "maH";
                                    break;
                                }
                            default:
                                break;
                        }
                        // wornF and WorningIndex are reset after each report; messboxReturn keeps
                        // a second box from opening on later ticks while the limit stays exceeded.
                        wornF = false;
                        WorningIndex = 0;
                        if (!messboxReturn)
                        {
                            messboxReturn = true;
                            string wormtx = "保护触发！";
                            if (!GlobalClass.IsChinese)
                            {
                                wormtx = "Protection trigger! ";
                            }
                            ToolFunction.ShowMessage(wormtx + infor);
                        }
                    }

                }
                else
                {
                    bool wornF = false;
                    lightVol(1, 0, ref wornF);
                    lightPowerLossMaH(1, 0, ref wornF);
                    lightRSpeed(1, 0, ref wornF);
                    lightPower(1, 0, ref wornF);
                    lightPull(1, 0, ref wornF);
                    lightCurrent(1, 0, ref wornF);
                    lightTemp(1, 0, ref wornF);
                    messboxReturn = false;
                }
            }
        }
        /// <summary>
        /// i selects the device, 1 or 2, and f 1 lights while any other value clears. Lighting
        /// colors the device's own label and the shared label; clearing resets the device's label
        /// and resets the shared label only when the other device's label is not lit. With i
        /// outside 1 and 2 and f 1 nothing changes. The test against lightColor compares brush
        /// references.
        /// </summary>
        private void lightVol(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_Vol.Foreground = lightColor;
                label_Vol1.Foreground = lightColor;
                // Sets the code read by the message switch in CheckWorning and CheckWorning2.
                WorningIndex = 1;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_Vol.Foreground = lightColor;
                label_Vol2.Foreground = lightColor;
                WorningIndex = 1;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_Vol1.Foreground = blankColor;
                        if ((label_Vol2.Foreground) != lightColor)//多是control色
                        {
                            label_Vol.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_Vol2.Foreground = blankColor;
                        if ((label_Vol1.Foreground) != lightColor)
                        {
                            label_Vol.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the thrust labels, with code 4.
        /// </summary>
        private void lightPull(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_Pull.Foreground = lightColor;
                label_Pull1.Foreground = lightColor;
                WorningIndex = 4;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_Pull.Foreground = lightColor;
                label_Pull2.Foreground = lightColor;
                WorningIndex = 4;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_Pull1.Foreground = blankColor;
                        if ((label_Pull2.Foreground) != lightColor)//多是control色
                        {
                            label_Pull.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_Pull2.Foreground = blankColor;
                        if ((label_Pull1.Foreground) != lightColor)
                        {
                            label_Pull.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the current labels, with code 2.
        /// </summary>
        private void lightCurrent(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_Current.Foreground = lightColor;
                label_Current1.Foreground = lightColor;
                WorningIndex = 2;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_Current.Foreground = lightColor;
                label_Current2.Foreground = lightColor;
                WorningIndex = 2;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_Current1.Foreground = blankColor;
                        if ((label_Current2.Foreground) != lightColor)//多是control色
                        {
                            label_Current.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_Current2.Foreground = blankColor;
                        if ((label_Current1.Foreground) != lightColor)
                        {
                            label_Current.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the temperature labels, with code 3.
        /// </summary>
        private void lightTemp(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_Temp.Foreground = lightColor;
                label_Temp1.Foreground = lightColor;
                WorningIndex = 3;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_Temp.Foreground = lightColor;
                label_Temp2.Foreground = lightColor;
                WorningIndex = 3;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_Temp1.Foreground = blankColor;
                        if ((label_Temp2.Foreground) != lightColor)//多是control色
                        {
                            label_Temp.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_Temp2.Foreground = blankColor;
                        if ((label_Temp1.Foreground) != lightColor)
                        {
                            label_Temp.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the power labels, with code 5.
        /// </summary>
        private void lightPower(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_Power.Foreground = lightColor;
                label_Power1.Foreground = lightColor;
                WorningIndex = 5;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_Power.Foreground = lightColor;
                label_Power2.Foreground = lightColor;
                WorningIndex = 5;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_Power1.Foreground = blankColor;
                        if ((label_Power2.Foreground) != lightColor)//多是control色
                        {
                            label_Power.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_Power2.Foreground = blankColor;
                        if ((label_Power1.Foreground) != lightColor)
                        {
                            label_Power.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the RPM labels, with code 6.
        /// </summary>
        private void lightRSpeed(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_RSpeed.Foreground = lightColor;
                label_RSpeed1.Foreground = lightColor;
                WorningIndex = 6;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_RSpeed.Foreground = lightColor;
                label_RSpeed2.Foreground = lightColor;
                WorningIndex = 6;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_RSpeed1.Foreground = blankColor;
                        if ((label_RSpeed2.Foreground) != lightColor)//多是control色
                        {
                            label_RSpeed.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_RSpeed2.Foreground = blankColor;
                        if ((label_RSpeed1.Foreground) != lightColor)
                        {
                            label_RSpeed.Foreground = blankColor;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Same lighting rule as lightVol for the consumed mAh labels, with code 7.
        /// </summary>
        private void lightPowerLossMaH(int i, int f, ref bool wornF)
        {
            if (i == 1 && f == 1)
            {
                label_PowerLossMaH.Foreground = lightColor;
                label_PowerLossMaH1.Foreground = lightColor;
                WorningIndex = 7;
                wornF = true;
            }
            else if (i == 2 && f == 1)
            {
                label_PowerLossMaH.Foreground = lightColor;
                label_PowerLossMaH2.Foreground = lightColor;
                WorningIndex = 7;
                wornF = true;
            }
            else
            {
                if (f != 1)
                {
                    if (i == 1)
                    {
                        label_PowerLossMaH1.Foreground = blankColor;
                        if ((label_PowerLossMaH2.Foreground) != lightColor)//多是control色
                        {
                            label_PowerLossMaH.Foreground = blankColor;
                        }
                    }
                    else if (i == 2)
                    {
                        label_PowerLossMaH2.Foreground = blankColor;
                        if ((label_PowerLossMaH1.Foreground) != lightColor)
                        {
                            label_PowerLossMaH.Foreground = blankColor;
                        }
                    }
                }

            }
        }


        private void CheckWorning2()
        {
            // Device 2 counterpart of CheckWorning using testBench.proctrol2's data and the same
            // limits. Its gate reads connectFlg and proctrol.ThrottleLock, the device 1 values,
            // and it shares WorningIndex and messboxReturn with CheckWorning, so the else branch
            // of either method re-arms the message box for both.
            if (null != setting)
            {
                if (setting.WornEnable && connectFlg && (proctrol.ThrottleLock == false))
                {
                    bool wornF = false;

                    if (setting.VolLmit >= testBench.proctrol2.pDataOld.Vol)
                    {
                        if (testBench.proctrol2.pDataOld.Vol > 2)
                        {
                            lightVol(2, 1, ref wornF);
                        }
                    }
                    else
                    {
                        lightVol(2, 0, ref wornF);
                    }
                    if (setting.CurrentLmit <= testBench.proctrol2.pDataOld.Current)
                    {
                        lightCurrent(2, 1, ref wornF);
                    }
                    else
                    {
                        lightCurrent(2, 0, ref wornF);
                    }
                    if (setting.MotoTempLmit <= testBench.proctrol2.pDataOld.Temp)
                    {
                        lightTemp(2, 1, ref wornF);
                    }
                    else
                    {
                        lightTemp(2, 0, ref wornF);
                    }
                    if (setting.PullLmit <= testBench.proctrol2.pDataOld.Pull)
                    {
                        lightPull(2, 1, ref wornF);
                    }
                    else
                    {
                        lightPull(2, 0, ref wornF);
                    }
                    if (setting.PowerLmit <= testBench.proctrol2.pDataOld.SysPower)
                    {
                        lightPower(2, 1, ref wornF);
                    }
                    else
                    {
                        lightPower(2, 0, ref wornF);
                    }
                    if (testBench.proctrol2.pDataOld.RSpeed >= setting.RpmLmitH || testBench.proctrol2.pDataOld.RSpeed <= setting.RpmLmitL)
                    {
                        if (testBench.proctrol2.pDataOld.RSpeed != 0)
                        {
                            if (testBench.proctrol2.pDataOld.RSpeed >= setting.RpmLmitH)
                            {
                                lightRSpeed(2, 1, ref wornF);
                            }
                            else//<
                            {
                                lightRSpeed(2, 0, ref wornF);
                            }
                        }
                    }
                    else
                    {
                        lightRSpeed(2, 0, ref wornF);
                    }
                    if (setting.PowerLossLmit <= testBench.proctrol2.pDataOld.PowerLossMaH)
                    {
                        lightPowerLossMaH(2, 1, ref wornF);
                    }
                    else
                    {
                        lightPowerLossMaH(2, 0, ref wornF);
                    }

                    //保护关机
                    if (wornF && setting.LmitShutDown)
                    {
                        setting.AutoThrottle.CurrentThrottle = 0;
                        // SendCMDThroLock locks both benches in the double-machine mode, so a
                        // device 2 limit stops device 1 as well.
                        SendCMDThroLock();
                        string infor = "无";
                        switch (WorningIndex)
                        {
                            case 1:
                                {
                                    string dLmit = "电压超限保护！当前电压：";
                                    string wLmit = "保护电压：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Voltage overrun protection! Current voltage:";
                                        wLmit = "Protection voltage:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.Vol.ToString("f2") + "V ;" + wLmit + setting.VolLmit.ToString() + "V";
                                    break;
                                }
                            case 2:
                                {
                                    string dLmit = "电流超限保护！当前电流：";
                                    string wLmit = "保护电流：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Current overrun protection! Current current:";
                                        wLmit = "Protection current:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.Current.ToString("f2") + "A ;" + wLmit + setting.CurrentLmit.ToString() + "A";
                                    break;
                                }
                            case 3:
                                {
                                    string dLmit = "温度超限保护！当前温度：";
                                    string wLmit = "保护温度：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Temperature overrun protection! Current temperature:";
                                        wLmit = "Protection ";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.Temp.ToString("f2") + "℃  ;" + wLmit + setting.MotoTempLmit.ToString() + "℃";
                                    break;
                                }
                            case 4:
                                {
                                    string dLmit = "拉力超限保护！当前拉力：";
                                    string wLmit = "保护拉力：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Thrust overrun protection! Current thrust:";
                                        wLmit = "Protection thrust:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.Pull.ToString() + "g ;" + wLmit + setting.PullLmit.ToString() + "g";
                                    break;
                                }
                            case 5:
                                {
                                    string dLmit = "功率超限保护！当前功率：";
                                    string wLmit = "保护功率：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Power overrun protection! Current power:";
                                        wLmit = "Protection power:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.SysPower.ToString() + "W;" + wLmit + setting.PowerLmit.ToString() + "W";
                                    break;
                                }
                            case 6:
                                {
                                    string dLmit = "转速超限保护！当前转速：";
                                    string wLmit = "保护转速：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "RPM overrun protection! Current RPM:";
                                        wLmit = "Protection RPM:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.RSpeed.ToString() + "RPM; " + wLmit + setting.RpmLmitH.ToString() + "RPM";
                                    break;
                                }
                            case 7:
                                {
                                    string dLmit = "耗电量超限保护！当前耗电量：";
                                    string wLmit = "耗电量保护：";
                                    if (!GlobalClass.IsChinese)
                                    {
                                        dLmit = "Power consumption overrun protection! Current power consumption:";
                                        wLmit = "Protection power consumption:";
                                    }
                                    infor = dLmit + testBench.proctrol2.pDataOld.PowerLossMaH.ToString() + "maH; " + wLmit + setting.PowerLossLmit.ToString() + "maH";
                                    break;
                                }
                            default:
                                break;
                        }
                        wornF = false;
                        WorningIndex = 0;
                        if (!messboxReturn)
                        {
                            messboxReturn = true;
                            string wormtx = "保护触发！";
                            if (!GlobalClass.IsChinese)
                            {
                                wormtx = "Protection trigger! ";
                            }
                            ToolFunction.ShowMessage(wormtx + infor);
                        }
                    }

                }
                else
                {
                    bool wornF = false;
                    lightVol(2, 0, ref wornF);
                    lightPowerLossMaH(2, 0, ref wornF);
                    lightRSpeed(2, 0, ref wornF);
                    lightPower(2, 0, ref wornF);
                    lightPull(2, 0, ref wornF);
                    lightCurrent(2, 0, ref wornF);
                    lightTemp(2, 0, ref wornF);
                    messboxReturn = false;
                }
            }
        }

        private void menu_Config_Click(object sender, RoutedEventArgs e)
        {
            // Shows the settings window on top, asks the devices for fresh parameters and reloads
            // the window's fields; the parameter reply reaches it later through UpdataParameter in
            // SencendTask2.
            setting.Show();
            setting.Topmost = true;
            SendCMDPara();
            setting.Reload();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow win1 = new AboutWindow();
            win1.Topmost = true;
            win1.ShowDialog();
        }

        private void button_ClearPull_Click(object sender, RoutedEventArgs e)
        {
            ClearPull();
        }

        private void button_ClearAirSpeed_Click(object sender, RoutedEventArgs e)
        {
            ClearAirSpeed();
        }

        private void button_ClearPowerLoss_Click(object sender, RoutedEventArgs e)
        {
            ClearElePowerLoss();
        }

        private void btn_CleareleCurr_Click(object sender, RoutedEventArgs e)
        {
            ClearEleCurr();
        }

        private void button_ThrottleLockUnlock_Click(object sender, RoutedEventArgs e)
        {
            ThroLockBtnFunc();
        }

        private void ClearElePowerLoss()
        {
            // Sent to device 1, and to device 2 in the double-machine mode; the other clear
            // methods below follow the same pattern.
            proctrol.SendCmd(CMD.ClearPowerLoss);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ClearPowerLoss);
            }
        }

        private void ClearEleCurr()
        {
            proctrol.SendCmd(CMD.ClearEleCurrent);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ClearEleCurrent);
            }
        }

        private void ClearAirSpeed()
        {
            proctrol.SendCmd(CMD.ClearAirspeed);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ClearAirspeed);
            }
        }
        private void ClearPull()
        {
            proctrol.SendCmd(CMD.ClearPull);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                testBench.proctrol2.SendCmd(CMD.ClearPull);
            }
        }

        /// <summary>
        /// throSize is a percentage. The PWM value is PwmL plus that share of PwmH - PwmL: with
        /// PwmL 1000, PwmH 2000 and 37.5, 37.5 * 1000 / 100 + 1000 = 1375. The command carries the
        /// percentage times 100, here 3750, and the PWM value.
        /// </summary>
        private void SendThroSize(double throSize, double throSize2 = -1)
        {

            int newValue;
            {
                // A negative throSize2, the default, means device 2 gets the same percentage as
                // device 1.
                if (throSize2 < 0)
                {
                    throSize2 = throSize;
                }

                // Device 2 uses its own PWM range, so one percentage can map to different pulse
                // widths on the two benches.
                if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
                {
                    newValue = Convert.ToInt32((throSize2 * (testBench.proctrol2.parameterData.PwmH - testBench.proctrol2.parameterData.PwmL)) / 100 + testBench.proctrol2.parameterData.PwmL);
                    testBench.proctrol2.SendCmd(CMD.SetThrottle, Convert.ToInt32(throSize2 * 100), newValue);
                }
                newValue = Convert.ToInt32((throSize * (proctrol.parameterData.PwmH - proctrol.parameterData.PwmL)) / 100 + proctrol.parameterData.PwmL);
                proctrol.SendCmd(CMD.SetThrottle, Convert.ToInt32(throSize * 100), newValue);
            }

        }

        /// <summary>
        /// Only sends the command; the panel changes when the device reports ThrottleLocked or
        /// ThrottleUnlocked and SencendTask2 sets ThroLocked_Monitor. Requires connectFlg, so it
        /// refuses while no data is arriving.
        /// </summary>
        private void ThroLockBtnFunc()
        {
            if (connectFlg)
            {
                if (proctrol.ThrottleLock)
                {
                    SendCMDThroUnLock();
                    log4.WriteLogInfo("油门解锁命令已下发，命令码：" + CMD.ThrottleUnlock.ToString());
                }
                else
                {
                    SendCMDThroLock();
                    log4.WriteLogInfo("油门上锁命令已下发，命令码：" + CMD.ThrottleLock.ToString());
                    // Sliders are zeroed at once on lock, so until the device's lock report
                    // arrives ThroControl keeps sending 0.
                    slider_Throttle.Value = 0;
                    slider_Speed.Value = 0;
                }
            }
            else
            {
                string infoStr = "设备未连接，请先连接设备后再操作！";
                if (!GlobalClass.IsChinese)
                {
                    infoStr = "The device is not connected, please connect the device before operation!";
                }
                ToolFunction.ShowMessage(infoStr);
            }
        }

        private void slider_Throttle_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps the advanced panel's value equal to the main slider, so opening the panel
            // starts from the current throttle.
            label_throttleValue.Content = slider_Throttle.Value.ToString("f2");
            advanceThrottle.ThrottleValue = (float)(slider_Throttle.Value);
        }

        private void Analyze_Click(object sender, RoutedEventArgs e)
        {
            // Starts METDataQuery.exe from the working directory without a shell; any failure to
            // start shows a message asking the user to open it by hand.
            System.Diagnostics.Process p1 = new System.Diagnostics.Process();
            try
            {
                p1.StartInfo.UseShellExecute = false;
                p1.StartInfo.FileName = Environment.CurrentDirectory + "\\METDataQuery.exe";
                p1.StartInfo.CreateNoWindow = true;
                p1.Start();
            }
            catch (Exception mse)
            {
                string infoStr = "无法打开程序，请手动打开";
                if (!GlobalClass.IsChinese)
                {
                    infoStr = "Unable to open the program. Please open it manually";
                }
                ToolFunction.ShowMessage(infoStr);
            }
        }



        private void menu_OpenSaveFoder_Click(object sender, RoutedEventArgs e)
        {
            // Opens Explorer on the folder returned by ToolFunction.GetLogDataFullPath.
            Process.Start("Explorer.exe", ToolFunction.GetLogDataFullPath());
        }

        private void menu_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current proctrol log file to a chosen path, overwriting an existing file;
            // with an empty log path it explains how to copy older logs by hand.
            if (proctrol.Log.FilePath != "")
            {
                System.Windows.Forms.SaveFileDialog SFD = new System.Windows.Forms.SaveFileDialog();
                string infoStr1 = "保存测试台日志文件";
                string infoStr2 = "测试台日志文件(*csv)|*.csv";
                if (!GlobalClass.IsChinese)
                {
                    infoStr1 = "Save test bench log file";
                    infoStr2 = "Test bench log file(*csv)|*.csv";
                }
                SFD.Filter = infoStr2;
                SFD.FilterIndex = 2;
                SFD.DefaultExt = ".csv";
                SFD.DereferenceLinks = false;
                SFD.Title = infoStr1;
                SFD.RestoreDirectory = true;
                if (SFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string savapath = SFD.FileName;
                    try
                    {
                        // Copy errors are shown to the user and not rethrown.
                        File.Copy(proctrol.Log.FilePath, savapath, true);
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
                    ToolFunction.ShowMessage("There is no log file. Please click “open folder”,and find the history file you want to copy, then, copy it.");
                }
            }
        }

        private void button_AdvanceThrottle_Click(object sender, RoutedEventArgs e)
        {
            // Double-machine mode: fixed 400 px control row and 40 px message row, both advanced
            // panels shown with D1 and D2 titles, and the first panel's buttons hidden.
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                gridRow_Control.Height = new GridLength(400);
                gridRow_Data.Height = new GridLength(100, GridUnitType.Star);
                gridRow_message.Height = new GridLength(40);
                advanceThrottle.Visibility = Visibility.Visible;
                advanceView.Visibility = Visibility.Visible;
                advanceThrottle2.Visibility = Visibility.Visible;
                advanceThrottle.DisplayText = StringResource.btn_AdvancedThro + " D1";
                advanceThrottle2.DisplayText = StringResource.btn_AdvancedThro + " D2";

                advanceThrottle.HidButton = true;

                advanceThrottle.Height = 175;
                advanceThrottle2.Height = 220;
            }
            else
            {
                gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
                gridRow_Data.Height = new GridLength(45, GridUnitType.Star);
                gridRow_message.Height = new GridLength(15, GridUnitType.Star);
                advanceThrottle.Visibility = Visibility.Visible;
                advanceView.Visibility = Visibility.Visible;
                // Panel height is the control row's 25 share of the 85 stars (25 + 45 + 15) in the
                // window height less 100, with a floor of 190: Height 900 gives 800 / 85 * 25,
                // about 235; Height 700 gives about 176, raised to 190.
                double maxheight = (Height - 100) / 85 * 25;

                if (maxheight < 190)
                {
                    maxheight = 190;
                }

                advanceThrottle.Height = maxheight;
            }
            // The normal control group is hidden while an advanced panel is shown;
            // AdvanceThrottle_AdvanceExitEventHandler brings it back.
            group_Control.Visibility = Visibility.Hidden;
        }

        private void Menu_Licence_Click(object sender, RoutedEventArgs e)
        {

            // Opens the licence page with an empty argument as a modal dialog.
            LicensePage licensePage = new LicensePage("");
            licensePage.ShowDialog();
        }
        /// <summary>
        /// 切换转速和拉力同时控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Speed box checked selects speed control, 1; unchecked falls back to throttle
            // control, 0.
            bool isChecked = (bool)(ckbSpeed.IsChecked);
            if (isChecked)
            {
                checkBox(1);
            }
            else
            {
                checkBox(0);
            }
        }


        private void CheckBox2_Checked(object sender, RoutedEventArgs e)
        {
            // Pull box checked selects pull control, 2; unchecked falls back to throttle control,
            // 0.
            bool isChecked = (bool)(ckbPull.IsChecked);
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
        /// Switches the control mode: 0 shows the throttle slider, 1 and 2 show the shared speed
        /// panel labelled for speed or pull, with the matching box ticked again after both are
        /// cleared. Slider ranges come from the INI with defaults 10000 and 5000, and the loop
        /// factors are read as percentages and divided by 100 before reaching proctrol with the
        /// mode.
        /// </summary>
        private void checkBox(int checkFlag)
        {
            ckbSpeed.IsChecked = false;
            ckbPull.IsChecked = false;
            maxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", maxSpeed);
            int maxPull = iniHelper.ReadValue("PullSet", "maxPull", 5000);
            if (checkFlag == 0)//油门控制
            {
                throSliderPanel.Visibility = Visibility.Visible;
                speedGrid.Visibility = Visibility.Hidden;
            }
            else
            {
                throSliderPanel.Visibility = Visibility.Hidden;
                speedGrid.Visibility = Visibility.Visible;
                switch (checkFlag)
                {
                    case 1:
                        {
                            ckbSpeed.IsChecked = true;
                            sliTitle.Content = "转速：";
                            labSpeedTitle.Content = "转速增量：";
                            btnSpeedDown.Content = "转速 -";
                            btnSpeedUp.Content = "转速 +";
                            // Speed mode: slider maximum maxSpeed, shown in rps, and a default
                            // step of 500.
                            slider_Speed.Maximum = maxSpeed;
                            lab_VMax.Content = "/" + maxSpeed.ToString() + "rps";
                            numSpeed.Value = 500;
                            break;
                        }
                    case 2:
                        {
                            ckbPull.IsChecked = true;
                            sliTitle.Content = "拉力：";
                            labSpeedTitle.Content = "拉力增量：";
                            btnSpeedDown.Content = "拉力 -";
                            btnSpeedUp.Content = "拉力 +";
                            // Pull mode reuses slider_Speed with the pull maximum in gf and a
                            // default step of 50; its value reaches proctrol.TargetV the same way.
                            slider_Speed.Maximum = maxPull;
                            lab_VMax.Content = "/" + maxPull.ToString() + "gf";
                            numSpeed.Value = 50;
                            break;
                        }
                }
            }

            // Writing the values back puts the defaults into the INI on first use.
            iniHelper.WriteValue("SpeedSet", "maxSpeed", maxSpeed.ToString());
            iniHelper.WriteValue("PullSet", "maxPull", maxPull.ToString());
            speedRatio = iniHelper.ReadValue("SpeedSet", "speedRatio", 20);
            speedDamping = iniHelper.ReadValue("SpeedSet", "speedDamping", 4);
            // An INI value of 20 becomes 0.2 and 4 becomes 0.04.
            speedRatio = speedRatio / 100;
            speedDamping = speedDamping / 100;
            float pullK = iniHelper.ReadValue("PullSet", "pullK", 20);
            float pullD = iniHelper.ReadValue("PullSet", "pullD", 4);
            pullK = pullK / 100;
            pullD = pullD / 100;
            // SpeedControlFlg is what ThroControl tests to choose between throttle and speed
            // commands.
            proctrol.SpeedControlFlg = checkFlag;
            proctrol.speedK = speedRatio;
            proctrol.speedD = speedDamping;
            proctrol.pullD = pullD;
            proctrol.pullK = pullK;
        }

        private void slider_Speed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The target is the slider value rounded by Convert.ToInt32, which rounds halves to
            // even: 2500.5 gives 2500.
            label_speedValue.Content = slider_Speed.Value.ToString("f0");
            proctrol.TargetV = Convert.ToInt32(slider_Speed.Value);
        }

        private void btnSpeedUp_Click(object sender, RoutedEventArgs e)
        {
            // Adds one step; the slider keeps the result within its Minimum and Maximum.
            speedChangeV = Convert.ToDouble(numSpeed.Value);
            slider_Speed.Value += speedChangeV;
        }
        private void btnSpeedDown_Click(object sender, RoutedEventArgs e)
        {
            speedChangeV = Convert.ToDouble(numSpeed.Value);
            slider_Speed.Value -= speedChangeV;
        }

        private void numSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            speedChangeV = Convert.ToDouble(numSpeed.Value);
        }
        private void numSpeed_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed text containing anything but digits, a point or a minus sign: "a" is
            // rejected, "5" and "-" pass.
            Regex re = new Regex("[^0-9.-]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void button_DataFlag_Click(object sender, RoutedEventArgs e)
        {
            // Toggles recording; a manual start first records 手动out as TestInfo/testMode, the
            // counterpart of the description an auto test writes.
            if (DataSaveFlag)
            {
                DataSaveFlag = false;
            }
            else
            {
                string modeRe = "手动out";
                iniHelper.WriteValue("TestInfo", "testMode", modeRe);
                DataSaveFlag = true;
            }
        }

        private void lab_VMax_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Preview handler on the window, so keys are seen before the focused control. Space
            // locks at once, + and - change the throttle by 5 on the control in use, and F8 turns
            // the settings window's factory mode on while F7 and F9 turn it off.
            Key key = e.Key;
            var modifiers = e.KeyboardDevice.Modifiers;
            if (key == Key.Space)//空格为急停
            {
                // Emergency stop: the lock is sent, sliders zeroed and the lock sent again after
                // 10 ms; with SendCMDThroLock's own double send that makes four lock commands per
                // device.
                if (proctrol.ThrottleLock == false)
                {
                    SendCMDThroLock();
                    log4.WriteLogInfo("油门上锁命令已下发，命令码：" + CMD.ThrottleLock.ToString());
                    slider_Throttle.Value = 0;
                    slider_Speed.Value = 0;
                    Thread.Sleep(10);
                    SendCMDThroLock();
                }
                // Marking Space handled keeps it from also pressing a focused button.
                e.Handled = true;
            }
            else if (key == Key.Add || key == Key.OemPlus)//油门加
            {
                if (proctrol.ThrottleLock == false)
                {
                    // The step goes to the slider or the advanced panel, whichever is in use, and
                    // reaches the device on the next ThroControl tick.
                    if (advanceThrottle.Visibility == Visibility.Hidden)
                    {
                        slider_Throttle.Value += 5;
                    }
                    else
                    {
                        advanceThrottle.ThrottleValue += 5;
                    }
                }
            }
            else if (key == Key.Subtract || key == Key.OemMinus)//油门减
            {
                if (proctrol.ThrottleLock == false)
                {
                    if (advanceThrottle.Visibility == Visibility.Hidden)
                    {
                        slider_Throttle.Value -= 5;
                    }
                    else
                    {
                        advanceThrottle.ThrottleValue -= 5;
                    }
                }
            }
            else if (key == Key.F8)
            {
                setting.FactroySet = true;
            }
            else if (key == Key.F9 || key == Key.F7)
            {
                setting.FactroySet = false;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
        private void ShowAgreementFrm()
        {
            // Clearing showInfo at every start lets ShowTestInfoSetPage show the test info dialog
            // on connect.
            iniHelper.WriteValue("TestInfo", "showInfo", "");
            AgreementPage ap = new AgreementPage();
            ap.ShowDialog();
            bool isOK = ap.DialogResult.Value;
            // Declining closes the window, and HomeView_Closed then shuts the application down.
            if (!isOK)
            {
                this.Close();
            }
            else
            {
                showTestInfo = true;
                // With true the dialog appears right away if a port is already open.
                ShowTestInfoSetPage(true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Hidden until the splash screen reports completion. Ticking three boxes raises their
            // Checked events, which create the Vol, Pull and Torque charts when those events are
            // wired to checkChartChecked.
            this.Visibility = Visibility.Hidden;
            check_Vol.IsChecked = true;
            check_Pull.IsChecked = true;
            check_Torque.IsChecked = true;
        }

        private void ShowTestInfoSetPage(bool f = false)
        {
            // Shows the test info dialog only while a port is open: on every call while showInfo
            // is not "1" and the agreement was accepted, or whenever f is true.
            string showInfo = iniHelper.ReadValue("TestInfo", "showInfo", "");
            if (showInfo != "1" && showTestInfo && comConnected)
            {
                TestInfoSet testInfoSet = new TestInfoSet();
                testInfoSet.ShowDialog();
            }
            else
            {
                if (f && comConnected)
                {
                    TestInfoSet testInfoSet = new TestInfoSet();
                    testInfoSet.ShowDialog();
                }

            }
        }

        /// <summary>
        /// Toggled by a double-click on the data group: true gives the data row 55 stars and a
        /// fixed 40 px message row, false restores 25/45/15.
        /// </summary>
        bool gridRow_DataMax = false;
        private void GroupBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (gridRow_DataMax)
            {
                gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
                gridRow_Data.Height = new GridLength(45, GridUnitType.Star);
                gridRow_message.Height = new GridLength(15, GridUnitType.Star);
                gridRow_DataMax = false;
            }
            else
            {
                gridRow_Control.Height = new GridLength(25, GridUnitType.Star);
                gridRow_Data.Height = new GridLength(55, GridUnitType.Star);
                gridRow_message.Height = new GridLength(40);
                gridRow_DataMax = true;

            }
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts the update program without arguments when it exists.
            RunExeFile("update\\LansaNo.exe");
        }
        private void RunExeFile(string AsExeFile, string AsArgs = "")
        {
            // Paths are taken relative to the executable's folder, not the working directory; a
            // missing file is skipped silently and the started process is not waited for.
            string ModulePath = System.Windows.Forms.Application.StartupPath;
            string sFullFile = ModulePath + "\\" + AsExeFile;
            if (File.Exists(sFullFile))
            {
                Process process = new Process();
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = sFullFile;
                process.StartInfo.Arguments = AsArgs;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
            }
        }
        private void CheckAndShowUpdateInfo()
        {
            // The icon shows only when both version files parse and the update folder's number is
            // larger; a -1 from either file hides it.
            bool bFindNewVer = false;
            string ModulePath = System.Windows.Forms.Application.StartupPath;
            string CurrentVersionFile = ModulePath + "\\AppVersion.xml";
            string NewVersionFile = ModulePath + "\\Update\\AppCenterVersion.xml";
            int ICurrentVer = GetVersionByXml(CurrentVersionFile);
            int INewVer = GetVersionByXml(NewVersionFile);
            if ((ICurrentVer != -1) && (INewVer != -1))
            {
                if (INewVer > ICurrentVer)
                {
                    bFindNewVer = true;
                }
            }
            if (bFindNewVer)
            {
                image_icon.Visibility = Visibility.Visible;
            }
            else
            {
                image_icon.Visibility = Visibility.Collapsed;
            }
        }

        private int GetVersionByXml(string AsFullFile)
        {
            // Returns -1 for a missing file or any parse error. Otherwise the first version
            // element's text is split on points and weighted 1000, 100 and 1: "1.2.3" gives 1203.
            // A null resolver stops the loader from fetching external resources.
            int iVersion = -1;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (File.Exists(AsFullFile))
            {

                try
                {
                    doc.Load(AsFullFile);
                    XmlElement root = doc.DocumentElement;
                    XmlNodeList modifylist = root.GetElementsByTagName("version");
                    string[] sVersions = modifylist[0].InnerText.Split('.');
                    iVersion = Int16.Parse(sVersions[0]) * 1000 + Int16.Parse(sVersions[1]) * 100 + Int16.Parse(sVersions[2]);
                }
                catch
                {

                }
            }
            return iVersion;
        }

        /// <summary>
        /// Set once a DianCaiFlag file exists; btn_PointColl_Click creates a file only the first
        /// time, btn_NewPointColl_Click every time.
        /// </summary>
        private bool haveNewPointCollFile = false;
        private void btn_PointColl_Click(object sender, RoutedEventArgs e)
        {
            if (!haveNewPointCollFile)
            {
                CreateNewDianCaiFile();
            }
            // With DianCaiFlag set, SencendTask2 disables both buttons until the flag is cleared.
            proctrol.DianCaiFlag = true;
            haveNewPointCollFile = true;
            btn_PointColl.IsEnabled = false;
        }

        private void btn_NewPointColl_Click(object sender, RoutedEventArgs e)
        {
            CreateNewDianCaiFile();
            proctrol.DianCaiFlag = true;
            haveNewPointCollFile = true;
            btn_NewPointColl.IsEnabled = false;
        }

        private void CreateNewDianCaiFile()
        {
            // Modes 1 and 3 start a new proctrol log; other modes ask testBench to start a new
            // save, passing whether recording is on.
            if (TestBench.Mode == 1 || TestBench.Mode == 3)
            {
                proctrol.CreateNewLog();
            }
            else
            {
                testBench.ReSaveData(DataSaveFlag);
            }
        }

        private void btn_PointCollSet_Click(object sender, RoutedEventArgs e)
        {
            // Opens the dialog for the current device 1 connection, modal and on top.
            PointCollSet pointCollSet = new PointCollSet(proctrol);
            pointCollSet.Topmost = true;
            pointCollSet.ShowDialog();
        }
    }
}
