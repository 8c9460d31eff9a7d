/*
 * A settings window for a motor test bench. It loads alarm limits from config.xml through
 * APPSetting, and loads system, speed, test-info and auto-throttle options from the Engine INI
 * file through INIHelper, putting each value into the window's controls. It checks what the user
 * edits and writes it back. It also sends device parameters over one Proctrol connection, or over
 * two when the bench runs as a synchronised double machine. Auto-throttle cards exist in two
 * places at once: as children of grid_ThrottleCard and as entries in autoThrottle.CardList. The
 * grid row of the add button also counts the cards, so every add, remove and load path must keep
 * the row, each card's Index and the list in step. Closing is cancelled and the window is hidden
 * instead, so one instance and its state outlive each showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using METV5.view;
using METV5.Lang;
using MILETEC.Model;

namespace METV5
{
    /// <summary>
    /// SettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingWindow : MahApps.Metro.Controls.MetroWindow
    {

        /// <summary>
        /// Becomes true only in button_EnterDevelope_Click. While false, button_SetParameter_Click
        /// neither parses nor stores speed damping and ratio, and it never sends
        /// SetSpeedCoefficient.
        /// </summary>
        bool DevelopmentMode = false;
        /// <summary>
        /// Backing flag for the write-only FactroySet property. The constructor sets it to false,
        /// and the F8, F7 and F9 keys in MetroWindow_PreviewKeyDown toggle it.
        /// </summary>
        bool factroySet = false;

        /// <summary>
        /// Primary device connection. It is assigned through the Proctrol property in the
        /// constructor and is used by every send path, by UpdataParameter and by the throttle-lock
        /// checks.
        /// </summary>
        Proctrol proctrol;
        bool setParaEnable;
        /// <summary>
        /// Applied alarm limits. The end of Reload copies them from the matching *New fields, and
        /// button_ApplyWorning_Click overwrites them from the text boxes. text_LostFocus only
        /// changes the *New fields, but it compares the RPM bounds against rpmLmitL and rpmLmitH
        /// here.
        /// </summary>
        float volLmit;
        int currentLmit;
        int pullLmit;
        int powerLmit;
        int rpmLmitH;
        int rpmLmitL;
        int powerLossLmit;

        /// <summary>
        /// Exposes the autoThrottle field declared further down. Field initialisers run before the
        /// constructor body, so it is already non-null when InitAutoTestSet adds cards to it.
        /// </summary>
        internal AutoThrottle AutoThrottle
        {
            get { return autoThrottle; }
            set { autoThrottle = value; }
        }


        public Proctrol Proctrol
        {
            get { return proctrol; }
            set { proctrol = value; }
        }
        /// <summary>
        /// These public properties expose the applied limits, not the pending *New values. A caller
        /// therefore sees an edit only after Reload or button_ApplyWorning_Click has run.
        /// </summary>
        public float VolLmit
        {
            get { return volLmit; }
            set { volLmit = value; }
        }
        public int CurrentLmit
        {
            get { return currentLmit; }
            set { currentLmit = value; }
        }
        /// <summary>
        /// Backed by motoTempLmit, which is declared lower in the class next to Reload, not with
        /// the other limit fields.
        /// </summary>
        public int MotoTempLmit
        {
            get { return motoTempLmit; }
            set { motoTempLmit = value; }
        }

        public int PullLmit
        {
            get { return pullLmit; }
            set { pullLmit = value; }
        }
        public int PowerLmit
        {
            get { return powerLmit; }
            set { powerLmit = value; }
        }
        public int RpmLmitH
        {
            get { return rpmLmitH; }
            set { rpmLmitH = value; }
        }

        public int PowerLossLmit
        {
            get { return powerLossLmit; }
            set { powerLossLmit = value; }
        }

        /// <summary>
        /// Set only by comb_WorningMode_SelectionChanged. Warning-mode index 1 gives false and
        /// every other index gives true.
        /// </summary>
        public bool LmitShutDown
        {
            get { return lmitShutDown; }
            set { lmitShutDown = value; }
        }

        /// <summary>
        /// Backed by wornEnable, which the check-box handlers set. Those handlers also write the
        /// value to config.xml as "True" or "False".
        /// </summary>
        public bool WornEnable
        {
            get { return wornEnable; }
            set { wornEnable = value; }
        }
        public int RpmLmitL
        {
            get { return rpmLmitL; }
            set { rpmLmitL = value; }
        }
        /// <summary>
        /// The getter returns the stored flag. The setter pushes the same flag onto the get, set
        /// and reboot buttons, the warning check box, the auto-test mode combo, the increment and
        /// hold inputs, and every throttle card. button_AddThCard is not touched, so its enabled
        /// state still follows comb_AutoTestMode_SelectionChanged.
        /// </summary>
        public bool SetParaEnable
        {
            get
            {
                return setParaEnable;
            }
            set
            {
                setParaEnable = value;
                button_GetParameter.IsEnabled = value;
                button_SetParameter.IsEnabled = value;
                button_DevReboot.IsEnabled = value;

                check_WorningEnable.IsEnabled = value;

                comb_AutoTestMode.IsEnabled = value;
                text_ThIncrease.IsEnabled = value;
                text_ThHold.IsEnabled = value;
                // Only AutoThrottleCard children are switched. The grid also holds
                // button_AddThCard, which the type test skips.
                foreach (UIElement e in grid_ThrottleCard.Children)
                {
                    if (e is AutoThrottleCard)
                    {
                        AutoThrottleCard card = (AutoThrottleCard)e;
                        card.IsEnabled = value;
                    }
                }
            }
        }


        /// <summary>
        /// Write-only. True makes FactroySetTab visible and false collapses it, so the tab takes no
        /// layout space. The constructor's final FactroySet = false keeps the tab hidden until F8
        /// is pressed.
        /// </summary>
        public bool FactroySet
        {
            set
            {
                factroySet = value;
                if (factroySet)
                {
                    FactroySetTab.Visibility = Visibility.Visible;
                }
                else
                {
                    FactroySetTab.Visibility = Visibility.Collapsed;
                }
            }
        }

        //代表Config.xml参数
        APPSetting setting = new APPSetting("config.xml");
        //代表Engine.ini：参数
        MILETEC.TOOL.INIHelper iniHelper = new MILETEC.TOOL.INIHelper("Engine");
        //操作自动测试信息
        AutoThrottle autoThrottle = new AutoThrottle();

        /// <summary>
        /// Second device connection, used for the D2 channel. The send paths use it only when
        /// TestBench.Mode is FourSyncDoubleMachine, but UpdataParameter reads its parameterData
        /// every time.
        /// </summary>
        public Proctrol proctrol2;

        bool lmitShutDown = false;      //参数过警
        /// <summary>
        /// Backing field for WornEnable. It starts false and does not load from config.xml; Reload
        /// sets the check box, not this field.
        /// </summary>
        bool wornEnable = false;

        /// <summary>
        /// Alternative to the password in button_EnterDevelope_Click. When true, developer mode
        /// opens whatever password is typed.
        /// </summary>
        bool rootModel = false;

        #region 构造函数
        /// <summary>
        /// Builds the window in a fixed order. It hooks Closing, stores both connections and shapes
        /// the speed controls by firmware edition. It fills the accent list before Reload sets
        /// comb_sysColor.Text from it. It then restores limits, test info and auto-test cards,
        /// chooses a page layout from TestBench.Mode, hides the factory tab and restores the bench
        /// mode and model.
        /// </summary>
        public SettingWindow(Proctrol proctrolObj, Proctrol proc2)
        {
            InitializeComponent();
            // The handler cancels every close and hides the window instead. This also covers the
            // Close call in button_Updata_Click.
            this.Closing += new System.ComponentModel.CancelEventHandler(SettingWindow_Closing);
            text_RefOffset.IsEnabled = true;
            button_AddThCard.IsEnabled = false;
            text_RefOffset2.IsEnabled = true;

            proctrol2 = proc2;
            this.Proctrol = proctrolObj;

            // Speed-mode controls belong to editions 2 and 3 only. Visibility.Hidden still
            // reserves layout space, so the rows are also cut from 5* to 1 pixel to stop them
            // leaving a gap.
            if (this.Proctrol.EditionVnum == 2 || this.Proctrol.EditionVnum == 3)
            {
                ckbSpeedMode.Visibility = Visibility.Visible;
                speedControlSet.Visibility = Visibility.Visible;
                speedVControlSet.Visibility = Visibility.Visible;
                speedMaxVRow.Height = new GridLength(5, GridUnitType.Star);
                speedRow.Height = new GridLength(5, GridUnitType.Star);
            }
            else
            {
                ckbSpeedMode.Visibility = Visibility.Hidden;
                speedControlSet.Visibility = Visibility.Hidden;
                speedVControlSet.Visibility = Visibility.Hidden;
                speedMaxVRow.Height = new GridLength(1);
                speedRow.Height = new GridLength(1);
            }
            //设置窗口背景色
            foreach (var item in MahApps.Metro.ThemeManager.Accents)
            {
                // A new item is built per accent, because an element can belong to only one items
                // collection.
                ComboBoxItem i = new ComboBoxItem();
                i.Content = item.Name;
                comb_sysColor.Items.Add(i);
            }

            // Reload runs first. It loads config.xml, test info, language and speed values, and
            // sets the theme. InitAutoTestSet then rebuilds the throttle cards, and AddAutoCard
            // reads ckbSpeedMode.IsChecked while doing so.
            Reload();
            InitAutoTestSet();

            // Mode FourSyncDoubleMachine keeps the D2 fields and hides only the update button.
            // Mode 1 and any unlisted mode get OneProPage. Mode 3 gets EngineProPage, whose hidden
            // fields match the SetBlade-only send path in button_SetParameter_Click.
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                DoubleProPage();
            }
            else if (TestBench.Mode == 1)
            {
                OneProPage();
            }
            else if (TestBench.Mode == 3)
            {
                EngineProPage();
            }
            else
            {
                OneProPage();
            }

            // Goes through the property setter so that FactroySetTab really collapses, not only
            // the flag.
            FactroySet = false;

            //测试台模式
            int index = iniHelper.ReadValue("System", "testbenchmode", 1);
            // testbenchmode is stored 1-based while the combo is 0-based. With the default of 1
            // the combo gets index 0, the kg list. A stored 3 gives index 2, the kW list.
            int indexChange = index - 1;
            // If the index changes, this fires cbb_testBenchMode_SelectionChanged. That handler
            // calls initDDL(indexChange), which fills the model list and selects its first entry.
            cbb_testBenchMode.SelectedIndex = indexChange;

            // The model index is stored 0-based, with no shift.
            int indexm = iniHelper.ReadValue("System", "testbenchmodel", 1);
            cbb_testBenchModel.SelectedIndex = indexm;
            // initDDL runs again with the stored model index, rebuilding the list and selecting
            // that entry. For example, mode 2 and model 1 leave "30 KW" selected. Any mode index
            // outside 0 to 2 adds no entries.
            initDDL(indexChange, indexm);
        }

        /// <summary>
        /// Engine-bench layout. It collapses the safety, auto-test and test-info tabs, the PWM,
        /// pole-count and voltage panels, and all D2 labels and fields. In this mode the send path
        /// transmits only the blade count.
        /// </summary>
        private void EngineProPage()
        {
            SafeConfigTab.Visibility = Visibility.Collapsed;

            AutoTestTab.Visibility = Visibility.Collapsed;
            TestInfoTab.Visibility = Visibility.Collapsed;

            panelPWM.Visibility = Visibility.Collapsed;
            panelJIduishu.Visibility = Visibility.Collapsed;

            panelVol.Visibility = Visibility.Collapsed;
            D1Label.Visibility = Visibility.Collapsed;
            D1Label1.Visibility = Visibility.Collapsed;
            D1Label2.Visibility = Visibility.Collapsed;
            D1Label3.Visibility = Visibility.Collapsed;

            D2Label.Visibility = Visibility.Collapsed;
            D2Label1.Visibility = Visibility.Collapsed;
            D2Label2.Visibility = Visibility.Collapsed;
            D2Label3.Visibility = Visibility.Collapsed;
            text_PwmL2.Visibility = Visibility.Collapsed;
            text_PwmH2.Visibility = Visibility.Collapsed;
            text_PolseNum2.Visibility = Visibility.Collapsed;
            text_bladeNum2.Visibility = Visibility.Collapsed;
            text_RefOffset2.Visibility = Visibility.Collapsed;
            throLtitle.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Double-machine layout. The D2 fields stay visible; only the firmware-update button is
        /// hidden, since button_Updata_Click updates through the primary connection alone.
        /// </summary>
        private void DoubleProPage()
        {
            button_Updata.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Single-machine layout. It collapses all D2 labels and fields and shows the
        /// firmware-update button that DoubleProPage hides.
        /// </summary>
        private void OneProPage()
        {
            D1Label.Visibility = Visibility.Collapsed;
            D1Label1.Visibility = Visibility.Collapsed;
            D1Label2.Visibility = Visibility.Collapsed;
            D1Label3.Visibility = Visibility.Collapsed;

            D2Label.Visibility = Visibility.Collapsed;
            D2Label1.Visibility = Visibility.Collapsed;
            D2Label2.Visibility = Visibility.Collapsed;
            D2Label3.Visibility = Visibility.Collapsed;
            text_PwmL2.Visibility = Visibility.Collapsed;
            text_PwmH2.Visibility = Visibility.Collapsed;
            text_PolseNum2.Visibility = Visibility.Collapsed;
            text_bladeNum2.Visibility = Visibility.Collapsed;
            text_RefOffset2.Visibility = Visibility.Collapsed;
            throLtitle.Visibility = Visibility.Collapsed;
            button_Updata.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Backing field for MotoTempLmit, filled by Reload from motoTempLmitNew and by
        /// button_ApplyWorning_Click from the text box.
        /// </summary>
        int motoTempLmit;

        /// <summary>
        /// 初始化试验台设置数据
        /// </summary>
        public void Reload()
        {
            setting.Load();
            InitTestInfo();
            //初始化试验台设置
            try
            {
                comb_sysColor.Text = setting.SysColorName;
                label_LogDir.Content = setting.LogDir;
                string worning_Mode = setting.WorningMode;
                // Convert.ToInt32 and Convert.ToBoolean turn a null string into 0 and false. An
                // empty or non-numeric string throws instead and ends the first try block here.
                comb_WorningMode.SelectedIndex = Convert.ToInt32(worning_Mode);
                check_WorningEnable.IsChecked = Convert.ToBoolean(setting.WorningEnable);
                // Each limit is copied only when config.xml holds a non-empty value, so a missing
                // entry leaves the text box with its value from the window markup.
                if (setting.VolLimit != null && setting.VolLimit != "")
                {
                    text_VolLmit.Text = setting.VolLimit;
                }

                if (setting.CurrentLimit != null && setting.CurrentLimit != "")
                {
                    text_CurrentLmit.Text = setting.CurrentLimit;
                }
                if (setting.TempLimit != null && setting.TempLimit != "")
                {
                    text_motoTempLmit.Text = setting.TempLimit;
                }
                if (setting.PullLimit != null && setting.PullLimit != "")
                {
                    text_PullLmit.Text = setting.PullLimit;
                }
                if (setting.PowerLimit != null && setting.PowerLimit != "")
                {
                    text_PowerLmit.Text = setting.PowerLimit;
                }
                if (setting.RpmLimitH != null && setting.RpmLimitH != "")
                {
                    text_RpmLmit.Text = setting.RpmLimitH;
                }


                if (setting.RpmLimitL != null && setting.RpmLimitL != "")
                {
                    text_RpmLmitL.Text = setting.RpmLimitL;
                }

                if (setting.PowerLossLimit != null && setting.PowerLossLimit != "")
                {
                    text_PowerLossLmit.Text = setting.PowerLossLimit;
                }



                // Setting the index fires cbb_sysLang_SelectionChanged, so a Reload can switch the
                // running language. The default 0 selects simplified Chinese.
                int langIndex = iniHelper.ReadValue("System", "sysLangIndex", 0);
                cbb_sysLang.SelectedIndex = langIndex;

                // 10000 is the fallback passed to ReadValue, used when the INI has no maxSpeed
                // key.
                int maxSpeed = 10000;
                maxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", maxSpeed);
                txtSpeedmax.Text = maxSpeed.ToString();

                // Damping and ratio are read as strings with defaults "20" and "4" and are only
                // displayed here. button_SetParameter_Click parses and stores them only in
                // developer mode.
                string speedDamping = iniHelper.ReadValue("SpeedSet", "speedDamping", "20");
                string speedRatio = iniHelper.ReadValue("SpeedSet", "speedRatio", "4");
                txtSpeedDamping.Text = speedDamping;
                txtSpeedRatio.Text = speedRatio;

                //初始化第一页颜色配制
                ChangeTheme(comb_sysColor.Text, "BaseLight");
            }
            catch
            {
            }
            // Example: if text_PullLmit holds "abc", pullLmitNew, powerLmitNew and the fields
            // after it keep their previous values. voltage, current and temperature are already
            // updated.
            try
            {
                volLmitNew = Convert.ToSingle(text_VolLmit.Text);
                currentLmitNew = Convert.ToInt32(text_CurrentLmit.Text);
                motoTempLmitNew = Convert.ToInt32(text_motoTempLmit.Text);
                pullLmitNew = Convert.ToInt32(text_PullLmit.Text);
                powerLmitNew = Convert.ToInt32(text_PowerLmit.Text);
                rpmLmitHNew = Convert.ToInt32(text_RpmLmit.Text);
                powerLossLmitNew = Convert.ToInt32(text_PowerLossLmit.Text);
                rpmLmitLNew = Convert.ToInt32(text_RpmLmitL.Text);

            }
            catch
            {
            }

            // All eight applied limits take the *New values, whether the parse above finished or
            // not.
            volLmit = volLmitNew;
            currentLmit = currentLmitNew;
            motoTempLmit = motoTempLmitNew;
            pullLmit = pullLmitNew;
            powerLmit = powerLmitNew;
            rpmLmitH = rpmLmitHNew;
            powerLossLmit = powerLossLmitNew;
            rpmLmitL = rpmLmitLNew;


            //反馈给子页面
            user_Config.Refresh();
        }

        #endregion
        /// <summary>
        /// Calls ApplyValue on each card in CardList order. Cards that are in the grid but not in
        /// the list are skipped.
        /// </summary>
        public void AutoThrottleCardApply()
        {
            foreach (AutoThrottleCard item in autoThrottle.CardList)
            {
                item.ApplyValue();
            }
        }
        //拦截关闭事件
        private void SettingWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling before Hide keeps the window object and its controls alive. Reopening
            // therefore shows the same state, and Reload is the way to refresh it from the files.
            e.Cancel = true;
            this.Hide();
        }


        private void checkChartChecked(object sender, RoutedEventArgs e)
        {

            if (sender is CheckBox)
            {
                CheckBox theCk = (CheckBox)sender;
            }
            else
            {
                RadioButton theCk = (RadioButton)sender;
            }
        }

        private void checkChartUnchecked(object sender, RoutedEventArgs e)
        {

            if (sender is CheckBox)
            {
                CheckBox theCk = (CheckBox)sender;
            }
            else
            {
                RadioButton theCk = (RadioButton)sender;
            }
        }

        /// <summary>
        /// The add button's grid row equals the number of cards. The button moves down one row and
        /// the new card takes the row it left. Once the button is past row 4, the grid grows to
        /// (row + 2) × 42 and gains a row. For example, with the button at row 5 the height becomes
        /// 294, the new card sits in row 5 with Index 6, and it gets a 60% default.
        /// </summary>
        private void button_AddThCard_Click(object sender, RoutedEventArgs e)
        {
            int rowSize = (int)button_AddThCard.GetValue(Grid.RowProperty);
            if (rowSize > 4)
            {
                grid_ThrottleCard.Height = (rowSize + 2) * 42;
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength();
                grid_ThrottleCard.RowDefinitions.Add(rowDefinition);
            }
            button_AddThCard.SetValue(Grid.RowProperty, rowSize + 1);

            AutoThrottleCard card = null;
            // In speed mode a card gets the speed title and mode -1. Otherwise it gets the
            // localised throttle title and the current bench mode.
            if (ckbSpeedMode.IsChecked.Value)
            {
                card = new AutoThrottleCard("转速(%)：", -1);
            }
            else
            {
                card = new AutoThrottleCard(StringResource.Throttle2, TestBench.Mode);

            }
            card.Index = rowSize + 1; //下标从1开始取值，但rowSize从0开始取值，需要加1
            // Default percentage is ten times the 1-based index, capped at 100. The first card
            // gets 10%, the fifth 50%, and the tenth and later cards 100%. Both percentages are
            // set alike, and the hold defaults to 200.
            int randThr = card.Index * 10;
            if (randThr > 100)
                randThr = 100;
            if (randThr < 10)
                randThr = 1;
            card.ThPercent = randThr;
            card.ThPercent2 = randThr;
            card.TimeHold = 200;

            // The remove handler is attached before the card enters the grid, so any removal goes
            // through RefreshGrid and renumbers the remaining cards.
            card.CardRemoveEventHandler += new RoutedEventHandler(Card_CardRemoveEventHandler);
            grid_ThrottleCard.Children.Add(card);
            autoThrottle.CardList.Add(card);
            // The card's row is set after it joins the grid. The row is rowSize, the slot the
            // button has just left.
            card.SetValue(Grid.RowProperty, rowSize);

        }


        /// <summary>
        /// The event arguments are cast to the card's own MyEventArge type. Their index is used by
        /// RefreshGrid as the grid row that was vacated.
        /// </summary>
        private void Card_CardRemoveEventHandler(object sender, RoutedEventArgs e)
        {
            AutoThrottleCard.MyEventArge ee = (AutoThrottleCard.MyEventArge)e;
            RefreshGrid(ee.index);
        }

        /// <summary>
        /// Empties only CardList and leaves grid_ThrottleCard.Children alone. btn_LoadFile_Click
        /// removes the card elements itself before calling this.
        /// </summary>
        public void CleanCardList()
        {
            autoThrottle.CardList.Clear();
        }
        /// <summary>
        /// Rebuilds CardList from the grid. Every card below the vacated row moves up one row and
        /// takes its old row number as Index, which keeps Index one more than the row. Example:
        /// cards in rows 0, 1 and 2 with Index 1, 2 and 3, and row 1 removed. The card from row 2
        /// moves to row 1 with Index 2, the list holds two cards, and the button moves up one row.
        /// </summary>
        private void RefreshGrid(int lost)
        {
            autoThrottle.CardList.Clear();
            foreach (UIElement e in grid_ThrottleCard.Children)
            {
                if (e is AutoThrottleCard)
                {
                    int row = (int)e.GetValue(Grid.RowProperty);
                    if (row > lost)
                    {
                        e.SetValue(Grid.RowProperty, row - 1);
                        AutoThrottleCard c = (AutoThrottleCard)e;
                        c.Index = row;
                    }
                    // Uses the row read before the shift, so only a card that still sits in the
                    // vacated row is left out of the list.
                    if (row != lost)
                    {
                        autoThrottle.CardList.Add((AutoThrottleCard)e);
                    }

                }
            }
            int rowSize = (int)button_AddThCard.GetValue(Grid.RowProperty);
            // The grid is resized only while more than six rows are in use. A button at row 8
            // gives 8 × 42 = 336. Row definitions added earlier are not removed.
            if (rowSize > 6)
            {
                grid_ThrottleCard.Height = rowSize * 42;
            }
            button_AddThCard.SetValue(Grid.RowProperty, rowSize - 1);
            // Removing a card always re-enables and shows the add button, whatever the current
            // auto-test mode.
            button_AddThCard.IsEnabled = true;
            button_AddThCard.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Changes only the caption on each existing card. The mode each card was built with and
        /// CardList stay as they are.
        /// </summary>
        private void RefreshGridOnlyTitle(string title)
        {
            foreach (UIElement e in grid_ThrottleCard.Children)
            {
                if (e is AutoThrottleCard)
                {
                    AutoThrottleCard c = (AutoThrottleCard)e;
                    c.ThroSizeTitle = title;
                }
            }
        }
        /// <summary>
        /// Mode index 2 is the custom mode: it locks the increment and hold inputs and shows the
        /// card grid, add button and template buttons. Any other index does the reverse. When
        /// nothing is selected, SelectedValue is null, the ToString call throws, and the empty
        /// catch leaves everything unchanged.
        /// </summary>
        private void comb_AutoTestMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The custom item is the third one. Its text is StringResource.Costum in the
                // language the window was built in, which Reload may change afterwards, so the
                // item is found by position, as the switch below does.
                string s = comb_AutoTestMode.SelectedValue.ToString();
                string[] sArray = s.Split(':');
                int index = comb_AutoTestMode.SelectedIndex;


                if (index == 2)
                {
                    text_ThHold.IsEnabled = false;
                    text_ThIncrease.IsEnabled = false;
                    button_AddThCard.IsEnabled = true;
                    grid_ThrottleCard.Visibility = Visibility.Visible;
                    btn_TempLoad.Visibility = Visibility.Visible;
                    btn_LoadFile.Visibility = Visibility.Visible;

                }
                else
                {
                    text_ThIncrease.IsEnabled = true;
                    text_ThHold.IsEnabled = true;
                    button_AddThCard.IsEnabled = false;
                    grid_ThrottleCard.Visibility = Visibility.Hidden;
                    btn_TempLoad.Visibility = Visibility.Hidden;
                    btn_LoadFile.Visibility = Visibility.Hidden;
                }
                // Index 0 maps to Increase, 1 to Cycle and 2 to Costum. The names of these enum
                // values are the strings SaveAutoTestSet writes and InitAutoTestSet reads back.
                switch (index)
                {
                    case 0: autoThrottle.Mode = MILETEC.Model.AutoThWorkMode.Increase;
                        break;
                    case 1: autoThrottle.Mode = MILETEC.Model.AutoThWorkMode.Cycle;
                        break;
                    case 2: autoThrottle.Mode = MILETEC.Model.AutoThWorkMode.Costum;
                        break;
                    default: break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same card building as the add click, but with given values and no grid growth. Its
        /// callers, InitAutoTestSet and btn_LoadFile_Click, size the grid first through InitRows
        /// and grid_ThrottleCard.Height.
        /// </summary>
        private void AddAutoCard(int thrPercent, int timeHold, int thrPercent2)
        {
            int rowSize = (int)button_AddThCard.GetValue(Grid.RowProperty);
            button_AddThCard.SetValue(Grid.RowProperty, rowSize + 1);

            AutoThrottleCard card = null;
            if (ckbSpeedMode.IsChecked.Value)
            {
                card = new AutoThrottleCard("转速(%)：", -1);
            }
            else
            {
                card = new AutoThrottleCard(StringResource.Throttle2, TestBench.Mode);

            }
            card.Index = rowSize + 1; //下标从1开始取值，但rowSize从0开始取值，需要加1
            card.ThPercent = thrPercent;
            card.ThPercent2 = thrPercent2;
            card.TimeHold = timeHold;
            card.CardRemoveEventHandler += new RoutedEventHandler(Card_CardRemoveEventHandler);
            grid_ThrottleCard.Children.Add(card);
            autoThrottle.CardList.Add(card);
            card.SetValue(Grid.RowProperty, rowSize);
        }
        /// <summary>
        /// Reads the TestInfo section with empty defaults, except testerName, which has a fixed
        /// non-empty default. SaveTestInfo writes these same seven keys.
        /// </summary>
        private void InitTestInfo()
        {
            string sectionName = "TestInfo";
            string txtMotorModel = iniHelper.ReadValue(sectionName, "motorModel", "");
            string txtPropellerModel = iniHelper.ReadValue(sectionName, "propellerModel", "");
            string txtZTWmodel = iniHelper.ReadValue(sectionName, "ztwModel", "");
            string txtTester = iniHelper.ReadValue(sectionName, "testerName", "张三");
            string txtPowerModel = iniHelper.ReadValue(sectionName, "powerModel", "");
            string txtMemo = iniHelper.ReadValue(sectionName, "memo", "");
            // deviceRunMode is stored as a combo index. The default 0 selects the first entry.
            int cbbIndex = iniHelper.ReadValue(sectionName, "deviceRunMode", 0);

            txt_MotorModel.Text = txtMotorModel;
            txt_PropellerModel.Text = txtPropellerModel;
            txt_ZTWmodel.Text = txtZTWmodel;
            txt_Powermodel.Text = txtPowerModel;
            txt_Tester.Text = txtTester;
            txt_Memo.Text = txtMemo;
            comb_DeviceMode.SelectedIndex = cbbIndex;

        }

        /// <summary>
        /// Restores the auto-test settings from the ThroControl section. A mode string outside the
        /// three known names falls back to index 0, Increase. Setting the combo index fires
        /// comb_AutoTestMode_SelectionChanged, which sets autoThrottle.Mode and shows or hides the
        /// card grid.
        /// </summary>
        private void InitAutoTestSet()
        {
            string sectionName = "ThroControl";
            string autoContrilType = iniHelper.ReadValue(sectionName, "AutoControlType", "");
            string mode = iniHelper.ReadValue(sectionName, "Mode", "Increase");
            string thPercent = iniHelper.ReadValue(sectionName, "ThPercent", "10");
            string holdTime = iniHelper.ReadValue(sectionName, "HoldTime", "20");
            string customStr = iniHelper.ReadValue(sectionName, "customStr", "");

            text_ThIncrease.Value = Convert.ToDouble(thPercent);
            text_ThHold.Value = Convert.ToDouble(holdTime);

            int modeIn = 0;
            switch (mode)
            {
                case "Increase": modeIn = 0;
                    break;
                case "Cycle": modeIn = 1;
                    break;
                case "Costum": modeIn = 2;
                    break;
            }
            comb_AutoTestMode.SelectedIndex = modeIn;
            // customStr holds entries separated by '^', each "percent,hold[,percent2]". For
            // example "30,200,40^50,100" gives cards (30, 200, 40) and (50, 100, 50), because a
            // missing third field repeats the first.
            if (customStr != "")
            {
                string[] throArray = customStr.Split('^');
                int rowCount = throArray.Length;
                // One extra row is counted for the add button. Seven entries give a total of 8, a
                // 336-pixel grid and eight appended row definitions. Six or fewer leave the grid
                // as it is.
                int totalCount = rowCount + 1;
                if (totalCount > 6)
                {
                    grid_ThrottleCard.Height = totalCount * 42;
                    InitRows(totalCount, grid_ThrottleCard);
                }
                for (int i = 0; i < throArray.Length; i++)
                {
                    string thro = throArray[i];
                    string[] para = thro.Split(',');
                    int thrPercent = Convert.ToInt32(para[0]);
                    int timeHold = Convert.ToInt32(para[1]);
                    int thrPercent2 = thrPercent;
                    if (para.Length >= 3)
                    {
                        thrPercent2 = Convert.ToInt32(para[2]);
                    }

                    AddAutoCard(thrPercent, timeHold, thrPercent2);
                }
            }
        }

        /// <summary>
        /// Appends rowCount rows with the default GridLength, whose unit is Auto, to any rows
        /// already there. A count of zero or less adds none.
        /// </summary>
        private void InitRows(int rowCount, Grid g)
        {
            while (rowCount-- > 0)
            {
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength();
                g.RowDefinitions.Add(rowDefinition);
            }
        }
        /// <summary>
        /// The column version of InitRows, appending colCount default-width columns.
        /// </summary>
        private void InitColumns(int colCount, Grid g)
        {
            while (colCount-- > 0)
            {
                ColumnDefinition colDefinition = new ColumnDefinition();
                colDefinition.Width = new GridLength();
                g.ColumnDefinitions.Add(colDefinition);
            }
        }
        /// <summary>
        /// Adds five rows and five columns, then places an empty Image in each of the 25 cells,
        /// with row i and column j.
        /// </summary>
        private void Init(Grid g)
        {
            InitRows(5, g);
            InitColumns(5, g);
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    Image image = new Image();
                    g.Children.Add(image);
                    Grid.SetColumn(image, j);
                    Grid.SetRow(image, i);
                }
            }
        }

        /// <summary>
        /// 保存油门自动测试指令信息
        /// </summary>
        public bool SaveAutoTestSet()
        {

            bool bl = false;
            try
            {

                string mode = autoThrottle.Mode.ToString();
                // The increment and the hold are written as the controls show them. The hold is
                // not the millisecond value that text_ThHold_SelectionChanged passes to
                // autoThrottle.
                string thPercent = text_ThIncrease.Value.ToString();
                string holdTime = text_ThHold.Value.ToString();
                string autoContrilType = "";
                string customStr = "";
                int count = autoThrottle.CardList.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        AutoThrottleCard card = autoThrottle.CardList[i];
                        customStr = customStr + card.ThPercent.ToString() + "," + card.TimeHold.ToString() + "," + card.ThPercent2.ToString() + "^";
                    }
                }
                if (customStr.Length > 0)
                {
                    // Removes the separator added after the last entry. With no cards the string
                    // stays empty, and InitAutoTestSet then builds no cards.
                    customStr = customStr.Remove(customStr.Length - 1, 1);
                }

                string sectionName = "ThroControl";
                iniHelper.WriteValue(sectionName, "AutoControlType", autoContrilType);
                iniHelper.WriteValue(sectionName, "Mode", mode);
                iniHelper.WriteValue(sectionName, "ThPercent", thPercent);
                iniHelper.WriteValue(sectionName, "HoldTime", holdTime);
                iniHelper.WriteValue(sectionName, "customStr", customStr);
                bl = true;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            return bl;
        }
        /// <summary>
        /// Shows a confirmation only on success. A failed save gives no message, because
        /// SaveAutoTestSet absorbs the exception.
        /// </summary>
        private void btn_saveAutoThrSet_Click(object sender, RoutedEventArgs e)
        {
            if (SaveAutoTestSet())
            {
                string infoa = "自动测试设置信息保存完成。";
                if (!GlobalClass.IsChinese)
                {
                    infoa = "The automatic test setup information is saved.";
                }
                ToolFunction.ShowMessage(infoa);
            }
            else
            {
            }
        }

        /// <summary>
        /// Asks for a target path in the auto-test folder. LogOperate writes a CSV template for the
        /// current bench mode there. A cancelled dialog writes nothing.
        /// </summary>
        private void btn_TempLoad_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.InitialDirectory = ToolFunction.GetAutoTestSetDirectory();
            saveDialog.Filter = "自动测试宏定义模板文件(*csv)|*.csv";
            saveDialog.FilterIndex = 2;
            saveDialog.DefaultExt = ".csv";
            saveDialog.DereferenceLinks = false;
            saveDialog.Title = "下载自动测试宏定义模板";
            saveDialog.RestoreDirectory = true;
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = saveDialog.FileName;
                LogOperate op = new LogOperate();
                op.CreateAutoTestTempFile(fileName, TestBench.Mode);
            }
        }
        /// <summary>
        /// Replaces every card with rows from a CSV template. The file must have more than three
        /// lines; the first three are skipped and each later line is "percent,hold[,percent2]". The
        /// hold is multiplied by 10, so "50,3,60" gives a card with percents 50 and 60 and hold 30.
        /// An empty or missing third field repeats the first percent, and a line without a comma is
        /// skipped.
        /// </summary>
        private void btn_LoadFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.Filter = "自动测试宏定义模板文件(*.csv)|*.csv;";
                ofd.InitialDirectory = ToolFunction.GetAutoTestSetDirectory();
                ofd.DefaultExt = ".csv";
                System.Windows.Forms.DialogResult result = ofd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = ofd.FileName;
                    LogOperate op = new LogOperate();
                    List<string> throArray = op.OpenLogFile(fileName);
                    if (throArray != null && throArray.Count > 3)
                    {
                        // Counts the data lines plus one for the add button. A six-line file has
                        // three data lines, so the count is 4 and no rows are added.
                        int lineNum = throArray.Count - 2;
                        // The cards are first collected into a separate list, because removing
                        // children from grid_ThrottleCard while enumerating it would invalidate
                        // the enumeration.
                        List<UIElement> list = new List<UIElement>();
                        foreach (UIElement e1 in grid_ThrottleCard.Children)
                        {
                            if (e1 is AutoThrottleCard)
                            {
                                list.Add(e1);
                            }
                        }

                        for (int i = 0; i < list.Count; i++)
                        {
                            try
                            {
                                grid_ThrottleCard.Children.Remove(list[i]);
                            }
                            catch (Exception ex)
                            {
                                ToolFunction.ShowMessage(ex.Message);
                            }
                        }
                        CleanCardList();
                        if (lineNum > 6)
                        {
                            grid_ThrottleCard.Height = lineNum * 42;
                            InitRows(lineNum, grid_ThrottleCard);

                        }
                        // The button returns to row 0 so that AddAutoCard numbers the loaded cards
                        // from Index 1.
                        button_AddThCard.SetValue(Grid.RowProperty, 0);

                        for (int i = 3; i < throArray.Count; i++)
                        {
                            string[] str = throArray[i].Split(',');
                            if (str.Length > 1)
                            {
                                // A non-numeric field throws into the outer catch, which shows the
                                // message. Cards added from earlier lines stay in place.
                                int thrPercent = Convert.ToInt32(str[0]);
                                int timeHold = Convert.ToInt32(str[1]) * 10;

                                int thrPercent2 = thrPercent;
                                if (str.Length >= 3)
                                {
                                    if (str[2] != "")
                                        thrPercent2 = Convert.ToInt32(str[2]);
                                }
                                AddAutoCard(thrPercent, timeHold, thrPercent2);
                            }
                            else
                            {

                            }
                        }
                    }
                    else
                    {
                        ToolFunction.ShowMessage(StringResource.infoerrMacrotemplate);
                    }

                }
            }
            catch (Exception ex)
            {
                ToolFunction.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// A null Value makes the cast throw, and the empty catch ignores it. Convert.ToInt32
        /// rounds a half to the even number, so 12.5 gives 12.
        /// </summary>
        private void text_ThIncrease_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {

                double thPercent = (double)text_ThIncrease.Value;
                autoThrottle.AutoThIncrease = Convert.ToInt32(thPercent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the input handled, which drops it, whenever the typed text contains any character
        /// other than a digit.
        /// </summary>
        private void num_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }
        /// <summary>
        /// Allows digits and '.', with no check on how many dots there are.
        /// </summary>
        private void numF_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9.]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// The control is in seconds and autoThrottle expects milliseconds: 2.5 gives 2500. A null
        /// Value throws and is ignored.
        /// </summary>
        private void text_ThHold_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {
                double holdTime = (double)text_ThHold.Value;
                holdTime = holdTime * 1000;
                autoThrottle.AutoThHoldTime = Convert.ToInt32(holdTime);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Allows digits, '.' and '-', with no check on their order or count.
        /// </summary>
        private void TextBox_PreviewInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            e.Handled = re.IsMatch(e.Text);
        }


        /// <summary>
        /// Checks the D1 fields first. Each bad field shows its own message and sets bError, so
        /// several messages can appear in one click. Nothing is sent if any check failed or the
        /// port is closed. maxSpeed is written to the INI whatever bError or the connection state
        /// is. In double-machine mode the D2 fields are then checked. bError carries over from D1,
        /// so a D1 error also stops the D2 commands.
        /// </summary>
        private void button_SetParameter_Click(object sender, RoutedEventArgs e)
        {
            int pwmL = 1100;
            int pwmH = 1900;
            int polesNum = 0;
            int bladeNum = 0;
            int volOffset = 0;
            int propellerDiameter = 0;
            int propellerPitch = 0;
            bool bError = false;

            int speedRatio = 0;
            int speedDamping = 0;
            //第一路油门
            try
            {
                pwmL = Convert.ToInt32(text_PwmL.Text);
                pwmH = Convert.ToInt32(text_PwmH.Text);
                // The PWM range must satisfy 800 ≤ low ≤ high ≤ 2200. For example, 1100 and 1900
                // pass, and 1900 and 1100 fail.
                if (pwmL > pwmH || pwmL < 800 || pwmH > 2200)
                {
                    bError = true;
                    string infotitle = "PWM 值区间输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input PWM interval again.";
                    }
                    ToolFunction.ShowMessage(infotitle);
                }
            }
            catch
            {
                string infotitle = "PWM 值区间输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    infotitle = "Please input PWM interval again.";
                }
                ToolFunction.ShowMessage(infotitle);
                bError = true;
            }


            try
            {
                polesNum = Convert.ToInt32(text_PolseNum.Text);
                if (polesNum > 32 || polesNum < 2)
                {
                    string infotitle = "电机极对数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,Motor pole pairs input error!";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                }

            }
            catch
            {
                string infotitle = "电机极对数输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    infotitle = "Please input again,Motor pole pairs input error!";
                }
                ToolFunction.ShowMessage(infotitle);
                bError = true;
            }

            try
            {
                bladeNum = Convert.ToInt32(text_bladeNum.Text);
                if (bladeNum < 1 || bladeNum > 20)
                {
                    string infotitle = "桨叶数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,numbers of Blade input error!";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                    bladeNum = 2;
                }

            }
            catch
            {
                string infotitle = "桨叶数输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    infotitle = "Please input again,numbers of Blade input error!";
                }
                ToolFunction.ShowMessage(infotitle);
                bError = true;
            }

            try
            {
                // The box is in volts and the device takes thousandths. "0.15" becomes 150, inside
                // the accepted 0 to 300. Convert.ToInt32 rounds the product.
                double offset = Convert.ToDouble(text_RefOffset.Text) * 1000;
                volOffset = Convert.ToInt32(offset);
                if (volOffset < 0 || volOffset > 300)
                {
                    string infotitle = "电压基准偏移输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,Voltage reference offset input error! ";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                    bladeNum = 2;
                }
            }
            catch
            {
                string infotitle = "电压基准偏移输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    infotitle = "Please input again,Voltage reference offset input error! ";
                }
                ToolFunction.ShowMessage(infotitle);
                bError = true;
            }


            int maxSpeed = 10000;
            try
            {
                maxSpeed = Convert.ToInt32(txtSpeedmax.Text);
                iniHelper.WriteValue("SpeedSet", "maxSpeed", maxSpeed.ToString());
            }
            catch
            {
                ToolFunction.ShowMessage(StringResource.infomaxspeedErr);
            }
            // 转速比例和阻尼只在开发者模式下可编辑：取输入值，存入 ini（HomeView 的转速环读取），并随下面的命令下发
            if (DevelopmentMode)
            {
                try
                {
                    speedDamping = Convert.ToInt32(txtSpeedDamping.Text);
                    speedRatio = Convert.ToInt32(txtSpeedRatio.Text);
                    iniHelper.WriteValue("SpeedSet", "speedDamping", speedDamping.ToString());
                    iniHelper.WriteValue("SpeedSet", "speedRatio", speedRatio.ToString());
                }
                catch
                {
                    string infotitle = "转速比例或阻尼输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input speed ratio and damping again.";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                }
            }
            // The "not connected" message is shown even when bError is already set.
            if (Proctrol.PortOpenFlg)
            {
                if (!bError)
                {
                    if (DevelopmentMode)
                    {
                        // Only edition 2 receives the speed coefficients, although the speed
                        // controls are also shown for edition 3.
                        if (Proctrol.EditionVnum == 2)
                        {
                            Proctrol.SendCmd(CMD.SetSpeedCoefficient, speedDamping, speedRatio);
                            // Each command is followed by a 50 ms pause on the UI thread, so the
                            // window stops responding for about 200 ms per channel.
                            Thread.Sleep(50);
                        }
                    }
                    // Bench mode 3 sends only the blade count, matching the engine layout that
                    // hides PWM, pole and offset fields.
                    if (TestBench.Mode != 3)
                    {
                        Proctrol.SendCmd(CMD.SetRefOffset, volOffset);
                        Thread.Sleep(50);
                        Proctrol.SendCmd(CMD.SetThrottleRange, pwmL, pwmH);
                        Thread.Sleep(50);
                        Proctrol.SendCmd(CMD.SetPolesNum, polesNum);
                        Thread.Sleep(50);
                        Proctrol.SendCmd(CMD.SetBlade, bladeNum);
                        Thread.Sleep(50);
                    }
                    else
                    {
                        Proctrol.SendCmd(CMD.SetBlade, bladeNum);
                    }

                }
            }
            else
            {
                string infotitle = "设备未连接，请连接后重试";
                if (!GlobalClass.IsChinese)
                {
                    infotitle = "The device is not connected. Please connect and try again.";
                }
                ToolFunction.ShowMessage(infotitle);
            }
            //第二路油门
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                int pwmL2 = 1100;
                int pwmH2 = 1900;
                int polesNum2 = 0;
                int bladeNum2 = 0;
                int volOffset2 = 0;
                int propellerDiameter2 = 0;
                int propellerPitch2 = 0;
                try
                {
                    pwmL2 = Convert.ToInt32(text_PwmL2.Text);
                    pwmH2 = Convert.ToInt32(text_PwmH2.Text);
                    if (pwmL2 > pwmH2 || pwmL2 < 800 || pwmH2 > 2200)
                    {
                        bError = true;
                        string infotitle = "PWM 值区间输入有误，请重新输入";
                        if (!GlobalClass.IsChinese)
                        {
                            infotitle = "Please input PWM interval again.";
                        }
                        ToolFunction.ShowMessage("D2 " + infotitle);
                    }
                }
                catch
                {
                    string infotitle = "PWM 值区间输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input PWM interval again.";
                    }
                    ToolFunction.ShowMessage("D2 " + infotitle);
                    bError = true;
                }
                try
                {
                    polesNum2 = Convert.ToInt32(text_PolseNum2.Text);
                    if (polesNum2 > 32 || polesNum2 < 2)
                    {
                        string infotitle = "电机极对数输入有误，请重新输入";
                        if (!GlobalClass.IsChinese)
                        {
                            infotitle = "Please input again,Motor pole pairs input error!";
                        }
                        ToolFunction.ShowMessage(infotitle);
                        bError = true;
                    }

                }
                catch
                {
                    string infotitle = "电机极对数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,Motor pole pairs input error!";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                }

                try
                {
                    bladeNum2 = Convert.ToInt32(text_bladeNum2.Text);
                    if (bladeNum2 < 1 || bladeNum2 > 20)
                    {
                        string infotitle = "桨叶数输入有误，请重新输入";
                        if (!GlobalClass.IsChinese)
                        {
                            infotitle = "Please input again,numbers of Blade input error!";
                        }
                        ToolFunction.ShowMessage(infotitle);
                        bError = true;
                        bladeNum2 = 2;
                    }

                }
                catch
                {
                    string infotitle = "桨叶数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,numbers of Blade input error!";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                }

                try
                {
                    double offset2 = Convert.ToDouble(text_RefOffset2.Text) * 1000;
                    volOffset2 = Convert.ToInt32(offset2);
                    if (volOffset2 < 0 || volOffset2 > 254)
                    {
                        string infotitle = "电压基准偏移输入有误，请重新输入";
                        if (!GlobalClass.IsChinese)
                        {
                            infotitle = "Please input again,Voltage reference offset input error! ";
                        }
                        ToolFunction.ShowMessage(infotitle);
                        bError = true;
                        bladeNum = 2;
                    }
                }
                catch
                {
                    string infotitle = "电压基准偏移输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "Please input again,Voltage reference offset input error! ";
                    }
                    ToolFunction.ShowMessage(infotitle);
                    bError = true;
                }
                if (proctrol2.PortOpenFlg)
                {
                    if (!bError)
                    {
                        proctrol2.SendCmd(CMD.SetRefOffset, volOffset2);
                        Thread.Sleep(50);
                        proctrol2.SendCmd(CMD.SetThrottleRange, pwmL2, pwmH2);
                        Thread.Sleep(50);
                        proctrol2.SendCmd(CMD.SetPolesNum, polesNum2);
                        Thread.Sleep(50);
                        proctrol2.SendCmd(CMD.SetBlade, bladeNum2);
                        Thread.Sleep(50);
                    }
                }
                else
                {
                    string infotitle = "设备未连接，请连接后重试";
                    if (!GlobalClass.IsChinese)
                    {
                        infotitle = "The device is not connected. Please connect and try again.";
                    }
                    ToolFunction.ShowMessage("D2 " + infotitle);
                }
            }

        }
        //油门限制
        float volLmitNew;
        /// <summary>
        /// Pending limits. text_LostFocus updates them and writes them to config.xml, and Reload
        /// copies them into the applied fields.
        /// </summary>
        int currentLmitNew;
        int motoTempLmitNew;
        int pullLmitNew;
        int powerLmitNew;
        int rpmLmitHNew;
        int powerLossLmitNew;
        int rpmLmitLNew;

        /// <summary>
        /// Dispatches on the control's name. A value outside its range asks for confirmation. OK
        /// keeps it. Cancel resets the box to a preset text but leaves the *New field at its
        /// previous value, and that previous value is what gets written to setting. Example: a
        /// temperature of 150 is above 100; on Cancel the box shows "70" and motoTempLmitNew is
        /// unchanged. config.xml is saved after any non-empty input, even when the parse failed;
        /// empty input only resets the box to "30".
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            if (text.Text != null && text.Text != "")
            {
                try
                {
                    string infotitle = StringResource.infoAlarmalert;
                    if (text.Name == "text_VolLmit")
                    {
                        float res = Convert.ToSingle(text.Text);
                        // The voltage limit must lie between 9 and 60 inclusive, and it is parsed
                        // as a float.
                        if (res > 60 || res < 9)
                        {
                            string title = StringResource.chart_Vol + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                volLmitNew = res;
                            }
                            else
                            {
                                text.Text = "10.5";
                            }
                        }
                        else
                        {
                            volLmitNew = res;
                        }

                        setting.VolLimit = volLmitNew.ToString();
                    }
                    if (text.Name == "text_CurrentLmit")
                    {
                        // Current and temperature go through Convert.ToInt16. Text beyond the
                        // 16-bit range throws, so the catch reports it and sets the box to "10".
                        int res = Convert.ToInt16(text.Text);
                        if (res > 400 || res < 1)
                        {
                            string title = StringResource.chart_Curr + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                currentLmitNew = res;
                            }
                            else
                            {
                                text.Text = "100";
                            }
                        }
                        else
                        {
                            currentLmitNew = res;
                        }
                        setting.CurrentLimit = currentLmitNew.ToString();
                    }
                    if (text.Name == "text_motoTempLmit")
                    {
                        int res = Convert.ToInt16(text.Text);
                        if (res > 100 || res < 20)
                        {
                            string title = StringResource.chart_Temp + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                motoTempLmitNew = res;
                            }
                            else
                            {
                                text.Text = "70";
                            }
                        }
                        else
                        {
                            motoTempLmitNew = res;
                        }
                        setting.TempLimit = motoTempLmitNew.ToString();
                    }
                    if (text.Name == "text_PullLmit")
                    {
                        int res = Convert.ToInt32(text.Text);
                        if (res > 30000 || res < 10)
                        {
                            string title = StringResource.chart_Pull + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                pullLmitNew = res;
                            }
                            else
                            {
                                text.Text = "30000";
                            }
                        }
                        else
                        {
                            pullLmitNew = res;
                        }
                        setting.PullLimit = pullLmitNew.ToString();
                    }
                    if (text.Name == "text_PowerLmit")
                    {
                        int res = Convert.ToInt32(text.Text);
                        if (res > 50000 || res < 50)
                        {
                            string title = StringResource.powerUpperLimit + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                powerLmitNew = res;
                            }
                            else
                            {
                                text.Text = "4500";
                            }
                        }
                        else
                        {
                            powerLmitNew = res;
                        }
                        setting.PowerLimit = powerLmitNew.ToString();
                    }
                    if (text.Name == "text_RpmLmit")
                    {
                        int res = Convert.ToInt32(text.Text);
                        // The upper RPM bound must not exceed 60000 and must not be below the
                        // applied lower bound rpmLmitL. For example, with rpmLmitL at 100, an
                        // input of 50 asks for confirmation.
                        if (res > 60000 || res < rpmLmitL)
                        {
                            string title = StringResource.RPMUpperLimit + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                rpmLmitHNew = res;
                            }
                            else
                            {
                                text.Text = "60000";
                            }
                        }
                        else
                        {
                            rpmLmitHNew = res;
                        }
                        setting.RpmLimitH = rpmLmitHNew.ToString();
                    }
                    if (text.Name == "text_RpmLmitL")
                    {
                        int res = Convert.ToInt32(text.Text);
                        // The lower RPM bound must be at least 100 and not above the applied upper
                        // bound rpmLmitH.
                        if (res > rpmLmitH || res < 100)
                        {
                            string title = StringResource.RPMLowerLimit + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                rpmLmitLNew = res;
                            }
                            else
                            {
                                text.Text = "100";
                            }
                        }
                        else
                        {
                            rpmLmitLNew = res;
                        }
                        setting.RpmLimitL = rpmLmitLNew.ToString();
                    }
                    if (text.Name == "text_PowerLossLmit")
                    {
                        int res = Convert.ToInt32(text.Text);
                        if (res > 50000 || res < 50)
                        {
                            string title = StringResource.powerusedUpperLimit + " " + infotitle;
                            if (ToolFunction.ShowMessageOkCancel(title))
                            {
                                powerLossLmitNew = res;
                            }
                            else
                            {
                                text.Text = "40000";
                            }
                        }
                        else
                        {
                            powerLossLmitNew = res;
                        }
                    }
                    setting.PowerLossLimit = powerLossLmitNew.ToString();
                }
                catch
                {
                    ToolFunction.ShowMessage(StringResource.infoInputV + text.Text + StringResource.infoInputNumErr);
                    text.Text = "10";
                }

                setting.Save();
            }
            else
            {
                ToolFunction.ShowMessage(StringResource.infoSetnull);
                text.Text = "30";
            }
        }
        /// <summary>
        /// Opens developer mode when the password matches the fixed text or rootModel is true. It
        /// enables the offset, damping and ratio inputs and hides the password group. In inner mode
        /// it also shows user_Config and hands it both connections. A wrong password does nothing
        /// and shows no message.
        /// </summary>
        private void button_EnterDevelope_Click(object sender, RoutedEventArgs e)
        {
            if (text_Password.Password == ("<developer-password>") || rootModel)
            {
                DevelopmentMode = true;
                text_RefOffset.IsEnabled = true;
                txtSpeedDamping.IsEnabled = true;
                txtSpeedRatio.IsEnabled = true;
                text_RefOffset2.IsEnabled = true;


                group_dev.Visibility = Visibility.Hidden;
                if (METV5.Home.HomeView.InnerMode)
                {
                    user_Config.Visibility = System.Windows.Visibility.Visible;
                    user_Config.Proctrol = proctrol;
                    user_Config.Proctrol2 = proctrol2;
                }
            }
        }
        #region 报警设置
        #endregion

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            wornEnable = true;
            // Stored as bool.ToString, "True" or "False", which Reload reads back through
            // Convert.ToBoolean.
            setting.WorningEnable = wornEnable.ToString();
            setting.Save();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            wornEnable = false;
            setting.WorningEnable = wornEnable.ToString();
            setting.Save();
        }
        #region 系统信息设置
        /// <summary>
        /// Shows the chosen folder in label_LogDir. A cancelled dialog leaves the label as it was.
        /// </summary>
        private void button_SaveForder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                label_LogDir.Content = folderDialog.SelectedPath;
            }

        }

        void ChangeTheme(string accentName, string themeName)
        {
            // First throws when no accent has the given name. Reload's call sits inside its try
            // block; the call from comb_sysColor_SelectionChanged does not.
            var theme = MahApps.Metro.ThemeManager.Accents.First(x => x.Name == accentName);
            MahApps.Metro.AppTheme appTheme = MahApps.Metro.ThemeManager.GetAppTheme(themeName);
            MahApps.Metro.ThemeManager.ChangeAppStyle(Application.Current, theme, appTheme);
        }

        private void comb_sysColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item text has the form "System.Windows.Controls.ComboBoxItem: Blue". Splitting
            // at ':' and trimming part 1 gives "Blue". The choice is applied at once and saved to
            // config.xml.
            string s = comb_sysColor.SelectedValue.ToString();
            string[] sArray = s.Split(':');
            string colorName = sArray[1].Trim();
            ChangeTheme(colorName, "BaseLight");
            setting.SysColorName = colorName;
            setting.Save();
        }
        /// <summary>
        /// Writes the language index, the bench mode (the combo index plus 1, so the first entry is
        /// stored as "1"), the model index and the model's display text to the System section. It
        /// then shows the notice, asks the application to shut down and restarts the executable.
        /// Application.Shutdown returns to its caller, so Restart still runs.
        /// </summary>
        private void button_applyThemColor_Click(object sender, RoutedEventArgs e)
        {
            int index = cbb_sysLang.SelectedIndex;
            iniHelper.WriteValue("System", "sysLangIndex", index.ToString());
            //测试台模式
            int idx = cbb_testBenchMode.SelectedIndex;
            int indexReal = idx + 1;
            iniHelper.WriteValue("System", "testbenchmode", indexReal.ToString());


            int indexm = cbb_testBenchModel.SelectedIndex;
            iniHelper.WriteValue("System", "testbenchmodel", indexm.ToString());


            string modelName = cbb_testBenchModel.Text;
            iniHelper.WriteValue("System", "testbenchmodelValue", modelName);

            ToolFunction.ShowMessage(StringResource.LanChangeInfo);
            Application.Current.Shutdown();
            this.Restart();
        }

        /// <summary>
        /// Finds the running executable's path, waits two seconds on the calling thread, then
        /// starts a new thread to launch it. That thread is a foreground thread, so the process
        /// stays alive until the launch call has run.
        /// </summary>
        private void Restart()
        {
            Thread tr = new Thread(run);
            object exePath = Process.GetCurrentProcess().MainModule.FileName;
            Thread.Sleep(2000);
            tr.Start(exePath);
        }
        /// <summary>
        /// Starts the executable with no arguments.
        /// </summary>
        private void run(object exePath)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = exePath.ToString();
            p.Start();
        }
        /// <summary>
        /// Stores the index as text in setting but does not save it. It reaches config.xml on the
        /// next setting.Save call from this window. Reload's assignment of the selected index also
        /// runs this handler.
        /// </summary>
        private void comb_WorningMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            setting.WorningMode = comb_WorningMode.SelectedIndex.ToString();
            if (comb_WorningMode.SelectedIndex == 1)
            {
                lmitShutDown = false;
            }
            else
            {
                lmitShutDown = true;
            }

        }
        #endregion
        /// <summary>
        /// Requests parameters from the primary device, and from the second one in double-machine
        /// mode. Nothing here reads a reply.
        /// </summary>
        private void button_GetParameter_Click(object sender, RoutedEventArgs e)
        {
            this.Proctrol.SendCmd(CMD.GetPara);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                proctrol2.SendCmd(CMD.GetPara);
            }
        }

        /// <summary>
        /// Sends the reboot command to the primary device, and to the second one in double-machine
        /// mode, without checking PortOpenFlg.
        /// </summary>
        private void button_DevReboot_Click(object sender, RoutedEventArgs e)
        {
            this.Proctrol.SendCmd(CMD.DevRoboot);
            if (TestBench.Mode == (int)Const.DeviceMode.FourSyncDoubleMachine)
            {
                proctrol2.SendCmd(CMD.DevRoboot);
            }

        }

        /// <summary>
        /// 单线程返回无法使用 Invoke方式返回的参数
        /// </summary>
        public void UpdataParameter()
        {
            // Fills the D1 and D2 fields from each connection's parameterData, in the same units
            // button_SetParameter_Click sends.
            text_PwmH.Text = proctrol.parameterData.PwmH.ToString();
            text_PwmL.Text = proctrol.parameterData.PwmL.ToString();
            text_PolseNum.Text = proctrol.parameterData.PolesNum.ToString();
            text_bladeNum.Text = proctrol.parameterData.BladeNum.ToString();
            // Converts thousandths back to volts, the reverse of the ×1000 in
            // button_SetParameter_Click: 150 is shown as "0.15".
            double refOff = ((double)proctrol.parameterData.VolOffset) / 1000;
            text_RefOffset.Text = refOff.ToString();
            //油门量程第二路
            text_PwmH2.Text = proctrol2.parameterData.PwmH.ToString();
            text_PwmL2.Text = proctrol2.parameterData.PwmL.ToString();
            text_PolseNum2.Text = proctrol2.parameterData.PolesNum.ToString();
            text_bladeNum2.Text = proctrol2.parameterData.BladeNum.ToString();
            double refOff2 = ((double)proctrol2.parameterData.VolOffset) / 1000;
            text_RefOffset2.Text = refOff2.ToString();

            // Speed coefficients are displayed only for edition 2, the only edition that is sent
            // SetSpeedCoefficient.
            if (this.Proctrol.EditionVnum == 2)
            {
                txtSpeedDamping.Text = proctrol.parameterData.SpeedDamping.ToString();
                txtSpeedRatio.Text = proctrol.parameterData.SpeedRatio.ToString();
            }
            user_Config.UpdataParameter();
        }


        /// <summary>
        /// Applies and saves all eight limits only while proctrol.ThrottleLock is true. Otherwise
        /// it shows the infoArm1 message and changes nothing. Unlike text_LostFocus, it copies the
        /// box texts to setting exactly as typed, without range checks.
        /// </summary>
        private void button_ApplyWorning_Click(object sender, RoutedEventArgs e)
        {
            if (proctrol.ThrottleLock)
            {
                volLmit = Convert.ToSingle(text_VolLmit.Text);
                currentLmit = Convert.ToInt32(text_CurrentLmit.Text);
                motoTempLmit = Convert.ToInt32(text_motoTempLmit.Text);
                pullLmit = Convert.ToInt32(text_PullLmit.Text);
                powerLmit = Convert.ToInt32(text_PowerLmit.Text);
                rpmLmitH = Convert.ToInt32(text_RpmLmit.Text);
                powerLossLmit = Convert.ToInt32(text_PowerLossLmit.Text);
                rpmLmitL = Convert.ToInt32(text_RpmLmitL.Text);

                setting.VolLimit = text_VolLmit.Text;
                setting.CurrentLimit = text_CurrentLmit.Text;
                setting.TempLimit = text_motoTempLmit.Text;
                setting.PullLimit = text_PullLmit.Text;
                setting.PowerLimit = text_PowerLmit.Text;
                setting.RpmLimitH = text_RpmLmit.Text;
                setting.RpmLimitL = text_RpmLmitL.Text;
                setting.PowerLossLimit = text_PowerLossLmit.Text;
                setting.Save();
                ToolFunction.ShowMessage(StringResource.infoSaveSuc);
            }
            else
            {
                ToolFunction.ShowMessage(StringResource.infoArm1);
            }

        }

        /// <summary>
        /// Opens the firmware-update window for the primary connection. The Close call goes through
        /// SettingWindow_Closing, so this window is hidden, not destroyed.
        /// </summary>
        private void button_Updata_Click(object sender, RoutedEventArgs e)
        {
            IAPWindow win = new IAPWindow(proctrol);
            win.Show();
            this.Close();
        }

        /// <summary>
        /// Handles both states by reading IsChecked, and renames the increment caption and every
        /// existing card. Cards created afterwards take their title and mode from ckbSpeedMode in
        /// AddAutoCard.
        /// </summary>
        private void ckbSpeedMode_Checked(object sender, RoutedEventArgs e)
        {
            if ((bool)ckbSpeedMode.IsChecked)
            {
                labThroSizeTitle.Content = "转速增量（%）：";
                RefreshGridOnlyTitle("转速（%）：");
            }
            else
            {
                labThroSizeTitle.Content = "油门增量（%）：";
                RefreshGridOnlyTitle("油门（%）：");
            }
        }

        /// <summary>
        /// Shows a confirmation only when SaveTestInfo returns true. A failure is silent.
        /// </summary>
        private void btn_saveTestInfo_Click(object sender, RoutedEventArgs e)
        {
            if (SaveTestInfo())
            {
                ToolFunction.ShowMessage(StringResource.infoTestinfoSave);
            }
            else
            {
            }
        }
        /// <summary>
        /// 保存测试信息
        /// </summary>
        public bool SaveTestInfo()
        {
            bool bl = false;
            try
            {
                string motorModel = txt_MotorModel.Text;
                string propellerModel = txt_PropellerModel.Text;
                string ztwModel = txt_ZTWmodel.Text;
                string tester = txt_Tester.Text;
                string powerModel = txt_Powermodel.Text;
                string memo = txt_Memo.Text;
                int deviceRunMode = comb_DeviceMode.SelectedIndex;
                string section = "TestInfo";
                iniHelper.WriteValue(section, "motorModel", motorModel);
                iniHelper.WriteValue(section, "propellerModel", propellerModel);
                iniHelper.WriteValue(section, "ztwModel", ztwModel);
                iniHelper.WriteValue(section, "testerName", tester);
                iniHelper.WriteValue(section, "powerModel", powerModel);
                iniHelper.WriteValue(section, "memo", memo);
                iniHelper.WriteValue(section, "deviceRunMode", deviceRunMode.ToString());
                bl = true;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            return bl;
        }

        /// <summary>
        /// Switches the language at once. Index 1 also loads the English constants and index 2 the
        /// traditional-Chinese ones; index 0 and any other index select zh-cn without a ConstVInit
        /// call. The choice reaches the INI only through button_applyThemColor_Click.
        /// </summary>
        private void cbb_sysLang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = cbb_sysLang.SelectedIndex;
            if (index == 0)
            {
                //zh-cn	中文简体	中国
                GlobalClass.ChangeLanguage("zh-cn");
            }
            else if (index == 1)
            {
                //en-us	英语	美国
                MILETEC.Model.ConstVInit.EnglishConstV();
                GlobalClass.ChangeLanguage("en-us");
            }
            else if (index == 2)
            {
                //zh-tw	繁体中文	中国台湾
                MILETEC.Model.ConstVInit.Chinese2ConstV();
                GlobalClass.ChangeLanguage("zh-tw");
            }
            else
            {
                GlobalClass.ChangeLanguage("zh-cn");
            }
        }

        /// <summary>
        /// Opens a new help window on every click, keyed by the clicked image's Uid.
        /// </summary>
        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img = (Image)sender;
            string buttonName = img.Uid;
            METV5.Windows.HelpPage hp = new Windows.HelpPage(buttonName);
            hp.Show();
        }

        /// <summary>
        /// 对应油门锁定打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetroWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space sends ThrottleLock twice, 10 ms apart, when the throttle is not already
            // locked. The key is always marked handled, so it never reaches the focused control.
            // F8 shows the factory tab, and F7 or F9 hide it.
            System.Windows.Input.Key keyID = e.Key;
            if (keyID == System.Windows.Input.Key.Space)
            {
                if (!proctrol.ThrottleLock)
                {

                    proctrol.SendCmd(CMD.ThrottleLock);
                    Thread.Sleep(10);
                    proctrol.SendCmd(CMD.ThrottleLock);
                }
                e.Handled = true;
            }
            else
            {
                if (keyID == System.Windows.Input.Key.F8)
                {
                    FactroySet = true;
                }

                if (keyID == System.Windows.Input.Key.F9 || keyID == System.Windows.Input.Key.F7)
                {
                    FactroySet = false;
                }
            }

        }

        private void cbb_testBenchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses index 0 when the combo field is still null. Each change of bench mode reloads
            // the model list and selects its first entry.
            int index = 0;
            if (cbb_testBenchMode != null)
            {
                index = cbb_testBenchMode.SelectedIndex;
            }
            initDDL(index);

        }
        /// <summary>
        /// Fills cbb_testBenchModel for a bench-mode index. Index 0 gives five kg-based entries,
        /// index 1 gives four, and index 2 gives kW entries. Any other index builds nothing and
        /// leaves the current list and selection in place. selectIndex then picks the entry:
        /// initDDL(1, 3) selects "Max".
        /// </summary>
        private void initDDL(int index, int selectIndex = 0)
        {
            List<string> list = new List<string>();
            if (index == 0)
            {
                list.Add("10 KG");
                list.Add("30 KG");
                list.Add("70 KG");
                list.Add("5 KG(高精度)");
                list.Add("Max");
                if (cbb_testBenchModel != null)
                {
                    cbb_testBenchModel.ItemsSource = list;
                    cbb_testBenchModel.SelectedIndex = selectIndex;
                }
            }
            if (index == 1)
            {
                list.Add("10 KG");
                list.Add("30 KG");
                list.Add("70 KG");
                list.Add("Max");
                if (cbb_testBenchModel != null)
                {
                    cbb_testBenchModel.ItemsSource = list;
                    cbb_testBenchModel.SelectedIndex = selectIndex;
                }
            }
            if (index == 2)
            {
                list.Add("15 KW");
                list.Add("30 KW");
                list.Add("50 KW");
                list.Add("Max");

                if (cbb_testBenchModel != null)
                {
                    cbb_testBenchModel.ItemsSource = list;
                    cbb_testBenchModel.SelectedIndex = selectIndex;
                }
            }
        }
    }
}
