/*
 * Edits and saves the settings of a test device reached through a Proctrol link. Alarm limits,
 * theme colour, log folder and warning options live in the APPSetting config. Language, speed
 * limits, test information and the auto-throttle setup live in INI sections. Each alarm limit has
 * a pending "New" field, which text_LostFocus fills after a range check, and a live field, which
 * Reload copies from the pending one and button_ApplyWorning_Click sets straight from the text
 * boxes. In custom auto-test mode, each throttle step is an AutoThrottleCard in grid_ThrottleCard,
 * mirrored in autoThrottle.CardList and stored as "percent,hold^percent,hold". Closing only hides
 * the window, so one instance keeps its state between openings.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro;
using System.Linq;
using METV5.Tools;
using METV5.view;
using System.Windows.Input;
using System.Collections.Generic;
using METV5.Lang;
using METV5.Windows;
using System.Text.RegularExpressions;

namespace METV5
{
    /// <summary>
    /// Interaction logic for SettingWindow.xaml
    /// </summary>
    public partial class SettingWindow : MetroWindow
    {

        /// <summary>
        /// Set to true only by button_EnterDevelope_Click, and nothing in this class sets it back.
        /// While true, button_SetParameter_Click also reads, checks and sends the pull, torque and
        /// speed-coefficient values.
        /// </summary>
        bool DevelopmentMode = false;
        /// <summary>
        /// Holds the auto-test mode, the increase step, the hold time and CardList. CardList has to
        /// match the AutoThrottleCard children of grid_ThrottleCard: both add paths put a card in
        /// both places, RefreshGrid rebuilds the list from the grid, and btn_LoadFile_Click clears
        /// both.
        /// </summary>
        AutoThrottle autoThrottle = new AutoThrottle();
        internal AutoThrottle AutoThrottle { get => autoThrottle; set => autoThrottle = value; }

        /// <summary>
        /// Device link passed to the constructor. It supplies the port state, the throttle lock,
        /// EditionVnum and the parameterData read back from the device, and it sends every command
        /// in this window.
        /// </summary>
        Proctrol proctrol;
        public Proctrol Proctrol { get => proctrol; set => proctrol = value; }
        /// <summary>
        /// The live alarm limits start here. Other code reads them through these properties. Reload
        /// copies them from the pending *New fields, and button_ApplyWorning_Click parses them
        /// straight from the text boxes.
        /// </summary>
        float volLmit;
        public float VolLmit { get => volLmit; set => volLmit = value; }
        int currentLmit;
        public int CurrentLmit { get => currentLmit; set => currentLmit = value; }
        int motoTempLmit;
        public int MotoTempLmit { get => motoTempLmit; set => motoTempLmit = value; }
        int pullLmit;
        public int PullLmit { get => pullLmit; set => pullLmit = value; }
        int powerLmit;
        public int PowerLmit { get => powerLmit; set => powerLmit = value; }
        int rpmLmitH;
        public int RpmLmitH { get => rpmLmitH; set => rpmLmitH = value; }
        int powerLossLmit;
        public int PowerLossLmit { get => powerLossLmit; set => powerLossLmit = value; }
        /// <summary>
        /// comb_WorningMode_SelectionChanged sets this to false when index 1 is chosen and to true
        /// for any other index.
        /// </summary>
        bool lmitShutDown=false;
        public bool LmitShutDown { get => lmitShutDown; set => lmitShutDown = value; }
        /// <summary>
        /// The checkbox handlers flip this and save it to the config at once.
        /// </summary>
        bool wornEnable=false;
        public bool WornEnable { get =>  wornEnable; set => wornEnable = value; }
        int rpmLmitL;
        public int RpmLmitL { get => rpmLmitL; set => rpmLmitL = value; }

        /// <summary>
        /// Pending limits written by text_LostFocus after its range prompt. They reach the live
        /// fields only when Reload runs again.
        /// </summary>
        float volLmitNew;
        int currentLmitNew;
        int motoTempLmitNew;
        int pullLmitNew;
        int powerLmitNew;
        int rpmLmitHNew;
        int rpmLmitLNew;
        int powerLossLmitNew;

        bool setParaEnable;
        /// <summary>
        /// The setter turns on or off the parameter buttons, the warning checkbox, the auto-test
        /// inputs and every card in the grid together. button_AddThCard is not in this set, because
        /// the selected auto-test mode controls it.
        /// </summary>
        public bool SetParaEnable
        {
            get { return setParaEnable; }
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
                foreach (System.Windows.UIElement item in grid_ThrottleCard.Children)
                {
                    if (item is AutoThrottleCard)
                    {
                        AutoThrottleCard card = (AutoThrottleCard)item;
                        card.IsEnabled = value;
                    }
                }
            }

        }

        /// <summary>
        /// setting stores its values as strings and saves them through Save. iniHelper reads typed
        /// defaults when a key is missing, such as 0 for the language index or 10000 for the top
        /// speed.
        /// </summary>
        APPSetting setting = new APPSetting("config.xml");
        INIHelper iniHelper = new INIHelper("Engine");
        bool rootModel = false;
        public SettingWindow(Proctrol proctrolObj)
        {
            // InitializeComponent must run first, because every later line touches controls that
            // it creates.
            InitializeComponent();
            this.Closing += SettingWindow_Closing;//防止关闭窗口
            //权限设置
            text_PullPara.IsEnabled = false;
            text_RefOffset.IsEnabled = true;
            text_ToqguePara.IsEnabled = false;
            button_AddThCard.IsEnabled = false;
            Proctrol = proctrolObj;
            //速度模式参数设置显示
            if (Proctrol.EditionVnum == 2 || Proctrol.EditionVnum == 3)
            {
                ckbSpeedMode.Visibility = System.Windows.Visibility.Visible;
                speedControlSet.Visibility = System.Windows.Visibility.Visible;
                speedVControlSet.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ckbSpeedMode.Visibility = System.Windows.Visibility.Hidden;
                speedControlSet.Visibility = System.Windows.Visibility.Hidden;
                speedVControlSet.Visibility = System.Windows.Visibility.Hidden;
            }
            // This fills a default log path only when the XAML left the label empty. Reload then
            // overwrites it with setting.LogDir.
            if (label_LogDir.Content == null)
            {
                label_LogDir.Content = ToolFunction.GetLogDataAndNameFullPath();
            }
            //主题初始化
            foreach (var item in ThemeManager.Accents)
            {
                ComboBoxItem cbb = new ComboBoxItem();
                cbb.Content = item.Name;
                comb_sysColor.Items.Add(cbb);
            }


            // Reload runs before InitAutoTestSet, so the config, the limits and the theme are in
            // place before the INI-driven cards and mode are built.
            Reload();
            InitAutoTestSet();
        }
        /// <summary>
        /// Rereads the config and INI into the controls, then derives the pending and live limits
        /// from the text boxes. It is public, so callers can refresh an already open window.
        /// </summary>
        public void Reload()
        {
            setting.Load();
            InitTestInfo();
            // An exception anywhere in this block drops the remaining assignments and shows no
            // message. For example, a non-numeric WorningMode stops it before the limit boxes are
            // filled.
            try
            {
                comb_sysColor.Text = setting.SysColorName;
                label_LogDir.Content = setting.LogDir;
                comb_WorningMode.SelectedIndex = Convert.ToInt32(setting.WorningMode);
                check_WorningEnable.IsChecked = Convert.ToBoolean(setting.WorningEnable);
                text_VolLmit.Text = setting.VolLimit;
                text_CurrentLmit.Text = setting.CurrentLimit;
                text_motoTempLmit.Text = setting.TempLimit;
                text_PullLmit.Text = setting.PullLimit;
                text_PowerLmit.Text = setting.PowerLimit;
                text_RpmLmit.Text = setting.RpmLimitH;
                text_RpmLmitL.Text = setting.RpmLimitL;
                text_PowerLossLmit.Text = setting.PowerLossLimit;
                // Setting SelectedIndex raises cbb_sysLang_SelectionChanged when the index
                // changes, so loading also switches the culture through
                // GlobalClass.ChangeLanguage.
                int sysLangindex = iniHelper.ReadValue("System", "sysLangIndex", 0);
                cbb_sysLang.SelectedIndex = sysLangindex;
                // 10000 is used only when the SpeedSet section has no maxSpeed key.
                int MaxSpeed = 10000;
                MaxSpeed = iniHelper.ReadValue("SpeedSet", "maxSpeed", MaxSpeed);
                txtSpeedmax.Text = MaxSpeed.ToString();
                string speeDamping = iniHelper.ReadValue("SpeedSet", "speedDamping", "20");
                string speeRatio = iniHelper.ReadValue("SpeedSet", "speedRatio", "4");
                txtSpeedDamping.Text = speeDamping;
                txtSpeedRatio.Text = speeRatio;
                // ChangeTheme uses First, which throws when no accent has the saved name. That
                // exception lands in this catch.
                ChangeTheme(comb_sysColor.Text, "BaseLight");

            }
            catch
            {
            }


            #region 启动时初始化保存修I改了的数值
            // Parsing stops at the first box that is not numeric. The pending fields after it keep
            // their earlier values, or zero on the first load, and the copy below still runs for
            // all eight.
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
            catch { }
            // Every live limit is overwritten from its pending value here, so edits made through
            // text_LostFocus take effect on the next Reload.
            volLmit = volLmitNew;
            currentLmit = currentLmitNew;
            motoTempLmit = motoTempLmitNew;
            pullLmit = pullLmitNew;
            powerLmit = powerLmitNew;
            rpmLmitH = rpmLmitHNew;
            powerLossLmit = powerLossLmitNew;
            rpmLmitL = rpmLmitLNew;
            #endregion
            user_Config.Refresh();
        }
        /// <summary>
        /// Calls ApplyValue on each card in CardList, in list order. A card that is in the grid but
        /// missing from the list is skipped.
        /// </summary>
        public void AutoThrottleCardApply()
        {
            foreach (AutoThrottleCard item in autoThrottle.CardList)
            {
                item.ApplyValue();
            }
        }
        //重写 Closing 事件，防止用户关闭设置窗口，避免设置变量丢失
        private void SettingWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true; //这个则是禁止关闭窗口，并设为隐藏窗口

            this.Hide();
        }

        private void checkChartChecked(object sender, RoutedEventArgs e)
        {

            if (sender is CheckBox)
            {
                CheckBox check = (CheckBox)sender;

            }
            else
            {
                RadioButton check = (RadioButton)sender;
            }
        }
        private void checkChartUnchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox check = (CheckBox)sender;

            }
            else
            {
                RadioButton check = (RadioButton)sender;
            }
        }

        /// <summary>
        /// The add button's own Grid.Row marks the next free row. The new card takes that row and
        /// the button moves down one. For example, with the button on row 2, the card goes to row 2
        /// with Index 3 and ThPercent 30, and the button moves to row 3.
        /// </summary>
        private void button_AddThCard_Click(object sender, RoutedEventArgs e)
        {
            #region 添加油门卡片类

            int rows = (int)button_AddThCard.GetValue(Grid.RowProperty);
            // Beyond row 4 the grid grows and gets an extra Auto row. For rows = 5, the height
            // becomes (5+2)*42 = 294.
            if (rows > 4)
            {
                this.grid_ThrottleCard.Height = (rows + 2) * 42;
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength();
                grid_ThrottleCard.RowDefinitions.Add(row);
            }
            button_AddThCard.SetValue(Grid.RowProperty, rows + 1);
            AutoThrottleCard card = null;
            bool speed = (bool)(ckbSpeedMode.IsChecked);
            // In speed mode the card label is a fixed Chinese string. Otherwise it is the
            // localized Throttle2 resource.
            if (speed)
            {
                card = new AutoThrottleCard("转速(%)：");
            }
            else
            {
                string title = METV5.Lang.StringResource.Throttle2;
                card = new AutoThrottleCard(title);
            }
            card.Index = rows + 1;
            // The default percent is ten times the Index, capped at 100. Index 11 and later all
            // start at 100.
            int per = (card.Index) * 10; if (per > 100) per = 100; if (per < 10) per = 1;
            card.ThPercent = per;
            card.TimeHold = 200;
            // The card's remove event leads to RefreshGrid, which renumbers the cards below and
            // rebuilds CardList.
            card.CardRemoveEventHandler += new System.Windows.RoutedEventHandler(Card_CardRemoveEventHandler);
            grid_ThrottleCard.Children.Add(card);
            autoThrottle.CardList.Add(card);
            card.SetValue(Grid.RowProperty, rows);
            #endregion
        }

        /// <summary>
        /// Casts the routed args to the card's own argument type to read the index it carries.
        /// RefreshGrid compares that index with each card's Grid.Row.
        /// </summary>
        private void Card_CardRemoveEventHandler(object sender, RoutedEventArgs e)
        {
            AutoThrottleCard.MyEventArge r = (AutoThrottleCard.MyEventArge)e;
            RefreshGrid(r.index);
        }
        /// <summary>
        /// Rebuilds CardList from the grid. Cards below the lost row move up one row and get Index
        /// equal to their old row, which keeps Index = row + 1. The card on the lost row is left
        /// out of the list. Example: cards on rows 0, 1 and 2 with lost = 1 leave row 0 as it is,
        /// drop row 1, and move row 2 to row 1 with Index 2.
        /// </summary>
        private void RefreshGrid(int lost)
        {
            autoThrottle.CardList.Clear();
            foreach (System.Windows.UIElement item in grid_ThrottleCard.Children)
            {
                if (item is AutoThrottleCard)
                {
                    int rows = (int)item.GetValue(Grid.RowProperty);
                    if (rows > lost)
                    {
                        item.SetValue(Grid.RowProperty, rows - 1);
                        AutoThrottleCard card = (AutoThrottleCard)item;
                        card.Index = rows;
                    }

                    if (rows != lost)
                    {
                        autoThrottle.CardList.Add((AutoThrottleCard)item);
                    }
                }
            }
            // The button moves up one row to stay just after the last card. Above 6 rows, the
            // height follows the button's row before the move, at 42 per row.
            int rowCount = (int)button_AddThCard.GetValue(Grid.RowProperty);
            if (rowCount > 6)
            {
                this.grid_ThrottleCard.Height = rowCount * 42;
            }
            button_AddThCard.SetValue(Grid.RowProperty, rowCount - 1);
            // The add button is enabled and shown here whatever auto-test mode is selected.
            button_AddThCard.IsEnabled = true;
            button_AddThCard.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Only the label of each existing card changes. The values and rows stay as they are.
        /// </summary>
        private void RefreshGridOnlyTitle(string title)
        {
            foreach (System.Windows.UIElement item in grid_ThrottleCard.Children)
            {
                if (item is AutoThrottleCard)
                {
                    AutoThrottleCard card = (AutoThrottleCard)(item);
                    card.ThroSizeTitle = title;
                }


            }
        }
        /// <summary>
        /// SelectedValue is a ComboBoxItem, whose ToString reads
        /// "System.Windows.Controls.ComboBoxItem: Text". Splitting on ':' leaves " Text" with a
        /// leading space, which is why the comparisons and case labels start with a space. Any
        /// exception, such as no selection, is swallowed.
        /// </summary>
        private void comb_AutoTestMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string str = comb_AutoTestMode.SelectedValue.ToString();
                string[] item = str.Split(':');
                // Custom mode hides the increase and hold inputs and shows the card grid and the
                // template and file buttons. Every other mode does the reverse.
                if (item[1] == " " + Lang.StringResource.Costum)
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

                // The Chinese and English labels map to the same modes. An unmatched label leaves
                // autoThrottle.Mode unchanged.
                switch (item[1])
                {
                    case " 增长":
                    case " Increase":
                        autoThrottle.Mode = AutoThrottle.AutoThWorkMode.Increase;
                        break;
                    case " 一个循环":
                    case " Cycle":
                        autoThrottle.Mode = AutoThrottle.AutoThWorkMode.Cycle;
                        break;
                    case " 自定义":
                    case " Costum":
                        autoThrottle.Mode = AutoThrottle.AutoThWorkMode.Costum;
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }

        }
        //自动测试模式之自定义模式增加卡片模块
        private void AddAutoCard(int thrPercent, int timeHold)
        {
            #region 添加油门卡片类

            int rows = (int)button_AddThCard.GetValue(Grid.RowProperty);
            button_AddThCard.SetValue(Grid.RowProperty, rows + 1);
            AutoThrottleCard card = null;
            bool speed = (bool)(ckbSpeedMode.IsChecked);
            if (speed)
            {
                card = new AutoThrottleCard("转速(%)：");
            }
            else
            {
                string title = METV5.Lang.StringResource.Throttle2;
                card = new AutoThrottleCard(title);
            }
            card.Index = rows + 1;
            card.ThPercent = thrPercent;
            card.TimeHold = timeHold;
            card.CardRemoveEventHandler += new System.Windows.RoutedEventHandler(Card_CardRemoveEventHandler);
            grid_ThrottleCard.Children.Add(card);
            autoThrottle.CardList.Add(card);
            card.SetValue(Grid.RowProperty, rows);
            #endregion
        }
        #region 初始化

        /// <summary>
        /// Copies the TestInfo section into the text fields. SaveTestInfo writes back the same
        /// keys. deviceRunMode falls back to combo index 0.
        /// </summary>
        private void InitTestInfo()
        {
            string section = "TestInfo";
            string motorModel = iniHelper.ReadValue(section, "motorModel", "");
            string propellerModel = iniHelper.ReadValue(section, "propellerModel", "");
            string lormetecModel = iniHelper.ReadValue(section, "lormetecModel", "");
            string testerName = iniHelper.ReadValue(section, "testerName", "张三");
            string powerModel = iniHelper.ReadValue(section, "powerModel", "");
            string memo = iniHelper.ReadValue(section, "memo", "");
            int deviceRunMode = iniHelper.ReadValue(section, "deviceRunMode", 0);
            txt_MotorModel.Text = motorModel;
            txt_PropellerModel.Text = propellerModel;
            txt_ZTWmodel.Text = lormetecModel;
            txt_Powermodel.Text = powerModel;
            txt_Tester.Text = testerName;
            txt_Memo.Text = memo;
            comb_DeviceMode.SelectedIndex = deviceRunMode;
        }
        /// <summary>
        /// Restores the auto-test inputs and the custom cards from the ThroControl section. A
        /// stored value that is not numeric throws out of this method, and so out of the
        /// constructor, because nothing here catches it.
        /// </summary>
        private void InitAutoTestSet()
        {
            string section = "ThroControl";
            string auType = iniHelper.ReadValue(section, "AutoControlType", "");
            string mode = iniHelper.ReadValue(section, "Mode", "Increase");
            string thrPercen = iniHelper.ReadValue(section, "ThPercent", "10");
            string thrHoldTime = iniHelper.ReadValue(section, "HoldTime", "20");
            string customStr = iniHelper.ReadValue(section, "customStr", "");
            text_ThIncrease.Value = Convert.ToDouble(thrPercen);
            text_ThHold.Value = Convert.ToDouble(thrHoldTime);
            int selectIndex = 0;
            // The stored names are the AutoThWorkMode names that SaveAutoTestSet writes. An
            // unknown name falls back to index 0. Setting SelectedIndex raises
            // comb_AutoTestMode_SelectionChanged, which sets the mode and the visibility.
            switch (mode)
            {
                case "Increase":
                    selectIndex = 0;
                    break;
                case "Cycle":
                    selectIndex = 1;
                    break;
                case "Costum":
                    selectIndex = 2;
                    break;
            }
            comb_AutoTestMode.SelectedIndex = selectIndex;
            // Records are split on '^' and fields on ','. For example, "10,200^20,300" makes two
            // cards, 10% held for 200 and 20% held for 300.
            if (customStr != "")
            {
                string[] cardStr = customStr.Split('^');
                // One extra row is counted for the add button. Above 6 rows, the grid grows to 42
                // per row and gets that many Auto rows added after its existing ones.
                int cardCount = cardStr.Length + 1;
                if (cardCount > 6)
                {
                    this.grid_ThrottleCard.Height = cardCount * 42;
                    InitRows(cardCount, grid_ThrottleCard);
                }
                for (int i = 0; i < cardStr.Length; i++)
                {
                    string[] record = cardStr[i].Split(',');
                    int thr = Convert.ToInt32(record[0]);
                    int holdtime = Convert.ToInt32(record[1]);
                    AddAutoCard(thr, holdtime);
                }
            }
        }
        #region Grid布局生成函数（测试用）

        /// <summary>
        /// Appends rowCount rows. The default GridLength means Auto sizing. A count of zero or less
        /// adds nothing.
        /// </summary>
        private void InitRows(int rowCount, Grid g)//generate the rows
        {
            while (rowCount-- > 0) //use the loop to create the rows with the fixed size
            {
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength();
                g.RowDefinitions.Add(row);
            }
        }

        private void InitColumns(int colCount, Grid g)//generate the columns
        {
            while (colCount-- > 0) //use the loop to create the columns with the fixed size
            {
                ColumnDefinition col = new ColumnDefinition();
                col.Width = new GridLength();
                g.ColumnDefinitions.Add(col);

            }
        }

        /// <summary>
        /// Fills g with 5 rows, 5 columns and one empty Image per cell, 25 in all.
        /// </summary>
        private void Init(Grid g)//initialize the grid, add a Grid row and column in the grid.
        {
            InitRows(5, g);  //we generate 5 rows
            InitColumns(5, g); //we generate 5 columns

            for (int rows = 0; rows < 5; rows++) //create one image per cell
            {
                for (int cols = 0; cols < 5; cols++)
                {
                    Image img = new Image();
                    g.Children.Add(img);
                    Grid.SetColumn(img, cols);
                    Grid.SetRow(img, rows);
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Writes the ThroControl section that InitAutoTestSet reads. It returns false, and drops
        /// the exception message, if any step throws.
        /// </summary>
        public bool SaveAutoTestSet()
        {
            bool ret = false;
            try
            {

                // The enum name (Increase, Cycle or Costum) is what InitAutoTestSet's switch
                // expects.
                string mode = autoThrottle.Mode.ToString();
                string thrPercen = text_ThIncrease.Value.ToString();
                // The hold value is stored in the box's own units. text_ThHold_SelectionChanged is
                // what scales it by 1000 into autoThrottle.
                string thrHoldTime = text_ThHold.Value.ToString();
                string auType = "";
                string customStr = "";

                int count = autoThrottle.CardList.Count;
                if (count > 0)
                {
                    // Cards are written in CardList order. Two cards give "10,200^20,300^" before
                    // the trailing '^' is removed.
                    for (int i = 0; i < count; i++)
                    {
                        AutoThrottleCard card = autoThrottle.CardList[i];
                        customStr = customStr + card.ThPercent.ToString() + "," + card.TimeHold.ToString() + "^";
                    }
                }
                // With no cards, customStr stays empty, and InitAutoTestSet then builds no cards.
                if (customStr.Length > 0)
                {
                    customStr = customStr.Remove(customStr.Length - 1);

                }
                string section = "ThroControl";

                iniHelper.WriteValue(section, "AutoControlType", auType);
                iniHelper.WriteValue(section, "Mode", mode);
                iniHelper.WriteValue(section, "ThPercent", thrPercen);
                iniHelper.WriteValue(section, "HoldTime", thrHoldTime);
                iniHelper.WriteValue(section, "customStr", customStr);
                ret = true;

            }
            catch (Exception e)
            {
                string str = e.Message;
            }
            return ret;
        }
        private void btn_saveAutoThrSet_Click(object sender, RoutedEventArgs e)
        {
            if (SaveAutoTestSet())
            {
                string infoAutoSetSuc = "自动测试设置信息保存完成。";
                if (!Lang.GlobalClass.IsChinese)
                {
                    infoAutoSetSuc = "The automatic test setup information is saved.";
                }
                ToolFunction.ShowMessage(infoAutoSetSuc);
            }
        }
        /// <summary>
        /// Asks for a path and has LogOperate write the CSV template there. Nothing happens if the
        /// dialog is cancelled.
        /// </summary>
        private void btn_TempLoad_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();//创建文件保存对象
            dialog.InitialDirectory = ToolFunction.GetAutoTestSetDirectory();
            dialog.Filter = "自动测试宏定义模板文件(*csv)|*.csv";
            dialog.FilterIndex = 2;
            dialog.DefaultExt = ".csv";
            dialog.DereferenceLinks = false;
            dialog.Title = "下载自动测试宏定义模板";
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = dialog.FileName;
                LogOperate LO = new LogOperate();
                LO.CreateAutoTestTempFile(filePath);
            }
        }

        /// <summary>
        /// Replaces all cards with the rows of a CSV macro file. The first three lines are skipped
        /// as headers. Each later line gives the percent in column 0 and a hold value in column 1,
        /// which is multiplied by 10. For example, "30,5" becomes a 30% card holding 50.
        /// </summary>
        private void btn_LoadFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();//创建文件打开对象
                dialog.Filter = "自动测试宏定义模板文件(*.csv)|*.csv;";
                dialog.InitialDirectory = ToolFunction.GetAutoTestSetDirectory();
                dialog.DefaultExt = ".csv";
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    String testRecordFileName = dialog.FileName;
                    LogOperate LO = new LogOperate();
                    List<string> lines = LO.OpenLogFile(testRecordFileName);
                    // The file needs more than three lines, that is, at least one data row after
                    // the headers. Otherwise the template error message is shown and the cards
                    // stay as they are.
                    if (lines != null && lines.Count > 3)
                    {
                        // This is the number of data rows plus one row for the add button. Eight
                        // lines give 5 cards and a count of 6, so the grid does not grow.
                        int cardCount = lines.Count - 2;
                        List<UIElement> elementList = new List<UIElement>();
                        foreach (UIElement item in grid_ThrottleCard.Children)
                        {
                            if (item is AutoThrottleCard)
                            {
                                elementList.Add(item);
                            }
                        }
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            try
                            {
                                grid_ThrottleCard.Children.Remove(elementList[i]);
                            }
                            catch (Exception ex)
                            {
                                ToolFunction.ShowMessage(ex.Message);
                            }
                        }
                        autoThrottle.CardList.Clear();
                        if (cardCount > 6)
                        {
                            this.grid_ThrottleCard.Height = cardCount * 42;
                            InitRows(cardCount, grid_ThrottleCard);
                        }
                        // The button goes back to row 0 so that AddAutoCard places the new cards
                        // from the top.
                        button_AddThCard.SetValue(Grid.RowProperty, 0);
                        for (int i = 3; i < lines.Count; i++)
                        {
                            string[] record = lines[i].Split(',');
                            // A line with fewer than two fields is skipped. A field that is not
                            // numeric throws to the outer catch, and the cards added before it
                            // stay.
                            if (record.Length > 1)
                            {
                                int thrPercent = Convert.ToInt32(record[0]);
                                int timeHold = Convert.ToInt32(record[1]) * 10;
                                AddAutoCard(thrPercent, timeHold);
                            }

                        }
                    }
                    else
                    {
                        ToolFunction.ShowMessage(Lang.StringResource.infoerrMacrotemplate);
                    }
                }
            }
            catch (Exception ex)
            {
                ToolFunction.ShowMessage(ex.Message);
            }
        }



        /// <summary>
        /// Truncates the box value to an int, so 12.7 becomes 12. A null value throws on the cast,
        /// the catch swallows it, and the previous AutoThIncrease stays.
        /// </summary>
        private void text_ThIncrease_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {
                double th = (double)text_ThIncrease.Value;
                autoThrottle.AutoThIncrease = (int)th;
            }
            catch
            {

            }

        }
        /// <summary>
        /// Each input event is rejected if it contains anything other than a digit.
        /// </summary>
        private void num_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = r.IsMatch(e.Text);
        }

        /// <summary>
        /// Allows digits and '.'. Each input is checked on its own, so a box can still collect
        /// several dots.
        /// </summary>
        private void numF_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^0-9.]+");
            e.Handled = r.IsMatch(e.Text);
        }

        /// <summary>
        /// Converts the box value to thousandths for AutoThHoldTime, so 0.5 becomes 500. A null
        /// value throws and is swallowed.
        /// </summary>
        private void text_ThHold_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            try
            {
                double? Vaule = text_ThHold.Value;
                double th = Vaule.Value;
                th = th * 1000;
                autoThrottle.AutoThHoldTime = Convert.ToInt32(th);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Allows digits, '.' and '-', so negative offsets can be typed.
        /// </summary>
        private void TextBox_PreviewInput(object sender, TextCompositionEventArgs e)
        {
            //屏蔽非法按键
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^0-9.-]+"); //匹配非数字
            e.Handled = r.IsMatch(e.Text);
        }

        /// <summary>
        /// Checks each parameter group on its own, showing a message for each failure and setting
        /// errFlg, so the user can see several errors in one click. Commands go out only when the
        /// port is open and no group failed.
        /// </summary>
        private void button_SetParameter_Click(object sender, RoutedEventArgs e)
        {
            int PwmLow = 1100, PwmHigh = 1900, PolsNum = 0, PullPara = 0, ToqguePara = 0, BladeNum = 0, RefOffset = 0, Volcail = 0;
            bool errFlg = false;
            int txtSpeeddamping = 0;
            int txtSpeedRatio = 0;
            #region PWM读取保存
            try
            {
                PwmLow = Convert.ToInt32(text_PwmL.Text);
                PwmHigh = Convert.ToInt32(text_PwmH.Text);
                // Valid when 800 ≤ low ≤ high ≤ 2200. For example, 1100 and 1900 pass, while 1900
                // and 1100 fail.
                if (PwmLow <= PwmHigh && PwmLow >= 800 && PwmHigh <= 2200)
                {
                }
                else
                {
                    errFlg = true;
                    string info = "PWM 值区间输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        info = "Please input PWM interval again.";
                    }
                    ToolFunction.ShowMessage(info);
                }

            }
            catch
            {
                string info = "PWM 值区间输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    info = "Please input PWM interval again.";
                }
                ToolFunction.ShowMessage(info);
                errFlg = true;
            }
            #endregion
            #region 极对数读取保存
            try
            {
                PolsNum = Convert.ToInt32(text_PolseNum.Text);
                // The pole pair count must be from 2 to 32.
                if (PolsNum <= 32 && PolsNum >= 2)
                {
                }
                else
                {
                    string info = "电机极对数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        info = "Please input again,Motor pole pairs input error!";
                    }
                    ToolFunction.ShowMessage(info);
                    errFlg = true;
                }
            }
            catch
            {
                string info = "电机极对数输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    info = "Please input again,Motor pole pairs input error!";
                }
                ToolFunction.ShowMessage(info);
                errFlg = true;
            }
            #endregion
            #region 桨叶数读取保存
            try
            {
                BladeNum = Convert.ToInt32(text_bladeNum.Text);
                if (BladeNum >= 2 && BladeNum <= 20)
                {
                }
                else
                {
                    string info = "桨叶数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        info = "Please input again,numbers of Blade input error!";
                    }
                    ToolFunction.ShowMessage(info);
                    errFlg = true;
                    // Resetting to 2 has no effect on sending, because errFlg already stops the
                    // commands.
                    BladeNum = 2;
                }
            }
            catch
            {
                string info = "桨叶数输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    info = "Please input again,numbers of Blade input error!";
                }
                ToolFunction.ShowMessage(info);
                errFlg = true;
            }



            #endregion

            #region 电压基准偏移
            try
            {
                // Any integer is accepted as the offset, with no range check.
                RefOffset = Convert.ToInt32(text_RefOffset.Text);
            }
            catch
            {
                string info = "电压基准偏移输入有误，请重新输入";
                if (!GlobalClass.IsChinese)
                {
                    info = "Please input again,Voltage reference offset input error! ";
                }
                ToolFunction.ShowMessage(info);
                errFlg = true;

            }
            #endregion
            if (DevelopmentMode)
            {
                #region 拉力缩放系数读取保存
                try
                {
                    PullPara = Convert.ToInt32(text_PullPara.Text);
                }
                catch
                {
                    string info = "拉力系数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        info = "Please input again,Thrust coefficient input error! ";
                    }
                    ToolFunction.ShowMessage(info);
                    errFlg = true;
                }
                #endregion

                #region 力矩距离读取保存
                try
                {
                    ToqguePara = Convert.ToInt32(text_ToqguePara.Text);
                }
                catch
                {
                    string info = "拉力系数输入有误，请重新输入";
                    if (!GlobalClass.IsChinese)
                    {
                        info = "Please input again,Tension coefficient input error! ";
                    }
                    ToolFunction.ShowMessage(info);
                    errFlg = true;
                }
                #endregion
                #region 速度模式设置者控制
                // The speed values are written to the INI during validation, before errFlg is
                // checked. They are written even if other groups fail or the port is closed.
                if (Proctrol.EditionVnum == 2 || Proctrol.EditionVnum == 3)
                {
                    try
                    {
                        txtSpeeddamping = Convert.ToInt32(txtSpeedDamping.Text);
                        txtSpeedRatio = Convert.ToInt32(this.txtSpeedRatio.Text);
                        iniHelper.WriteValue("SpeedSet", "speedDamping", txtSpeeddamping.ToString());
                        iniHelper.WriteValue("SpeedSet", "speedRatio", txtSpeedRatio.ToString());
                    }
                    catch
                    {
                        ToolFunction.ShowMessage(Lang.StringResource.infospeedParaErr);
                        errFlg = true;
                    }
                }
                #endregion
            }
            #region 保护速度

            // The top speed is saved to the INI whether or not the device is connected. A parse
            // failure shows a message but does not set errFlg.
            int MaxSpeed = 10000;
            try
            {
                MaxSpeed = Convert.ToInt32(txtSpeedmax.Text);
                iniHelper.WriteValue("SpeedSet", "maxSpeed", MaxSpeed.ToString());
            }
            catch
            {
                ToolFunction.ShowMessage(Lang.StringResource.infomaxspeedErr);
            }
            #endregion
            if (Proctrol.PortOpenFlg)
            {
                if (!errFlg)//对参数设置
                {
                    if (DevelopmentMode)
                    {
                        // Each command is followed by a 50 ms sleep on the UI thread. The four
                        // base commands add 200 ms, and developer mode adds 150 or 200 ms more.
                        Proctrol.SendCmd(Proctrol.CMD.SetPullPara, PullPara);
                        Thread.Sleep(50);
                        Proctrol.SendCmd(Proctrol.CMD.SetTorquePara, ToqguePara);
                        Thread.Sleep(50);
                        // Volcail keeps its initial 0 in this method, so SetArm always goes out
                        // with 0.
                        Proctrol.SendCmd(Proctrol.CMD.SetArm, Volcail);
                        Thread.Sleep(50);
                        // The speed coefficients are read when EditionVnum is 2 or 3, but sent
                        // only when it is 2.
                        if (Proctrol.EditionVnum == 2)
                        {
                            Proctrol.SendCmd(Proctrol.CMD.SetSpeedCoefficient, txtSpeedRatio, txtSpeeddamping);
                            Thread.Sleep(50);
                        }
                    }
                    Proctrol.SendCmd(Proctrol.CMD.SetRefOffset, RefOffset);
                    Thread.Sleep(50);
                    Proctrol.SendCmd(Proctrol.CMD.SetThrottleRange, PwmLow, PwmHigh);
                    Thread.Sleep(50);
                    Proctrol.SendCmd(Proctrol.CMD.SetPolesNum, PolsNum);
                    Thread.Sleep(50);
                    Proctrol.SendCmd(Proctrol.CMD.SetBlade, BladeNum);
                    Thread.Sleep(50);
                }


            }
            else
            {
                string info = "设备未连接，请连接后重试";
                if (!GlobalClass.IsChinese)
                {
                    info = "The device is not connected. Please connect and try again.";
                }
                ToolFunction.ShowMessage(info);
            }
        }

        /// <summary>
        /// Shared focus-loss handler that picks its branch by the box's Name. An out-of-range entry
        /// asks OK/Cancel. OK keeps the entry as the pending value. Cancel resets the box text to a
        /// default, but the pending value and the config keep their previous value.
        /// </summary>
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            if (text.Text != null && text.Text != "")
            {
                try
                {
                    string Alert = Lang.StringResource.infoAlarmalert;
                    if (text.Name == "text_VolLmit")
                    {
                        float x = Convert.ToSingle(text.Text);
                        // The voltage range is 9 to 60. On Cancel the box shows 10.5.
                        if (x > 60.00f || x < 9.00f)
                        {
                            string thisAlert = Lang.StringResource.chart_Vol + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                volLmitNew = x;
                            }
                            else
                            {
                                text.Text = "10.5";
                            }
                        }
                        else
                        {
                            volLmitNew = x;
                        }
                        setting.VolLimit = volLmitNew.ToString();
                    }

                    if (text.Name == "text_CurrentLmit")
                    {
                        // Int16 parsing means an entry outside -32768..32767, such as 40000, takes
                        // the catch path and the box is reset to "10".
                        Int16 x = Convert.ToInt16(text.Text);
                        // The current range is 1 to 400. On Cancel the box shows 100.
                        if (x > 400 || x < 1)
                        {
                            string thisAlert = Lang.StringResource.chart_Curr + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                currentLmitNew = x;
                            }
                            else
                            {
                                text.Text = "100";
                            }
                        }
                        else
                        {
                            currentLmitNew = x;
                        }
                        setting.CurrentLimit = currentLmitNew.ToString();
                    }

                    if (text.Name == "text_motoTempLmit")
                    {
                        Int16 x = Convert.ToInt16(text.Text);
                        // The temperature range is 20 to 100. On Cancel the box shows 70.
                        if (x > 100 || x < 20)
                        {
                            string thisAlert = Lang.StringResource.chart_Temp + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                motoTempLmitNew = x;
                            }
                            else
                            {
                                text.Text = "70";
                            }
                        }
                        else
                        {
                            motoTempLmitNew = x;
                        }
                        setting.TempLimit = motoTempLmitNew.ToString();
                    }


                    if (text.Name == "text_PullLmit")
                    {
                        Int32 x = Convert.ToInt32(text.Text);
                        // The pull range is 10 to 30000. On Cancel the box shows 30000.
                        if (x > 30000 || x < 10)
                        {
                            string thisAlert = Lang.StringResource.chart_Pull + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                pullLmitNew = x;
                            }
                            else
                            {
                                text.Text = "30000";
                            }
                        }
                        else
                        {
                            pullLmitNew = x;
                        }
                        setting.PullLimit = pullLmitNew.ToString();
                    }
                    if (text.Name == "text_PowerLmit")
                    {
                        Int32 x = Convert.ToInt32(text.Text);
                        // The power range is 50 to 50000. On Cancel the box shows 4500.
                        if (x > 50000 || x < 50)
                        {
                            string thisAlert = Lang.StringResource.powerUpperLimit + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                powerLmitNew = x;
                            }
                            else
                            {
                                text.Text = "4500";
                            }
                        }
                        else
                        {
                            powerLmitNew = x;
                        }
                        setting.PowerLimit = powerLmitNew.ToString();
                    }
                    if (text.Name == "text_RpmLmit")
                    {
                        Int32 x = Convert.ToInt32(text.Text);
                        // The lower bound is the live rpmLmitL, not the pending one. With a live
                        // low limit of 500, entering 400 here prompts.
                        if (x > 60000 || x < rpmLmitL)
                        {
                            string thisAlert = Lang.StringResource.RPMUpperLimit + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                rpmLmitHNew = x;
                            }
                            else
                            {
                                text.Text = "60000";
                            }
                        }
                        else
                        {
                            rpmLmitHNew = x;
                        }
                        setting.RpmLimitH = rpmLmitHNew.ToString();
                    }

                    if (text.Name == "text_RpmLmitL")
                    {
                        Int32 x = Convert.ToInt32(text.Text);
                        // The upper bound is the live rpmLmitH. A low limit above the current high
                        // limit prompts even if the high limit was raised during this session.
                        if (x > rpmLmitH || x < 100)
                        {
                            string thisAlert = Lang.StringResource.RPMLowerLimit + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                rpmLmitLNew = x;
                            }
                            else
                            {
                                text.Text = "100";
                            }
                        }
                        else
                        {
                            rpmLmitLNew = x;
                        }
                        setting.RpmLimitL = rpmLmitLNew.ToString();
                    }

                    if (text.Name == "text_PowerLossLmit")
                    {
                        Int32 x = Convert.ToInt32(text.Text);

                        if (x > 50000 || x < 50)
                        {
                            string thisAlert = Lang.StringResource.powerusedUpperLimit + " " + Alert;
                            if (ToolFunction.ShowMessageOkCancel(thisAlert))
                            {
                                powerLossLmitNew = x;
                            }
                            else
                            {
                                text.Text = "40000";
                            }
                        }
                        else
                        {
                            powerLossLmitNew = x;
                        }
                    }
                    // This runs after the branches for every box, whichever one lost focus, so it
                    // always rewrites PowerLossLimit with the current pending value.
                    setting.PowerLossLimit = powerLossLmitNew.ToString();
                }
                catch
                {
                    // On a parse failure that box's config value is not updated, but the Save
                    // below still runs.
                    ToolFunction.ShowMessage(Lang.StringResource.infoInputV + text.Text + Lang.StringResource.infoInputNumErr);
                    text.Text = "10";
                }
                setting.Save();
            }
            else
            {
                // An empty box is not saved. Its text is set to "30" and the message is shown.
                ToolFunction.ShowMessage(Lang.StringResource.infoSetnull);
                text.Text = "30";
            }
        }

        /// <summary>
        /// A wrong password does nothing and shows no message. Success unlocks the developer inputs
        /// and hides the password group.
        /// </summary>
        private void button_EnterDevelope_Click(object sender, RoutedEventArgs e)
        {
            // rootModel also grants access, but nothing sets it true.
            if (text_Password.Password == "<DEV_PASSWORD>" || rootModel)
            {
                DevelopmentMode = true;
                text_PullPara.IsEnabled = true;
                text_RefOffset.IsEnabled = true;
                text_ToqguePara.IsEnabled = true;
                txtSpeedDamping.IsEnabled = true;
                txtSpeedRatio.IsEnabled = true;
                group_dev.Visibility = Visibility.Hidden;
                // The extra user_Config panel appears and receives the device link only when
                // HomeView is in inner mode.
                if (Home.HomeView.InnerMode)
                {
                    user_Config.Visibility = Visibility.Visible;
                    user_Config.Proctrol = proctrol;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            wornEnable = true;
            setting.WorningEnable = wornEnable.ToString();
            setting.Save();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            wornEnable = false;
            setting.WorningEnable = wornEnable.ToString();
            setting.Save();
        }

        /// <summary>
        /// Only the label changes here. setting.LogDir is not written by this method.
        /// </summary>
        private void button_SaveForder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                label_LogDir.Content = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no accent has that name. Reload catches it,
        /// and comb_sysColor_SelectionChanged does not.
        /// </summary>
        private void ChangeTheme(string accentName, string themeName) //needed for color changes
        {
            Accent accent = ThemeManager.Accents.First(x => x.Name == accentName);
            AppTheme theme = ThemeManager.GetAppTheme(themeName);
            ThemeManager.ChangeAppStyle(System.Windows.Application.Current, accent, theme);
        }

        /// <summary>
        /// Takes the accent name after the ':' in the item's text, applies it with the light base
        /// theme and saves it. Reload setting the combo's Text also lands here.
        /// </summary>
        private void comb_sysColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string str = comb_sysColor.SelectedValue.ToString();
            string[] item = str.Split(':');
            string colorName = item[1].Trim();
            ChangeTheme(colorName, "BaseLight");
            setting.SysColorName = colorName;
            setting.Save();
        }

        /// <summary>
        /// Stores the selected language index in the INI and shows the language-change message. The
        /// culture itself is switched in cbb_sysLang_SelectionChanged.
        /// </summary>
        private void button_applyThemColor_Click(object sender, RoutedEventArgs e)
        {
            int sysLangindex = cbb_sysLang.SelectedIndex;
            iniHelper.WriteValue("System", "sysLangIndex", sysLangindex.ToString());
            ToolFunction.ShowMessage(StringResource.LanChangeInfo);
        }

        private void comb_WorningMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // WorningMode is set in memory only. It is written out at the next setting.Save from
            // another handler.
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

        private void button_GetParameter_Click(object sender, RoutedEventArgs e)
        {
            // Only sends the request. UpdataParameter is the method that copies
            // proctrol.parameterData into the boxes.
            proctrol.SendCmd(Proctrol.CMD.GetPara);
        }

        private void button_DevReboot_Click(object sender, RoutedEventArgs e)
        {
            proctrol.SendCmd(Proctrol.CMD.DevRoboot);
        }
        /// <summary>
        /// Fills the parameter boxes from proctrol.parameterData. Because it touches WPF controls,
        /// it must run on this window's UI thread.
        /// </summary>
        public void UpdataParameter()
        {
            text_PwmH.Text = proctrol.parameterData.PwmH.ToString();
            text_PwmL.Text = proctrol.parameterData.PwmL.ToString();
            text_PolseNum.Text = proctrol.parameterData.PolesNum.ToString();
            text_bladeNum.Text = proctrol.parameterData.BladeNum.ToString();
            text_RefOffset.Text = proctrol.parameterData.VolOffset.ToString();
            text_PullPara.Text = proctrol.parameterData.PullPara.ToString();
            text_ToqguePara.Text = proctrol.parameterData.TorguePara.ToString();
            // The speed fields are refreshed only when EditionVnum is 2, which matches the rule
            // for sending them.
            if (Proctrol.EditionVnum == 2)
            {
                txtSpeedDamping.Text = proctrol.parameterData.SpeedDamping.ToString();
                txtSpeedRatio.Text = proctrol.parameterData.SpeedRatio.ToString();
            }
            user_Config.UpdataParameter();
        }
        private void button_ApplyWorning_Click(object sender, RoutedEventArgs e)
        {
            // Limits can be applied only while the throttle is locked. The text boxes go straight
            // into the live fields and the config, with none of the range prompts from
            // text_LostFocus. A box that is not numeric throws out of this handler, since nothing
            // here catches.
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
                ToolFunction.ShowMessage(Lang.StringResource.infoArm1);
            }

        }

        private void button_Updata_Click(object sender, RoutedEventArgs e)
        {
            IAPWindow iapWnd = new IAPWindow(proctrol);
            iapWnd.Show();
            // Close is cancelled by SettingWindow_Closing, so this window only hides while the
            // update window is open.
            this.Close();
        }

        private void ckbSpeedMode_Checked(object sender, RoutedEventArgs e)
        {
            // The handler tests IsChecked instead of assuming the box is checked, so it gives the
            // right labels in either state.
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

        private void btn_saveTestInfo_Click(object sender, RoutedEventArgs e)
        {
            if (SaveTestInfo())
            {
                ToolFunction.ShowMessage(Lang.StringResource.infoTestinfoSave);
            }
        }
        /// <summary>
        /// Writes the same TestInfo keys that InitTestInfo reads. It returns false, and drops the
        /// exception message, if any write throws.
        /// </summary>
        public bool SaveTestInfo()
        {
            bool ret = false;
            try
            {
                string motorModel = txt_MotorModel.Text;
                string propellerModel = txt_PropellerModel.Text;
                string lormetecModel = txt_ZTWmodel.Text;
                string testerName = txt_Tester.Text;
                string powerModel = txt_Powermodel.Text;
                string memo = txt_Memo.Text;
                int deviceRunMode = comb_DeviceMode.SelectedIndex;
                string section = "TestInfo";
                iniHelper.WriteValue(section, "motorModel", motorModel);
                iniHelper.WriteValue(section, "propellerModel", propellerModel);
                iniHelper.WriteValue(section, "lormetecModel", lormetecModel);
                iniHelper.WriteValue(section, "testerName", testerName);
                iniHelper.WriteValue(section, "powerModel", powerModel);
                iniHelper.WriteValue(section, "memo", memo);
                iniHelper.WriteValue(section, "deviceRunMode", deviceRunMode.ToString());
                ret = true;

            }
            catch (Exception e)
            {
                string str = e.Message;
            }
            return ret;
        }

        private void cbb_sysLang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int sysLangindex = cbb_sysLang.SelectedIndex;
            // Index 0 is zh-cn, 1 is en-us and 2 is zh-tw. Any other index, including -1 for no
            // selection, falls back to zh-cn.
            if (sysLangindex == 0)
            {
                GlobalClass.ChangeLanguage("zh-cn");
            }
            else if (sysLangindex == 1)
            {
                GlobalClass.ChangeLanguage("en-us");
            }
            else if (sysLangindex == 2)
            {
                GlobalClass.ChangeLanguage("zh-tw");
            }
            else
            {
                GlobalClass.ChangeLanguage("zh-cn");
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image img = (Image)sender;
            // The image's Uid is the key the help page is opened with.
            string tag = img.Uid;
            HelpPage hpWnd = new HelpPage(tag);
            hpWnd.Show();
        }

        private void MetroWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space sends ThrottleLock twice, 10 ms apart, only while the throttle is not locked.
            // e.Handled stays false, so the key still reaches the focused control.
            if (e.Key == Key.Space)
            {
                if (!proctrol.ThrottleLock)
                { 
                proctrol.SendCmd(Proctrol.CMD.ThrottleLock);
                Thread.Sleep(10);
                proctrol.SendCmd(Proctrol.CMD.ThrottleLock);
                }
            }

        }

    }
}
