using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using MILETEC.Model;
using MILETEC.TOOL;
using System.Collections.Generic;
using Iocomp.Classes;
using System.Resources;

using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace MILETEC.MET.DataAnalyse
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// 最大、最小值，用于统一y轴坐标
        /// </summary>
        private double maxValue;
        /// <summary>
        /// Shared with GetMaxAndMinValue while BindChart scans one item's column; BindChart seeds
        /// both from the first row and resets them to 0 after each Y axis is built.
        /// </summary>
        private double minValue;
        /// <summary>
        /// Looks up strings in the form's resources: message texts such as String1 to String6, the
        /// File* status texts, and the itemInfo list that InitAllItem parses.
        /// </summary>
        ResourceManager resManagerB = new ResourceManager("MILETEC.MET.DataAnalyse.FrmMain", typeof(FrmMain).Assembly);
        // 读取数据的时间周期
        private double timeSpan = 0;
        // 数据的过滤类型
        private FliterType fliterType = FliterType.Everage;
        // 读取配置文件
        private INIHelper iniConfig = new INIHelper("DataAnalyse");
        /// <summary>
        /// Read only in the constructor, for the bench mode and the language index.
        /// </summary>
        private INIHelper iniSys = new INIHelper("Engine");
        /// <summary>
        /// Chooses which extra item set InitAllItem registers (2 adds the second-device items, 0
        /// adds the hf items) and whether Thro_OutFuncStyle2 exports a second averaged table; the
        /// constructor overwrites it from the INI.
        /// </summary>
        public int TestBenchMode = 1;
        /// <summary>
        /// 日志文件
        /// </summary>
        private DataLog log = new DataLog();
        /// <summary>
        /// Maps an item code, the part before '^', to its title and colour. BindChart looks up
        /// every charted code here, so a code missing from the map stops that chart build with the
        /// exception message. The map is also handed to log.OpenLogFile.
        /// </summary>
        private Dictionary<string, RTData> RTItemInfo = new Dictionary<string, RTData>();
        /// <summary>
        /// Comma list of "code^title" entries read from the INI by initChartSet; it drives both the
        /// checkbox panel and the grid columns built by InitGrid, so InitGrid uses whatever the
        /// last initChartSet call loaded.
        /// </summary>
        private string allItemStr = "";
        /// <summary>
        /// Rows parsed from the current log by LoadFileData. Filtering, throttle averaging and the
        /// speed analysis read it without changing its contents, so each run starts from the full
        /// file.
        /// </summary>
        private List<ProctrolData20> pdataList = new List<ProctrolData20>();
        // 用于绘图的完整数据集
        private DataTable dtChartData = null;

        /// <summary>
        /// Means over all rows of pdataList, recomputed by GetThroAvgDate, GetThroAvgDate2 and the
        /// advanced analysis just before they are written into an export header.
        /// </summary>
        private double airHumidity = 0, airTemp = 0, airPressure = 0, airQulity = 0;
        /// <summary>
        /// Y spans shared by paired items inside one BindChart call: the first item of a pair sets
        /// the span and later ones reuse it with a hidden axis. All three are reset to 0 when the
        /// call ends.
        /// </summary>
        private double powerSpan = 0, speedSpan = 0, effectSpan = 0;

        /// <summary>
        /// Y value of the last data point hit, or -999 when the last point click hit none;
        /// ChartShowInfo2 writes it and Trace_Click reads it.
        /// </summary>
        private double dvChanel = -999;
        private string chanelTitle = "";

        /// <summary>
        /// Flags for mouse_event, used to synthesize a click on hover.
        /// </summary>
        // 鼠标左键按下、抬起
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const int MOUSEEVENTF_LEFTUP = 0x0004;

        /// <summary>
        /// 进程对象，处理时间监控
        /// </summary>
        AppMonitor app = new AppMonitor();
        /// <summary>
        /// 初始数据读取是否完成
        /// </summary>
        private bool dataviewFinished = false;
        /// <summary>
        /// Makes timer1_Tick load a file only on its first tick; later ticks do nothing.
        /// </summary>
        private bool loadFileFlag = true;

        /// <summary>
        /// Rows that pass the speed, pull, torque and current ranges in the advanced analysis,
        /// gathered over all target speeds.
        /// </summary>
        List<ProctrolData20> pdataListKept = new List<ProctrolData20>();
        /// <summary>
        /// One averaged row per target speed from the advanced analysis, in the order the speeds
        /// appear in the INI string.
        /// </summary>
        List<ProctrolData20> pdataListAvg = new List<ProctrolData20>();
        /// <summary>
        /// Bench mode and language are read here, before Form1_Load runs, so InitAllItem already
        /// sees the final TestBenchMode.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();

            // With no INI entry the mode stays 1, for which InitAllItem adds no extra item set.
            TestBenchMode = iniSys.ReadValue("System", "testbenchmode", 1);

            int sysLangIndex = iniSys.ReadValue("System", "sysLangIndex", 0);
            // Index 1 selects ConstVInit.EnglishConstV and 2 selects Chinese2ConstV; any other
            // value, including the default 0, calls neither.
            if (sysLangIndex == 1)
            {
                ConstVInit.EnglishConstV();
            }
            else if (sysLangIndex == 2)
            {
                ConstVInit.Chinese2ConstV();
            }
        }

        /// <summary>
        /// Setting SelectedIndex fires both combo handlers, so timeSpan and fliterType are set
        /// again afterwards to leave a known start state whatever text index 0 holds.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            comb_cycle.SelectedIndex = 0;
            comb_Fliter.SelectedIndex = 0;
            timeSpan = 0;
            fliterType = FliterType.Everage;
            // InitAllItem has to run before any file is opened, because OpenLogFile and BindChart
            // read RTItemInfo. timer1 ticks on the UI thread only after Load returns, so its first
            // load finds the map filled.
            InitAllItem();
            // Checking this button fires rdBtn_viewChart_CheckedChanged, which shows the chart
            // panel at start.
            rdBtn_viewChart.Checked = true;
        }

        /// <summary>
        /// Opens a log and, when it has more than 15 lines, rebuilds the checkbox panel from the
        /// INI, parses the rows into pdataList, applies the ten-item limit and redraws grid and
        /// chart from the checked items. An empty file name does nothing.
        /// </summary>
        private void InitDataAndChart(string file)
        {
            // 选择日志文件
            if (file != "")
            {
                // RTItemInfo must already be filled by InitAllItem, because the log reader
                // receives it. A rejected file is replaced by the log that is shown.
                string shownFile = toolStripStatusLabel9.Text;
                // The log helper keeps the read lines in FileContent, which the following steps
                // and WriteFile read.
                log.OpenLogFile(file, RTItemInfo);
                // Between 16 and 20 lines the file passes this check but LoadFileData needs more
                // than 20, so pdataList ends empty and ReloadDataBySet leaves grid and chart as
                // they were.
                if(log.FileContent!=null&& log.FileContent.Count>15)
                {
                    string chartItems = iniConfig.ReadValue("system", "chartItems", "");
                    initChartSet(chartItems);
                    LoadFileData(log.FileContent);
                    // Runs before the selection is read, so once ten stored items are checked the
                    // other boxes are disabled.
                    CheckSelectedItems(flowLayoutPanel1, 7);
                    string chartItemStr = GetCheckedChart(flowLayoutPanel1);
                    ReloadDataBySet(chartItemStr, pdataList);

                    // The first log line becomes the chart title, with every run of eleven dashes
                    // and every comma removed.
                    plot_MinuteAvg.Labels[0].Text = log.FileContent[0].Replace("-----------", "").Replace(",","");
                    // The status label records the file now shown, which is what a later rejected
                    // file falls back to.
                    toolStripStatusLabel9.Text = file;
                }
                else
                {
                    MessageBox.Show(resManagerB.GetString("String1"));
                    log.OpenLogFile(shownFile, RTItemInfo);
                }
            }
        }

        /// <summary>
        /// Turns a hex text into bytes two digits at a time after removing spaces; for example
        /// "ff8000" gives 255, 128, 0, which the item loaders use as red, green and blue. Callers
        /// wrap the call in try/catch, so a text that fails to parse leaves that item without a
        /// colour.
        /// </summary>
        private byte[] strToToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            // Padding an odd length with one character keeps the last Substring call at two
            // characters.
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        /// <summary>
        /// 初始化所有数据项
        /// </summary>
        public void InitAllItem()
        {

            // Each resource entry is "code^title" with an optional third "^" part holding a hex
            // colour; entries are split on ',' and then on '^'.
            string itemInfosAll = resManagerB.GetString("itemInfo");
            try
            {
                string[] items = itemInfosAll.Split(',');
                foreach (string s in items)
                {
                    string[] parts = s.Split('^');
                    RTData rtdata = new RTData();
                    rtdata.PCode = parts[0];
                    // 顺便初始化绘图根据语言初始化其更个名字
                    rtdata.Title = parts[1];
                    try
                    {
                        if (parts.Length > 2)
                        {
                            byte[] crl = strToToHexByte(parts[2]);
                            // Only a colour of at least three bytes is applied, using its first
                            // three; otherwise Color is not set, and BindChart applies a colour
                            // only when it differs from Color.Empty.
                            if (crl.Length > 2)
                            {
                                rtdata.Color = Color.FromArgb(crl[0], crl[1], crl[2]);
                            }
                        }
                    }
                    catch
                    {
                        
                    }

                    // Dictionary.Add throws on a repeated code; the outer catch then ends the load
                    // silently, so later entries and the bench-specific items are not registered.
                    // A second call to InitAllItem therefore fails on its first entry and adds
                    // nothing.
                    RTItemInfo.Add(rtdata.PCode, rtdata);

                }
                // The bench-specific items are appended after the resource list, inside the same
                // try, so a duplicate there is swallowed as well.
                if(TestBenchMode==2)
                {
                    InitDev2Items();
                }
                if(TestBenchMode==0)
                {
                    InitDev3HFTHItems();
                }
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// Registers the fixed hf item codes with their titles, parsed like InitAllItem's list. No
        /// entry has a third part, so none gets a colour and their traces keep the plot's default.
        /// A code already in RTItemInfo throws into InitAllItem's catch.
        /// </summary>
        private void InitDev3HFTHItems()
        {

            string str = "hfThrottleV^节气门开度,hfRPM^发动机转速,hfTEMPmotor^缸体温度,hfTEMPairIN^进气温度,hfDT^DT,hfMK^MK,hfVOL^电池电压,hfAirPress^大气压,hfAimSpeed^期望转速,hfPWM^PWM,hfStatus^状态码";
            string[] items = str.Split(',');
            foreach (string s in items)
            {
                string[] parts = s.Split('^');
                RTData rtdata = new RTData();
                rtdata.PCode = parts[0];
                // 顺便初始化绘图根据语言初始化其更个名字
                rtdata.Title = parts[1];
                try
                {
                    if (parts.Length > 2)
                    {
                        byte[] crl = strToToHexByte(parts[2]);
                        if (crl.Length > 2)
                        {
                            rtdata.Color = Color.FromArgb(crl[0], crl[1], crl[2]);
                        }
                    }
                }
                catch
                {

                }

                RTItemInfo.Add(rtdata.PCode, rtdata);
            }
        }
        /// <summary>
        /// Registers the second-device item codes, each with a six-digit hex colour in its third
        /// part, parsed like InitAllItem's list; a code already in RTItemInfo throws into
        /// InitAllItem's catch.
        /// </summary>
        private void InitDev2Items()
        {
            string str = "PwmOut2^D2油门^c1c1c1,Vol2^D2电压^e0400a,Current2^D2电流^fc0007,Pull2^D2拉力^ffe382,Torque2^D2扭矩^88cdee,RSpeed2^D2换相转速^477f3a,LightSpeedV2^D2光电转速^296e19,Temp2^D2红外温度^506381,SysPower2^D2总电功率^f1b9a8,MotorPower2^D2轴功率^ed830a,MotorRate2^D2电机效率^7893be,PropellerEffect2^D2桨力效^418cf0,SysPowerEffect2^D2系统力效^fcb441,PowerLossMaH2^D2耗电量(mAh)^fcb647,PowerLossWH2^D2耗电量(Wh)^e0400a,AirSpeed2^D2空速^ff6347";
            string[] items = str.Split(',');
            foreach (string s in items)
            {
                string[] parts = s.Split('^');
                RTData rtdata = new RTData();
                rtdata.PCode = parts[0];
                // 顺便初始化绘图根据语言初始化其更个名字
                rtdata.Title = parts[1];
                try
                {
                    if (parts.Length > 2)
                    {
                        byte[] crl = strToToHexByte(parts[2]);
                        if (crl.Length > 2)
                        {
                            rtdata.Color = Color.FromArgb(crl[0], crl[1], crl[2]);
                        }
                    }
                }
                catch
                {

                }

                RTItemInfo.Add(rtdata.PCode, rtdata);
            }
        }
        /// <summary>
        /// 初始化 右侧 数据显示
        /// </summary>
        /// <param name="chartItems"></param>
        public void initChartSet(string chartItems)
        {
            // 初始化 筛选数据 CheckBox
            flowLayoutPanel1.Controls.Clear();
            // The INI value replaces allItemStr; when the key is absent the current value is kept,
            // which is "" until a read succeeds.
            allItemStr= iniConfig.ReadValue("system", "allItemInfo", allItemStr);
            try
            {
                // When allItemStr is empty, Split gives one empty entry, indexing part [1] throws,
                // and the catch leaves the panel empty.
                string[] items = allItemStr.Split(',');
                int sortIndex = 0;
                foreach (string str in items)
                {
                    // 参数值的值
                    string title = str.Split('^')[1].Split('-')[0].Trim();
                    string pcode = str.Split('^')[0];
                    // Ambient readings and OutPwmV get no checkbox, so they cannot be charted from
                    // the panel, although InitGrid still gives them grid columns.
                    if (pcode != "OutPwmV" && pcode != "AirTemp" && pcode != "AirPressure" && pcode != "AirHumidity" && pcode != "AirQulity"
                        && pcode != "OutPwmV")
                    {


                        // The name appends the entry's position so names stay distinct; sortIndex
                        // also counts excluded entries, so the suffixes can have gaps. Tag holds
                        // the code that GetCheckedChart returns.
                        CheckBox checkBox = new CheckBox() { Name = pcode + sortIndex.ToString(), Text = title, Tag = pcode, Height = 17 };
                        checkBox.AutoSize = true;
                        // 根据配置文件是否选择
                        checkBox.Checked = chartItems.Split(',').Contains(pcode);
                        // Checked above matches whole items of the saved list. The handler is
                        // attached after Checked is set, so building the panel neither rewrites
                        // the INI nor redraws.
                        checkBox.CheckedChanged += CheckBox_CheckedChanged;

                        flowLayoutPanel1.Controls.Add(checkBox);
                    }
                    sortIndex++;
                }
            }
            catch { }
        }

        /// <summary>
        /// 复选或者去掉了复选框的选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The new selection is saved to the INI on every toggle, so the next file load
            // restores it.
            CheckSelectedItems(this.flowLayoutPanel1, 7);
            string checkedItemStr = GetCheckedChart(this.flowLayoutPanel1);

            iniConfig.WriteValue("system", "chartItems", checkedItemStr);
            // Unchecking the last box saves an empty list but leaves the previous chart on screen,
            // because BindChart is not called with an empty selection.
            if (dtChartData != null && checkedItemStr != "")
            {
                BindChart(this.plot_MinuteAvg, dtChartData, checkedItemStr);
            }
        }

        /// <summary>
        /// 判断选中的项目是否已经超过最大展示数，如果大于等于最大展示数就禁用其他未选中的
        /// </summary>
        /// <param name="flPanle"></param>
        /// <param name="maxCheckedNum"></param>
        private void CheckSelectedItems(FlowLayoutPanel flPanle, int maxCheckedNum)
        {
            // 最大选中数固定为10
            maxCheckedNum = 10;

            // 已经选中的个数
            int countNum = 0;
            // The first pass counts checked boxes among the panel's CheckBox children; other
            // controls are ignored.
            foreach (Control ctl in flPanle.Controls)
            {
                if (ctl is CheckBox)
                {
                    CheckBox chkBox = ctl as CheckBox;
                    if (chkBox.Checked)
                    {
                        countNum++;
                    }
                }
            }
            // 选中的值的个数大于了能展示的最大值
            if (countNum >= maxCheckedNum)
            {
                // At the limit only checked boxes stay enabled, so the user can uncheck but not
                // add; with ten checked, every other box is disabled. Boxes already checked beyond
                // the limit stay checked.
                foreach (Control ctl in flPanle.Controls)
                {
                    if (ctl is CheckBox)
                    {
                        CheckBox chkBox = ctl as CheckBox;
                        if (chkBox.Checked)
                        {
                            chkBox.Enabled = true;
                        }
                        else
                        {
                            chkBox.Enabled = false;
                        }

                    }
                }
            }
            else//没达到最大值就全部启用
            {
                // Below the limit every box is enabled again, which undoes an earlier lock.
                foreach (Control ctl in flPanle.Controls)
                {
                    if (ctl is CheckBox)
                    {
                        CheckBox chkBox = ctl as CheckBox;
                        chkBox.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// 根据那个选中的选项
        /// </summary>
        /// <param name="flPanle"></param>
        /// <returns></returns>
        public string GetCheckedChart(FlowLayoutPanel flPanle)
        {
            // Joins the Tags of checked boxes in panel order with commas; codes A and C checked
            // give "A,C". No selection returns "", which the callers treat as nothing to draw.
            string chartItemStr = "";
            foreach (Control ctl in flPanle.Controls)
            {
                if (ctl is CheckBox)
                {
                    CheckBox chkBox = ctl as CheckBox;
                    if (chkBox.Checked)
                    {
                        chartItemStr += chkBox.Tag?.ToString() + ",";
                    }
                }
            }
            // 去掉最后一个逗号
            if (chartItemStr.Length > 0)
            {
                chartItemStr = chartItemStr.Remove(chartItemStr.Length - 1);
            }
            return chartItemStr;
        }

   
        /// <summary>
        /// 加载文件数据，并转换为对象
        /// </summary>
        /// <param name="dataList">文件内容</param>
        private void LoadFileData(List<string> dataList)
        {
            // percent is the next progress threshold, in steps of ten.
            int totalCount = 0, sortIndex = 0, percent = 10;
            totalCount = dataList.Count;
            // pdataList is cleared first, so a failed load leaves it empty rather than holding the
            // previous file's rows.
            pdataList.Clear();
            if (totalCount > 20)
            {
                for (int i = 13; i < totalCount; i++)
                {
                    ProctrolData20 pData = log.ReadLog(i);
                    sortIndex++;
                    if (sortIndex * 100 / totalCount > percent)
                    {
                        percent += 10;
                        toolStripProgressBar1.Value = (sortIndex * 100) / totalCount;
                        toolStripStatusLabel_LoadMessage.Text = resManagerB.GetString("FileLoading");
                    }
                    if (pData != null)
                    {
                        pdataList.Add(pData);
                    }
                }

                toolStripProgressBar1.Value = 100;
                toolStripStatusLabel_LoadMessage.Text = resManagerB.GetString("FileCompleted");
            }
            else
            {
                toolStripProgressBar1.Value = 0;
                toolStripStatusLabel_LoadMessage.Text = resManagerB.GetString("FileFailed");
            }


            // 改变时间范围提示信息
            try
            {
                uint stime = 0;
                uint etime = 0;
                // With fewer than two rows both labels show 0; otherwise they show the raw Time1
                // numbers of the first and last rows, not formatted times.
                if (this.pdataList.Count > 1)
                {
                    stime = this.pdataList[0].Time1;
                    etime = this.pdataList[this.pdataList.Count - 1].Time1;
                }
                this.label_TimeStart.Text = stime.ToString();
                this.label_TimeEnd.Text = etime.ToString();
            }
            catch { }


        }
        /// <summary>
        /// 重新获取数据并结合图表显示数据
        /// </summary>
        /// <param name="checkedItemStr"></param>
        /// <param name="pdataList2"></param>
        private void ReloadDataBySet(string checkedItemStr, List<ProctrolData20> pdataList2)
        {
            // A null or empty list leaves grid, chart and timing label untouched; the throttle and
            // filter paths rely on this when they produce nothing.
            if (pdataList2 != null && pdataList2.Count > 0)
            {
                // app.ReStart and app.Duration bracket the rebuild, and the measured duration is
                // shown in the status bar.
                app.ReStart();
                // Columns are rebuilt before binding, because InitGrid sets DataSource to null and
                // turns off auto-generation.
                InitGrid(this.dgv_HourAvg);
                this.dgv_HourAvg.DataSource = pdataList2;

                // 重新加绘图
                this.dtChartData = DataLog.EntityListToDataTable(pdataList2);

                // dtChartData is kept so a later checkbox toggle can redraw without converting the
                // rows again.
                if (this.dtChartData != null && checkedItemStr != "")
                {
                    BindChart(this.plot_MinuteAvg, this.dtChartData, checkedItemStr);
                }
                tsLabelLoadTime.Text = app.Duration;
            }
        }

        /// <summary>
        /// 按油门量求均值后输出到日志文件
        /// </summary>
        /// <param name="numOfValid"></param>
        private void Thro_OutFunc(int numOfValid)
        {
            // Writes the throttle averages to a CSV: log.CreateFile writes a header with the
            // ambient means GetThroAvgDate has just recomputed, then one WriteLog call per row,
            // numbered from 1. A null result, after GetThroAvgDate has shown its message, skips
            // the dialog.
            List<ProctrolData20> pdataListOut = GetThroAvgDate(numOfValid);
            if (pdataListOut != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "测试台日志文件(*csv)|*.csv";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.DefaultExt = ".csv";
                saveFileDialog1.DereferenceLinks = false;
                saveFileDialog1.Title = "保存测试台日志文件";
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = saveFileDialog1.FileName;

                    // Header values come from the fields set during GetThroAvgDate, so this must
                    // follow that call.
                    log.CreateFile(fileName, airTemp, airHumidity, airPressure, airQulity);
                    int sortIndex = 0;
                    foreach (ProctrolData20 pData in pdataListOut)
                    {
                        sortIndex++;
                        log.WriteLog(pData, sortIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 输出数据
        /// </summary>
        /// <param name="numOfValid"></param>
        private void Thro_OutFuncStyle2(int numOfValid)
        {
            // Builds the device-one averages and, only in bench mode 2, device-two averages
            // segmented on PwmOut2, then writes both into an Excel report. When the first list is
            // null nothing is written, even if device two produced rows.
            List<ProctrolData20> pdataListOut = GetThroAvgDate(numOfValid);
            List<ProctrolData20> pdataListOut2 = null;
            if(TestBenchMode== 2)
            {
                pdataListOut2 = GetThroAvgDate2(numOfValid);
            }

            if (pdataListOut != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "测试报告文件(*.xlsx)|*.xlsx";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.DefaultExt = ".xlsx";
                saveFileDialog1.DereferenceLinks = false;
                saveFileDialog1.Title = "测试报告文件保存";
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filePath = saveFileDialog1.FileName;
                    WriteFile(filePath, pdataListOut, pdataListOut2);
                }
            }
        }

        /// <summary>
        /// Runs Excel through COM interop: opens the user copy of the template, writes header
        /// values and averaged rows into Sheet1, saves it under filePath and closes without saving
        /// again, so the template copy on disk keeps its content.
        /// </summary>
        private void WriteFile( string filePath,List<ProctrolData20> pdataListOut, List<ProctrolData20> pdataListOut2)
        {
            Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();

            // The template in the Config folder is copied to the user data folder only when no
            // copy exists there; later runs reuse that copy.
            string templatePath = Directory.GetCurrentDirectory() + "/Config/log1Template.xl";
            string userPath = ToolFunction.GetUserDataDirectory() + "/Template.xl";
            if (!ToolFunction.CheckFile(userPath))
            {
                File.Copy(templatePath, userPath);
            }
            Microsoft.Office.Interop.Excel.Workbook workBook1 = excelApp.Workbooks.Open(userPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            Microsoft.Office.Interop.Excel.Worksheet sheet1 = (Excel.Worksheet)workBook1.Sheets["Sheet1"];

            // The first 12 log lines are split into a 12 by 7 grid of comma fields; shorter or
            // fewer lines leave null cells, which write empty values.
            string[,] dataArray = new string[12, 7];

            for (int m = 0; m < log.FileContent.Count && m < 12; m++)
            {
                string[] strTemp = log.FileContent[m].Split(',');
                for (int n = 0; n < strTemp.Length && n < 7; n++)
                {
                    dataArray[m, n] = strTemp[n];
                }
            }

            // Header values are taken by fixed position in the log header; dataArray[1, 1] is the
            // second field of the second line.
            string airTempStr = dataArray[1, 1];
            string airHumStr = dataArray[1, 3];
            string airQulityStr = dataArray[1, 5];
            string ManufacturerStr = dataArray[2, 1];
            string ManfPCBVersionStr = dataArray[2, 3];
            string ThroMotorModelStr = dataArray[3, 1];
            string cellForMapStr = dataArray[4, 1];
            string cellForSparePStr = dataArray[5, 1];
            string cellForTestPhoneStr = dataArray[6, 1];
            string cellForTitleStr = dataArray[6, 3];
            string cellForL_VolStr = dataArray[7, 1];
            string cellForL_HZStr = dataArray[8, 1];
            string cellForL_T_HStr = dataArray[9, 1];


            // 表头
            sheet1.Cells[1, 1] = log.FileContent[0].Replace(",", "");


            sheet1.Cells[2, 3] = airTempStr;
            sheet1.Cells[2, 9] = cellForSparePStr;
            // The ambient means go into column 13 beside the header texts; they come from the last
            // averaging call, and both calls compute them over the same rows.
            sheet1.Cells[2, 13] = airTemp.ToString("f2") + "℃";

            sheet1.Cells[3, 3] = airHumStr;
            sheet1.Cells[3, 9] = cellForTitleStr;
            sheet1.Cells[3, 13] = airHumidity.ToString("f2") + "%RH";

            sheet1.Cells[4, 3] = airQulityStr;
            sheet1.Cells[4, 9] = cellForL_VolStr;
            sheet1.Cells[4, 13] = airPressure.ToString("f2") + "Pa";

            sheet1.Cells[5, 3] = ManufacturerStr;
            sheet1.Cells[5, 6] = ManfPCBVersionStr;
            sheet1.Cells[5, 9] = cellForL_HZStr;
            sheet1.Cells[5, 13] = airQulity.ToString("f0") ?? "";

            sheet1.Cells[6, 3] = ThroMotorModelStr;
            sheet1.Cells[6, 9] = cellForL_T_HStr;
            sheet1.Cells[6, 13] =cellForMapStr;

            // count1 places the device-two block below all device-one rows.
            int count1 = pdataListOut.Count;
            // Device-one rows start at sheet row 9, below the template's column titles on row 8.
            int sortindex1 = 9;
            foreach (ProctrolData20 pData in pdataListOut)
            {
                sheet1.Cells[sortindex1, 1] = pData.PwmOut.ToString("f2");

                sheet1.Cells[sortindex1, 2] = pData.LightSpeedV.ToString("f2");
                sheet1.Cells[sortindex1, 3] = pData.RSpeed.ToString("f2");

                sheet1.Cells[sortindex1, 4] = pData.Vol.ToString("f2");

                sheet1.Cells[sortindex1, 5] = pData.Current.ToString("f2");
                sheet1.Cells[sortindex1, 6] = pData.Pull.ToString("f2");

                // Torque is written with three decimals; the other fields use two.
                sheet1.Cells[sortindex1, 7] = pData.Torque.ToString("f3");
                sheet1.Cells[sortindex1, 8] = pData.Temp.ToString("f2");
                sheet1.Cells[sortindex1, 9] = pData.SysPower.ToString("f2");
                sheet1.Cells[sortindex1, 10] = pData.MotorPower.ToString("f2");
                sheet1.Cells[sortindex1, 11] = pData.MotorRate.ToString("f2");
                sheet1.Cells[sortindex1, 12] = pData.PropellerEffect.ToString("f2");
                sheet1.Cells[sortindex1, 13] = pData.SysPowerEffect.ToString("f2");

                var rg1 = sheet1.Range[sheet1.Cells[sortindex1, 1], sheet1.Cells[sortindex1, 13]];
                rg1.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;

                // curLine is the zero-based index of the current device-one row, used to pair it
                // with the same index in the device-two list.
                int curLine = sortindex1 - 9;
                // Device-two rows are written only while that list has a row at curLine and holds
                // more than three rows; its rows past count1 are never written, because the loop
                // follows device one.
                if (pdataListOut2 != null && pdataListOut2.Count > (curLine) && pdataListOut2.Count > 3)
                {
                    // With 5 device-one rows (9 to 13), curLine 0 goes to row 9 + 5 + 3 = 17, its
                    // title row is 16 and the merged label row 15, leaving row 14 empty.
                    int row2 = (sortindex1 + count1 + 3);
                    if (curLine == 0)
                    {
                        int titleRow = row2 - 1;
                        int templateTitleRow = 8;
                        for (int i = 1; i < 14; i++)
                        {
                            // Column titles for columns 1 to 13 are copied from template row 8 and
                            // given borders and wrapping.
                            sheet1.Cells[titleRow, i] = sheet1.Cells[templateTitleRow, i];
                            sheet1.Cells[titleRow, i].Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                            sheet1.Cells[titleRow, i].WrapText = true;
                        }
                        var rg3 = sheet1.Range[sheet1.Cells[titleRow, 1], sheet1.Cells[titleRow, 13]];
                        rg3.RowHeight = 40;
                        rg3.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                        sheet1.Cells[row2 - 2, 1] = "设备二";
                        var rg2 = sheet1.Range[sheet1.Cells[row2 - 2, 1], sheet1.Cells[row2 - 2, 13]];
                        rg2.MergeCells = true;
                        rg2.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                        rg2.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                    }

                    sheet1.Cells[row2, 1] = pdataListOut2[curLine].PwmOut2.ToString("f2");

                    sheet1.Cells[row2, 2] = pdataListOut2[curLine].LightSpeedV2.ToString("f2");
                    sheet1.Cells[row2, 3] = pdataListOut2[curLine].RSpeed2.ToString("f2");

                    sheet1.Cells[row2, 4] = pdataListOut2[curLine].Vol2.ToString("f2");

                    sheet1.Cells[row2, 5] = pdataListOut2[curLine].Current2.ToString("f2");
                    sheet1.Cells[row2, 6] = pdataListOut2[curLine].Pull2.ToString("f2");

                    sheet1.Cells[row2, 7] = pdataListOut2[curLine].Torque2.ToString("f3");
                    sheet1.Cells[row2, 8] = pdataListOut2[curLine].Temp2.ToString("f2");
                    sheet1.Cells[row2, 9] = pdataListOut2[curLine].SysPower2.ToString("f2");
                    sheet1.Cells[row2, 10] = pdataListOut2[curLine].MotorPower2.ToString("f2");
                    sheet1.Cells[row2, 11] = pdataListOut2[curLine].MotorRate2.ToString("f2");
                    sheet1.Cells[row2, 12] = pdataListOut2[curLine].PropellerEffect2.ToString("f2");
                    sheet1.Cells[row2, 13] = pdataListOut2[curLine].SysPowerEffect2.ToString("f2");

                    var rg4 = sheet1.Range[sheet1.Cells[row2, 1], sheet1.Cells[row2, 13]];
                    rg4.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                }



                sortindex1++;
            }

            ((Excel._Worksheet)sheet1).SaveAs(filePath,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Excel.XlSaveAsAccessMode.xlNoChange,
                Type.Missing,
                Type.Missing,
                Type.Missing);
            ((Excel._Workbook)workBook1).Close(false, Type.Missing, Type.Missing);

            excelApp.Quit();
            excelApp = null;
        }


        /// <summary>
        /// 按设备二的油门量分段，丢弃每段前 numOfValid 个数据后求均值
        /// 从0油门量到最大油门量分别执行
        /// </summary>
        private List<ProctrolData20> GetThroAvgDate2(int numOfValid)
        {
            // Same segmentation and averaging as GetThroAvgDate, keyed on the second device's
            // PwmOut2 instead of PwmOut, and it shows no summary of dropped segments. It also
            // recomputes the ambient means over all rows.
            List<ProctrolData20> pdataListOut = new List<ProctrolData20>();
            // 用来做油门采样开始点对比
            double lastPwmOut = 0;

            double lastv1 = 0;
            double lastv2 = 0;
            int validatNum = 0;

            List<double[]> forAverage2 = new List<double[]>();

            // The same guards as GetThroAvgDate: a message and null for no rows or fewer rows than
            // numOfValid.
            if (pdataList.Count < 1)
            {
                MessageBox.Show(resManagerB.GetString("String2"));
                return null;
            }
            if (pdataList.Count < numOfValid)
            {
                MessageBox.Show(resManagerB.GetString("String3"));
                return null;
            }

            string droppedPwm = "";
            string fstr = "油门量对应有效数据： \n";
            // 0 油门量下的值
            lastPwmOut = pdataList[0].PwmOut2;

            airHumidity = 0;
            airTemp = 0;
            airPressure = 0;
            airQulity = 0;
            for (int i = 0; i < pdataList.Count; i++)
            {
                // A segment is a run of consecutive rows with the same PwmOut2; a later return to
                // an earlier throttle starts a new segment and produces another output row.
                if (pdataList[i].PwmOut2 == lastPwmOut)
                {
                    forAverage2.Add(pdataList[i].ToDoubleArry());
                }
                else
                {

                    fstr += lastPwmOut.ToString() + "% ：" + forAverage2.Count.ToString() + " \n";
                    double[] pdataAvgArray = new double[50];
                    // 不足以做数据有效性选择，丢弃本段数据
                    if (forAverage2.Count > numOfValid)
                    {
                        // 油门稳定一段时间后开始有效记录数据

                        for (int sindex = numOfValid; sindex < forAverage2.Count; sindex++)
                        {
                            for (int h = 0; h < forAverage2[sindex].Length; h++)
                            {
                                if(h==25)
                                {
                                    pdataAvgArray[h] = forAverage2[numOfValid][h];
                                }
                                else if(h==17)// 电池总消耗
                                {
                                    pdataAvgArray[h] = forAverage2[sindex][h] - lastv1;
                                }
                                else if (h == 18)// 电池总消耗
                                {
                                    pdataAvgArray[h] = forAverage2[sindex][h] - lastv2;
                                }
                                else
                                {
                                    pdataAvgArray[h] += forAverage2[sindex][h];
                                }
                            }

                            // Fields 17 and 18 keep the same base tracking as in GetThroAvgDate,
                            // updated only after an averaged segment.
                            if (sindex == forAverage2.Count - 1)
                            {
                                lastv1 = forAverage2[sindex][17];
                                lastv2 = forAverage2[sindex][18];
                            }

                            validatNum++;
                        }

                        for (int h = 0; h < pdataAvgArray.Length; h++)
                        {
                            if(h!=17&&h!=18&&h!=25)
                            {
                                pdataAvgArray[h] = pdataAvgArray[h] / validatNum;
                            }
                        }

                        ProctrolData20 pTemp = new ProctrolData20();

                        pTemp.GetValueFromArry(pdataAvgArray);
                        pdataListOut.Add(pTemp);

                        // 数据完成后清零处理
                        forAverage2.Clear();
                        validatNum = 0;
                    }
                    else
                    {
                        forAverage2.Clear();
                        validatNum = 0;
                        if (lastPwmOut == 0)
                        {
                            droppedPwm = lastPwmOut.ToString();
                        }
                        else
                        {
                            droppedPwm += "," + lastPwmOut.ToString();
                        }
                    }

                    forAverage2.Add(pdataList[i].ToDoubleArry());

                    lastPwmOut = pdataList[i].PwmOut2;
                }
                airHumidity += pdataList[i].AirHumidity;
                airTemp += pdataList[i].AirTemp;
                airPressure += pdataList[i].AirPressure;
                airQulity += pdataList[i].AirQulity;
            }

            // count is at least 1 here because of the early returns.
            int count = pdataList.Count;
            airHumidity /= count;
            airTemp /= count;
            airPressure /= count;
            airQulity /= count;

            // The last segment has no later change to close it, so it is handled once more after
            // the loop.
            fstr += lastPwmOut.ToString() + "% ：" + forAverage2.Count.ToString() + " \n";
            double[] pdataAvgArray2 = new double[50];
            // 不足以做数据有效性选择，丢弃本段数据
            if (forAverage2.Count > numOfValid)
            {
                // 油门稳定一段时间后开始有效记录数据

                for (int sindex = numOfValid; sindex < forAverage2.Count; sindex++)
                {
                    for (int h = 0; h < forAverage2[sindex].Length; h++)
                    {
                        if (h == 25)
                        {
                            pdataAvgArray2[h] = forAverage2[numOfValid][h];
                        }
                        else if (h == 17)// 电池总消耗
                        {
                            pdataAvgArray2[h] = forAverage2[sindex][h] - lastv1;
                        }
                        else if (h == 18)// 电池总消耗
                        {
                            pdataAvgArray2[h] = forAverage2[sindex][h] - lastv2;
                        }
                        else
                        {
                            pdataAvgArray2[h] += forAverage2[sindex][h];
                        }
                    }


                    validatNum++;
                }

                for (int h = 0; h < pdataAvgArray2.Length; h++)
                {
                    if (h != 17 && h != 18 && h != 25)
                    {
                        pdataAvgArray2[h] = pdataAvgArray2[h] / validatNum;
                    }
                }

                ProctrolData20 pTemp = new ProctrolData20();

                pTemp.GetValueFromArry(pdataAvgArray2);
                pdataListOut.Add(pTemp);

                // 数据完成后清零处理
                forAverage2.Clear();
                validatNum = 0;
            }
            else
            {
                forAverage2.Clear();
                validatNum = 0;
                if (lastPwmOut == 0)
                {
                    droppedPwm = lastPwmOut.ToString();
                }
                else
                {
                    droppedPwm += "," + lastPwmOut.ToString();
                }
            }
            // Any dropped segments are not reported by this method.
            return pdataListOut;
        }

        /// <summary>
        /// 按油门量分段，丢弃每段前 numOfValid 个数据后求均值
        /// 从0油门量到最大油门量分别执行
        /// </summary>
        private List<ProctrolData20> GetThroAvgDate(int numOfValid)
        {
            // Returns one averaged row per throttle segment long enough to keep rows after its
            // first numOfValid are dropped; shorter segments are listed in droppedPwm and shown
            // with the per-segment counts gathered in fstr.
            List<ProctrolData20> pdataListOut = new List<ProctrolData20>();
            // 用来做油门采样开始点对比
            double lastPwmOut = 0;

            double lastv1=0;
            double lastv2=0;
            int validatNum = 0;

            List<double[]> forAverage2 = new List<double[]>();

            // With no rows, or fewer rows than numOfValid, a message is shown and null returned;
            // the callers treat null as nothing to export or show.
            if (pdataList.Count < 1)
            {
                MessageBox.Show(resManagerB.GetString("String2"));
                return null;
            }
            if (pdataList.Count < numOfValid)
            {
                MessageBox.Show(resManagerB.GetString("String3"));
                return null;
            }

            string droppedPwm = "";
            string fstr = "油门量对应有效数据： \n";
            // 0 油门量下的值
            lastPwmOut = pdataList[0].PwmOut;

            // Ambient sums are reset here and built in the same pass as the segments.
            airHumidity = 0;
            airTemp = 0;
            airPressure = 0;
            airQulity = 0;
            for (int i = 0; i < pdataList.Count; i++)
            {
                // A row joins the current segment while its throttle equals the previous one; any
                // change closes the segment before this row starts the next.
                if (pdataList[i].PwmOut == lastPwmOut)
                {
                    forAverage2.Add(pdataList[i].ToDoubleArry());
                }
                else
                {

                    fstr += lastPwmOut.ToString() + "% ：" + forAverage2.Count.ToString()+" \n";
                    // The array has 50 slots; positions beyond the row array's length stay 0 and
                    // remain 0 after the division.
                    double[] pdataAvgArray = new double[50];
                    // 不足以做数据有效性选择，丢弃本段数据
                    if (forAverage2.Count > numOfValid)
                    {
                        // 油门稳定一段时间后开始有效记录数据

                        for (int sindex = numOfValid; sindex < forAverage2.Count; sindex++)
                        {
                            // With numOfValid 20 and a 25-row segment, rows 20 to 24 are summed,
                            // validatNum ends at 5, and each ordinary field becomes its sum
                            // divided by 5.
                            for (int h = 0; h < forAverage2[sindex].Length; h++)
                            {
                                if (h == 25)
                                {
                                    // Field 25 is copied from the first kept row,
                                    // forAverage2[numOfValid], not averaged.
                                    pdataAvgArray[h] = forAverage2[numOfValid][h];
                                }
                                else if (h == 17)// 电池总消耗
                                {
                                    // Fields 17 and 18 are overwritten on every pass, so the
                                    // segment keeps its last row's value minus the value at the
                                    // end of the previous averaged segment: 150 here and 120 there
                                    // give 30. The first averaged segment uses 0 as the base.
                                    pdataAvgArray[h] = forAverage2[sindex][h] - lastv1;
                                }
                                else if (h == 18)// 电池总消耗
                                {
                                    pdataAvgArray[h] = forAverage2[sindex][h] - lastv2;
                                }
                                else
                                {
                                    pdataAvgArray[h] += forAverage2[sindex][h];
                                }
                            } 
                            // The base for the next segment's fields 17 and 18 comes only from
                            // averaged segments; a dropped segment leaves it unchanged.
                            if(sindex == forAverage2.Count-1)
                            {
                                lastv1 = forAverage2[sindex][17];
                                lastv2 = forAverage2[sindex][18];
                            }

                            validatNum++;
                        }

                        for (int h = 0; h < pdataAvgArray.Length; h++)
                        {
                            // Fields 17, 18 and 25 are not sums, so they are left undivided.
                            if (h != 17 && h != 18&& h != 25)
                            {
                                pdataAvgArray[h] = pdataAvgArray[h] / validatNum;
                            }
                        }

                        ProctrolData20 pTemp = new ProctrolData20();

                        pTemp.GetValueFromArry(pdataAvgArray);
                        pdataListOut.Add(pTemp);

                        // 数据完成后清零处理
                        forAverage2.Clear();
                        validatNum = 0;
                    }
                    else
                    {
                        forAverage2.Clear();
                        validatNum = 0;
                        // droppedPwm lists the throttle values whose segment was too short. A skipped 0
                        // restarts the list, so it reads "0" rather than starting with a comma.
                        if (lastPwmOut == 0)
                        {
                            droppedPwm = lastPwmOut.ToString();
                        }
                        else
                        {
                            droppedPwm += "," + lastPwmOut.ToString();
                        }
                    }

                    // The row that closed the previous segment becomes the first row of the new
                    // one.
                    forAverage2.Add(pdataList[i].ToDoubleArry());

                    lastPwmOut = pdataList[i].PwmOut;
                }

                // Ambient sums include every row, whether or not its segment was kept.
                airHumidity += pdataList[i].AirHumidity;
                airTemp += pdataList[i].AirTemp;
                airPressure += pdataList[i].AirPressure;
                airQulity += pdataList[i].AirQulity;
            }

            // count is at least 1 here because of the early returns.
            int count = pdataList.Count;
            airHumidity /= count;
            airTemp /= count;
            airPressure /= count;
            airQulity /= count;

            // The last segment has no later change to close it, so it is handled once more after
            // the loop with the same rules; the base values need no update afterwards.
            fstr += lastPwmOut.ToString() + "% ：" + forAverage2.Count.ToString()+" \n";
            double[] pdataAvgArray2 = new double[50];
            // 不足以做数据有效性选择，丢弃本段数据
            if (forAverage2.Count > numOfValid)
            {
                // 油门稳定一段时间后开始有效记录数据

                for (int sindex = numOfValid; sindex < forAverage2.Count; sindex++)
                {
                    for (int h = 0; h < forAverage2[sindex].Length; h++)
                    {
                        if (h == 25)
                        {
                            pdataAvgArray2[h] = forAverage2[numOfValid][h];
                        }
                        else if (h == 17)// 电池总消耗
                        {
                            pdataAvgArray2[h] = forAverage2[sindex][h] - lastv1;
                        }
                        else if (h == 18)// 电池总消耗
                        {
                            pdataAvgArray2[h] = forAverage2[sindex][h] - lastv2;
                        }
                        else
                        {
                            pdataAvgArray2[h] += forAverage2[sindex][h];
                        }
                    }


                    validatNum++;
                }

                for (int h = 0; h < pdataAvgArray2.Length; h++)
                {
                    if (h != 17 && h != 18 && h != 25)
                    {
                        pdataAvgArray2[h] = pdataAvgArray2[h] / validatNum;
                    }
                }

                ProctrolData20 pTemp = new ProctrolData20();

                pTemp.GetValueFromArry(pdataAvgArray2);
                pdataListOut.Add(pTemp);

                // 数据完成后清零处理
                forAverage2.Clear();
                validatNum = 0;
            }
            else
            {
                forAverage2.Clear();
                validatNum = 0;
                if (lastPwmOut == 0)
                {
                    droppedPwm = lastPwmOut.ToString();
                }
                else
                {
                    droppedPwm += "," + lastPwmOut.ToString();
                }
            }
            // The message lists the dropped throttle values followed by the row count of every
            // segment.
            if (droppedPwm != "")
            {
                string msg4 = resManagerB.GetString("String4");
                string msg5 = resManagerB.GetString("String5");

                MessageBox.Show(msg4 + "：" + droppedPwm + msg5 + "：" + fstr);
            }
            return pdataListOut;
        }

        /// <summary>
        /// 初始化绘图表格
        /// </summary>
        /// <param name="dgv"></param>
        private void InitGrid(DataGridView dgv)
        {
            // Binding and columns are removed so the rebuild starts from nothing; with
            // auto-generation off only the columns added here appear, each bound by property name.
            dgv.DataSource = null;
            dgv.Columns.Clear();
            dgv.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn dataGridViewTextBoxColumn;

            string[] items = this.allItemStr.Split(',');

            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            // The first column always shows AVGTime, formatted as hours to milliseconds.
            dataGridViewTextBoxColumn.HeaderText = "时间";
            dataGridViewTextBoxColumn.DataPropertyName = "AVGTime";
            dataGridViewTextBoxColumn.Width = 90;
            dataGridViewTextBoxColumn.Name = "AVGTime";
            dataGridViewTextBoxColumn.DefaultCellStyle.Format = "HH:mm:ss.fff";
            dgv.Columns.Add(dataGridViewTextBoxColumn);
            dgv.ColumnHeadersHeight = 50;
            foreach (string s in items)
            {
                // Empty entries are skipped, so a trailing comma in the INI list adds no column;
                // an entry without '^' throws at parts[1].
                if (s != "")
                {
                    string[] parts = s.Split('^');
                    string dataName = parts[0];
                    string dataTitle = parts[1];

                    dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                    dataGridViewTextBoxColumn.Name = dataName;
                    dataGridViewTextBoxColumn.HeaderText = dataTitle;
                    // The bound property is the item code, so a column fills only when the code
                    // matches a property of the bound rows.
                    dataGridViewTextBoxColumn.DataPropertyName = dataName;
                    dataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgv.Columns.Add(dataGridViewTextBoxColumn);
                }
            }

        }


       

        /// <summary>
        /// 绘制图表
        /// </summary>
        /// <param name="chartItem">图表内容项</param>
        /// <param name="dtChart">内容</param>
        private void BindChart(Iocomp.Instrumentation.Plotting.Plot plotLine, DataTable dtChart, string chartItem)
        {
            // Channels, Y axes and data are cleared on every call, so the chart shows exactly the
            // items in chartItem; the designer's X axis is kept.
            plotLine.Channels.Clear();
            plotLine.YAxes.Clear();
            plotLine.ClearAllData();
            plotLine.XAxes[0].Tracking.Enabled = true;
            plotLine.XAxes[0].GridLines.Visible = false;
            try
            {
                string[] fileds = null;
                string itemStr = "";

                if (chartItem != "")
                {
                    itemStr = chartItem;
                }
                // Each entry's part before '^' is the item code; a code missing from RTItemInfo
                // throws, and the catch below shows its message and leaves the axes built so far.
                fileds = itemStr.Split(',');
                // 添加Y轴
                for (int i = 0; i < fileds.Length; i++)
                {
                    string item = fileds[i].Split('^')[0];
                    RTData rTData = this.RTItemInfo[item];

                    PlotYAxis plotYAxis = new PlotYAxis();
                    plotYAxis.Name = item;
                    plotYAxis.TitleText = " " + rTData.Title;
                    plotYAxis.Title.Text = rTData.Title;
                    plotYAxis.Title.TextRotation = Iocomp.Types.PlotAutoRotation.TowardTop;
                    plotYAxis.Title.TextLayout.AlignmentVertical.Style = StringAlignment.Far;
                    plotYAxis.Title.TextLayout.AlignmentVertical.Margin = 0.2;
                    plotYAxis.Title.TextLayout.AlignmentHorizontal.Style = StringAlignment.Far;
                    plotYAxis.Title.TextLayout.AlignmentHorizontal.Margin = -4;

                    if (rTData.Color != Color.Empty)
                    {
                        plotYAxis.Color = rTData.Color;
                    }

                    plotYAxis.Title.MarginSpacing = 0.2;

                    // Torque labels show two decimals; every other axis shows whole numbers.
                    if (item == "Torque")
                    {
                        plotYAxis.ScaleDisplay.TextFormatting.Precision = 2;
                    }
                    else
                    {
                        plotYAxis.ScaleDisplay.TextFormatting.Precision = 0;
                    }


                    // 曲线形状Trace
                    Iocomp.Classes.PlotChannelTrace plotChannelTrace = new Iocomp.Classes.PlotChannelTrace();
                    plotChannelTrace.Name = item;
                    plotChannelTrace.TitleText = rTData.Title;//添加这个可以采样鼠标选择得时候
                    plotChannelTrace.Trace.Thickness = 2d;
                    plotChannelTrace.YAxisName = item;
                    plotChannelTrace.Markers.Visible = true;
                    plotChannelTrace.Markers.Size = 2;
                    plotChannelTrace.DrawAntiAlias = true;
                    if (rTData.Color != Color.Empty)
                    {
                        plotChannelTrace.Color = rTData.Color;
                    }
                    plotLine.Channels.Add(plotChannelTrace);

                    // Trace[i] is the trace just added, because Channels was cleared and one trace
                    // is added per item; handlers go on new traces each call, while plotClick is
                    // removed before being added so the plot keeps exactly one subscription.
                    plotLine.Channels.Trace[i].Click += new MouseEventHandler(Trace_Click);
                    plotLine.Channels.Trace[i].MouseMove += ChartShowInfo;
                    plotLine.Channels.Trace[i].DataPointClick += ChartShowInfo2;
                    plotLine.Click -= plotClick;
                    plotLine.Click += plotClick;
                    if (dtChart.Rows.Count > 0)
                    {
                        // Max and min are seeded from the first row so GetMaxAndMinValue starts
                        // from real data; with no rows they keep the 0 left by the previous item.
                        maxValue = Convert.ToDouble(dtChart.Rows[0][item].ToString());
                        minValue = Convert.ToDouble(dtChart.Rows[0][item].ToString());

                        for (int j = 0; j < dtChart.Rows.Count; j++)
                        {
                            // Each row gives one point, AVGTime as x and the item's column as y; a
                            // point the trace rejects is skipped.
                            DateTime time = Convert.ToDateTime(dtChart.Rows[j]["AVGTime"]);
                            Double y = Convert.ToDouble(dtChart.Rows[j][item].ToString());
                            try
                            {
                                plotLine.Channels.Trace[item].AddXY(time, y);
                            }
                            catch { }
                            GetMaxAndMinValue(y);
                        }
                    }
                    double range = maxValue - minValue;

                    // MotorRate always gets a fixed 0 to 120 scale.
                    if (item == "MotorRate")
                    {
                        plotYAxis.Min = 0;
                        plotYAxis.Span = 120;
                    }
                    else if (item == "RSpeed" || item == "LightSpeedV")
                    {
                        // RSpeed and LightSpeedV share one scale: the first of them in the
                        // selection computes it, and a second one gets the same span with its own
                        // axis hidden.
                        if (speedSpan < 1)
                        {
                            // Starting at 0, the span reaches 10% of the range above the maximum:
                            // values from 10 to 60 give 50 * 1.1 + 10 = 65.
                            speedSpan = range * 1.1 + minValue;
                        }
                        else
                        {
                            plotYAxis.Visible = false;
                        }
                        plotYAxis.Min = 0;
                        plotYAxis.Span = speedSpan;
                    }
                    else if (item == "PropellerEffect" || item == "SysPowerEffect")
                    {
                        
                        if (effectSpan < 1)
                        {
                            // The two efficiency items share a fixed span of 50.
                            effectSpan = 50;
                        }
                        else
                        {
                            plotYAxis.Visible = false;
                        }
                        plotYAxis.Min = 0;
                        plotYAxis.Span = effectSpan;
                    }
                    else if (item == "SysPower" || item == "MotorPower")
                    {
                        if (powerSpan < 1)
                        {
                            // The power items share a span of twice the first one's range; values
                            // from 100 to 400 give 600.
                            powerSpan = range * 2;
                        }
                        else
                        {
                            plotYAxis.Visible = false;
                        }
                        plotYAxis.Min = 0;
                        plotYAxis.Span = powerSpan;
                    }
                    else
                    {
                        plotYAxis.Min = 0;
                        // Any other item gets its own axis with the same formula as the speed
                        // pair.
                        plotYAxis.Span = range * 1.1 + minValue;
                    }
                    if (i >= 0)
                    {
                        // Every Y axis has its grid lines hidden.
                        plotYAxis.GridLines.Visible = false;
                    }

                    plotLine.YAxes.Add(plotYAxis);

                    // Reset so the next item's scan is not influenced by this one's extremes.
                    maxValue = 0;
                    minValue = 0;
                }
                // Pair spans are cleared so the next BindChart call computes them again.
                powerSpan = 0;
                speedSpan = 0;
                effectSpan = 0;
                // Sorting the default view finds the earliest and latest AVGTime; the sort stays
                // set on the table's view.
                DataView dv = dtChart.DefaultView;
                dv.Sort = "AVGTime asc";
                DataTable dt1 = dv.ToTable();
                string stime = "";
                string etime = "";
                if (dt1.Rows.Count > 0)
                {
                    if (dt1.Rows[0].ToString() != "")
                    {
                        stime = dt1.Rows[0]["AVGTime"].ToString();
                    }
                    dv.Sort = "AVGTime desc";
                    DataTable dt2 = dv.ToTable();
                    if (dt2.Rows[0].ToString() != "")
                    {
                        etime = dt2.Rows[0]["AVGTime"].ToString();
                    }

                }
                // The X span is the number of days between the earliest and latest times, so a
                // 30-minute log gives 30 / 1440 ≈ 0.0208. Equal times use one day so the span is
                // never zero; an empty table leaves empty strings that fail to convert, and the
                // catch shows the message.
                TimeSpan ts1 = Convert.ToDateTime(etime) - Convert.ToDateTime(stime);
                double spanDays = ts1.TotalDays;
                if (spanDays == 0)
                {
                    spanDays = 1;
                }
                ((PlotAxis)plotLine.XAxes[0]).Span = spanDays;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 找出最大值和最小值
        /// </summary>
        /// <param name="inValue"></param>
        public void GetMaxAndMinValue(double inValue)
        {
            // Widens the shared maxValue and minValue to include inValue; both checks are
            // inclusive, so equal values change nothing.
            if (inValue >= maxValue)
            {
                maxValue = inValue;
            }
            if (inValue <= minValue)
            {
                minValue = inValue;
            }
        }

        private void ChartShowInfo(object sender, MouseEventArgs e)
        {
            // Sends a left button press and release with no movement through mouse_event, so
            // hovering over a trace raises the same click handling as pressing the button there.
            MouseHelper.mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            MouseHelper.mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
        }

        private void ChartShowInfo2(object sender, PlotChannelDataPointClickEventArgs e)
        {
            // sender is the trace whose point was hit.
            PlotChannelTrace channelTrace = (PlotChannelTrace)sender;

            // Index -1 means no data point was hit. The -999 then tells Trace_Click to
            // leave the label hidden.
            if (e.Index != -1)
            {
                // The y value at the hit point and the trace title are kept for Trace_Click to
                // show.
                this.dvChanel = channelTrace.GetY(e.Index);
                this.chanelTitle = channelTrace.TitleText;
            }
            else
            {
                dvChanel = -999;
            }
        }

        private void plotClick(object sender, EventArgs e)
        {
            // Any click on the plot hides the value label.
            label3.Visible = false;
        }

        private void Trace_Click(object sender, MouseEventArgs e)
        {

            if (dvChanel != -999)
            {
                // The label reads "title:value" and is centred on the click x, 15 pixels above the
                // click y; a click at (200, 100) with a label 60 wide gives Left 169 and Top 85.
                this.label3.Text = this.chanelTitle + ":" + dvChanel;
                this.label3.Top = e.Y - 15;
                this.label3.Left = e.X - 1 - (this.label3.Width / 2);
                this.label3.Visible = true;
            }
            else
            {

            }
        }


        #region 菜单及按钮事件

        /// <summary>
        /// 选择导入日志记录文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMenuIFile_Click(object sender, EventArgs e)
        {

            try
            {
                // The filter lists CSV files and, through "*", all files; the dialog opens in the
                // user data folder. Errors from the load itself, not only from the dialog, are
                // shown with String6 and the exception text.
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "MET log (*.csv)|*.csv;*";
                dialog.InitialDirectory = ToolFunction.GetUserDataDirectory();
                dialog.DefaultExt = ".csv";
                DialogResult dr = dialog.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    InitDataAndChart(fileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(resManagerB.GetString("String6") + "：" + ex.ToString());
            }
        }


        /// <summary>
        /// 每次转速稳定之后油门均值输出菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMenu_ThrOut_Click(object sender, EventArgs e)
        {
            // numOfValid is the number of rows dropped at the start of each throttle segment, 20
            // when the INI has no value.
            int numOfValid = iniConfig.ReadValue("system", "numOfValid", 20);
            Thro_OutFuncStyle2(numOfValid);
        }

        private void TSMenuSet_Click(object sender, EventArgs e)
        {
            // The settings dialog receives this form; its result is not acted on here.
            FrmSystemSet frmSet = new FrmSystemSet(this);
            if (frmSet.ShowDialog(this) == DialogResult.OK)
            { 
            }       
        }

        /// <summary>
        /// 关于菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSMenuAbout_Click(object sender, EventArgs e)
        {
            FrmAbout about = new FrmAbout();
            about.ShowDialog();
        }
        #endregion 
        #region 界面顶部控件事件

        private void rdBtn_viewData_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers fire when the choice changes; only the newly checked button
            // calls ShowView.
            if (rdBtn_viewData.Checked)
            {
                ShowView(1);
            }


        }

        private void rdBtn_viewChart_CheckedChanged(object sender, EventArgs e)
        {
            if (rdBtn_viewChart.Checked)
            {
                ShowView(2);
            }
        }

        /// <summary>
        /// Index 1 shows the grid and any other index shows the chart; the visible panel is docked
        /// to fill panelMain.
        /// </summary>
        private void ShowView(int index)
        {
            if (index == 1)
            {
                panelviewChart.Visible = false;
                panelviewData.Visible = true;
                panelviewData.Dock = DockStyle.Fill;
            }
            else
            {
                panelviewChart.Visible = true;
                panelviewData.Visible = false;
                panelviewChart.Dock = DockStyle.Fill;
            }
        }
        #endregion 
        #region 自定义事件
        /// <summary>
        /// 应用选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            // Applies the cycle and filter to the full pdataList and redraws from the result;
            // pdataList itself is not replaced, so Apply can be repeated with other settings.
            CheckSelectedItems(flowLayoutPanel1, 7);
            string chartItemStr = GetCheckedChart(flowLayoutPanel1);
            List<ProctrolData20> pdataList1 = DataFliter(pdataList);
            ReloadDataBySet(chartItemStr, pdataList1);
        }

        /// <summary>
        /// 按照过滤条件对记录进行过滤
        /// </summary>
        /// <param name="pdataList1">源数据</param>
        /// <returns>过滤后的数据</returns>
        private List<ProctrolData20> DataFliter( List<ProctrolData20> pdataList1)
        {
            // Always returns a new list, empty when the source is empty, so the null return of the
            // window methods never reaches the caller.
            List<ProctrolData20> pdataList2 = new List<ProctrolData20>();
            int count = pdataList1.Count;
            if (count > 0)
            {
                // timeSpan is 0 when the "0.1" cycle is chosen, so every row is copied unchanged.
                if (timeSpan <= 0.001)
                {
                    foreach (ProctrolData20 pData in pdataList1)
                    {
                        pdataList2.Add(pData);
                    }
                }
                else
                {
                    switch (fliterType)
                    {
                        case FliterType.Everage:
                            pdataList2 = GetFlitherEverage(pdataList1);
                            break;
                        case FliterType.Max:
                            pdataList2 = GetFlitherMax(pdataList1);
                            break;
                        case FliterType.Min:
                            pdataList2 = GetFlitherMin(pdataList1);
                            break;
                    }
                }
            }
            return pdataList2;
        }
        /// <summary>
        /// 取值均值
        /// </summary>
        /// <param name="datlist"></param>
        /// <returns></returns>
        private List<ProctrolData20> GetFlitherEverage(List<ProctrolData20> datlist)
        {
            // Splits the rows into consecutive windows of timeSpan * 10 Time1 units and returns
            // one averaged row per window. With timeSpan 0.5 and Time1 counting 0, 1, 2, …, row 0
            // opens the window 0 to 4, time1 moves to 5, rows 1 to 4 fail the test below, and row
            // 5 opens the next window.
            List<ProctrolData20> datlist1 = new List<ProctrolData20>();
            uint time1 = 0;
            if (datlist.Count > 0)
            {
                time1 = datlist[0].Time1;
                List<double[]> datlistAverage = new List<double[]>();
                for (int i = 0; i < datlist.Count; i++)
                {
                    // 当前记录的最大时间大于源数据中的时间后不做任何操作
                    if (time1 <= Convert.ToInt32(datlist[i].Time1))
                    {
                        // After a gap in the data the window starts at the row where it resumes,
                        // so no window is empty.
                        if (datlist[i].Time1 >= time1 + timeSpan * 10)
                            time1 = datlist[i].Time1;
                        // At most timeSpan * 10 rows from i are examined, so a window also holds
                        // no more rows than its width.
                        for (int j = i; j < i + timeSpan * 10; j++)
                        {
                            if (j < datlist.Count)
                            {
                                if (datlist[j].Time1 < (time1 + timeSpan * 10))
                                {
                                    datlistAverage.Add(datlist[j].ToDoubleArry());
                                }
                            }

                        }
                        int subIndex = 0;
                        // Sums are kept column by column in 100 slots, and only the first
                        // dataLength of them are divided by the row count.
                        double[] subSum = new double[100];
                        int rowCount = 0;
                        int dataLength = 23;
                        foreach (double[] newData in datlistAverage)
                        {
                            subIndex = 0;
                            foreach (double d in newData)
                            {
                                subSum[subIndex] += d;
                                subIndex++;

                            }
                            rowCount++;
                            dataLength = newData.Length;
                        }
                        for (int j = 0; j < dataLength; j++)
                        {
                            subSum[j] = subSum[j] / rowCount;
                        }
                        ProctrolData20 pdata = new ProctrolData20();
                        pdata.GetValueFromArry(subSum);

                        datlist1.Add(pdata);
                        // The next window starts one width later, or where the data resumes after
                        // a gap. Convert.ToUInt32 rounds the width to a whole number, so 2.5
                        // becomes 2, while the window test above still uses 2.5.
                        time1 += Convert.ToUInt32(timeSpan * 10);
                        datlistAverage.Clear();
                    }
                }
                return datlist1;
            }

            return null;
        }

        /// <summary>
        /// 取值最大值
        /// </summary>
        /// <param name="datlist"></param>
        /// <returns></returns>
        private List<ProctrolData20> GetFlitherMax(List<ProctrolData20> datlist)
        {
            // Uses the same windows as the averaging filter; each window is reduced with
            // ToolFunction.GetMaxNumber instead of a mean.
            List<ProctrolData20> datlist1 = new List<ProctrolData20>();
            uint time1 = 0;
            if (datlist.Count > 0)
            {
                time1 = datlist[0].Time1;
                List<double[]> datlistAverage = new List<double[]>();
                for (int i = 0; i < datlist.Count; i++)
                {
                    // 当前记录的最大时间大于源数据中的时间后不做任何操作
                    if (time1 <= Convert.ToInt32(datlist[i].Time1))
                    {
                        if (datlist[i].Time1 >= time1 + timeSpan * 10)
                            time1 = datlist[i].Time1;
                        for (int j = i; j < i + timeSpan * 10; j++)
                        {
                            if (j < datlist.Count)
                            {
                                if (datlist[j].Time1 < (time1 + timeSpan * 10))
                                {
                                    datlistAverage.Add(datlist[j].ToDoubleArry());
                                }
                            }

                        }

                        ProctrolData20 pdata = new ProctrolData20();
                        // The window rows go to ToolFunction.GetMaxNumber, and its result fills
                        // the new row through GetValueFromArry.
                        pdata.GetValueFromArry(ToolFunction.GetMaxNumber(datlistAverage));

                        datlist1.Add(pdata);
                        time1 += Convert.ToUInt32(timeSpan * 10);
                        datlistAverage.Clear();
                    }
                }
                return datlist1;
            }

            return null;
        }

        /// <summary>
        /// 取值最小值
        /// </summary>
        /// <param name="datlist"></param>
        /// <returns></returns>
        private List<ProctrolData20> GetFlitherMin(List<ProctrolData20> datlist)
        {
            // Uses the same windows as the averaging filter; each window is reduced with
            // ToolFunction.GetMinNumber.
            List<ProctrolData20> datlist1 = new List<ProctrolData20>();
            uint time1 = 0;
            if (datlist.Count > 0)
            {
                time1 = datlist[0].Time1;
                List<double[]> datlistAverage = new List<double[]>();
                for (int i = 0; i < datlist.Count; i++)
                {
                    // 当前记录的最大时间大于源数据中的时间后不做任何操作
                    if (time1 <= Convert.ToInt32(datlist[i].Time1))
                    {
                        if (datlist[i].Time1 >= time1 + timeSpan * 10)
                            time1 = datlist[i].Time1;
                        for (int j = i; j < i + timeSpan * 10; j++)
                        {
                            if (j < datlist.Count)
                            {
                                if (datlist[j].Time1 < (time1 + timeSpan * 10))
                                {
                                    datlistAverage.Add(datlist[j].ToDoubleArry());
                                }
                            }

                        }

                        ProctrolData20 pdata = new ProctrolData20();
                        // The window rows go to ToolFunction.GetMinNumber, and its result fills
                        // the new row through GetValueFromArry.
                        pdata.GetValueFromArry(ToolFunction.GetMinNumber(datlistAverage));
                        datlist1.Add(pdata);
                        time1 += Convert.ToUInt32(timeSpan * 10);
                        datlistAverage.Clear();
                    }
                }
                return datlist1;
            }

            return null;
        }
        #endregion       

        /// <summary>
        ///  时间周期选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comb_cycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "0.1" disables the filter choice and sets timeSpan to 0, so DataFliter passes every
            // row through.
            if (comb_cycle.Text == "0.1")
            {

                comb_Fliter.Enabled = false;
                timeSpan = 0;
            }
            else
            {
                comb_Fliter.Enabled = true;
                // Any other text is read as a number, in the current culture; "1" gives windows of
                // 10 Time1 units.
                timeSpan = Convert.ToDouble(comb_cycle.Text);
            }
        }

        /// <summary>
        /// 过滤类型选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comb_Fliter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only these three texts change fliterType; any other text leaves the previous type.
            switch (comb_Fliter.Text)
            {
                case  "均值":
                    fliterType = FliterType.Everage;
                    break;
                case "最大值":
                    fliterType = FliterType.Max;
                    break;
                case "最小值":
                    fliterType = FliterType.Min;
                    break;
            }
        }

        private void Btn_ThroAvg_Click(object sender, EventArgs e)
        {
            // Shows the throttle-segment averages in grid and chart, using the same INI numOfValid
            // as the export; a null result leaves the view unchanged.
            CheckSelectedItems(flowLayoutPanel1, 7);
            string chartItemStr = GetCheckedChart(flowLayoutPanel1);
            int numOfValid = iniConfig.ReadValue("system", "numOfValid", 20);
            List<ProctrolData20> pdata1 = GetThroAvgDate(numOfValid);
            ReloadDataBySet(chartItemStr, pdata1);
        }

        enum FliterType// 过滤数据的类型
        {
            Everage = 0,
            Max = 1,
            Min = 2
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The flag is cleared before loading, so the automatic load runs at most once.
            if (loadFileFlag)
            {
                loadFileFlag = false;


                // The name comes from log.GetNewfileName; an empty name makes InitDataAndChart do
                // nothing.
                string file = log.GetNewfileName();
                InitDataAndChart(file);
            }
        }

        private void dgv_HourAvg_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {

        }

        private void 高级分析ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // count1 is taken once and used for both the speed scan and the ambient means.
            int count1 = pdataList.Count;
            pdataListKept.Clear();
            pdataListAvg.Clear();
            // Target rotation speeds from the INI, default 1000, 2000 and 3000. A value that fails
            // to parse is shown and the analysis stops.
            string speedStr = iniConfig.ReadValue("system","speedVStr", "1000,2000,3000");

            // Each comma part must parse as a number; otherwise the message below shows the whole
            // string and the analysis stops.
            string[] speedTexts = speedStr.Split(',');
            double[] speedV = new double[speedTexts.Length];

            try
            {
                for(int i = 0; i < speedTexts.Length; i++)
                {
                    speedV[i] = Convert.ToDouble(speedTexts[i]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(speedStr + "：" + ex.Message);
                return;
            }

            // Lower bounds start at 0 and upper bounds at 9999, and they carry over between target
            // speeds: GetFanwei overwrites them only when the subset is large enough, so a small
            // subset is filtered with the previous target's bounds, or 0 to 9999 for the first.
            double[] fanweiArray = new double[4];
            double[] fanweiArray2 = new double[]{ 9999,9999,9999,9999};
            for ( int i = 0; i < speedV.Length; i++)
            {
                // The tolerance starts at 1 and is widened until more than 150 rows lie within it.
                int fanwei = GetFanwei(speedV[i], 1);

                List<ProctrolData20> pdataList1 = new List<ProctrolData20>();
                // 找出相同的数据
                for ( int index = 0; index < count1;index++)
                {
                    double tempS = speedV[i] - pdataList[index].RSpeed;
                    if (Math.Abs(tempS) <= fanwei)
                    {
                        pdataList1.Add(pdataList[index]);
                    }
                }

                // 缩小符合条件的拉力和推力的数据
                GetFanwei(pdataList1, "Pull", 5,ref fanweiArray[0],ref fanweiArray2[0]);
                // Each GetFanwei call sorts pdataList1 in place by its own field, so the kept rows
                // follow the order of the last sort performed.
                GetFanwei(pdataList1, "Torque", 5, ref fanweiArray[1], ref fanweiArray2[1]);
                GetFanwei(pdataList1, "Current", 5, ref fanweiArray[2], ref fanweiArray2[2]);

                // 重新取值
                List<ProctrolData20> pdata2= new List<ProctrolData20>();
                // 找出相同的数据
                foreach (ProctrolData20 pData in pdataList1)
                {
                    if (pData.Pull >= fanweiArray[0] && pData.Pull<= fanweiArray2[0]
                        && pData.Torque >= fanweiArray[1] && pData.Torque <= fanweiArray2[1]
                        && pData.Current >= fanweiArray[2] && pData.Current <= fanweiArray2[2]
                        )
                    {
                        // pdataListKept collects kept rows for every target; pdata2 holds this
                        // target's rows, averaged into one row of pdataListAvg.
                        pdataListKept.Add(pData);
                        pdata2.Add(pData);
                    }
                }

                // One averaged row per target; an empty pdata2 gives a row of NaN values from
                // GetData20AVG.
                pdataListAvg.Add(GetData20AVG(pdata2));
            }


            // Ambient means over all rows for the CSV header; with no rows count1 is 0 and these
            // double divisions give NaN.
            airHumidity = 0;
            airTemp = 0;
            airPressure = 0;
            airQulity = 0;
            for (int i = 0; i < pdataList.Count; i++)
            {
                airHumidity += pdataList[i].AirHumidity;
                airTemp += pdataList[i].AirTemp;
                airPressure += pdataList[i].AirPressure;
                airQulity += pdataList[i].AirQulity;
            }

            airHumidity /= count1;
            airTemp /= count1;
            airPressure /= count1;
            airQulity /= count1;
            WriteLogFile(pdataListKept, pdataListAvg);
        }

        private ProctrolData20 GetData20AVG(List<ProctrolData20> datlist)
        {
            List<double[]> datlistAverage = new List<double[]>();
            for (int j = 0; j < datlist.Count; j++)
            {
                datlistAverage.Add(datlist[j].ToDoubleArry());
            }

            int subIndex = 0;
            double[] subSum = new double[100];
            int rowCount = 0;
            int dataLength = 23;
            foreach (double[] newData in datlistAverage)
            {
                subIndex = 0;
                foreach (double d in newData)
                {
                    subSum[subIndex] += d;
                    subIndex++;

                }
                rowCount++;
                dataLength = newData.Length;
            }
            for (int j = 0; j < dataLength; j++)
            {
                subSum[j] = subSum[j] / rowCount;
            }
            ProctrolData20 pdata = new ProctrolData20();
            pdata.GetValueFromArry(subSum);
            return pdata;
        }


        /// <summary>
        /// 获得某个值得最大最小范围
        /// </summary>
        /// <param name="pdataList"></param>
        /// <param name="sortFieldName"></param>
        private void GetFanwei(List<ProctrolData20> pdataList, string sortFieldName,int num,ref double minV, ref double maxV)
        {
            // Bounds are set only when the list has more than num + 20 rows, at least 26 for num
            // 5; otherwise minV and maxV keep their incoming values.
            if (pdataList != null && pdataList.Count > (num + 20))
            {
                int countNum = pdataList.Count;
                ProctrolData20 beginTempData = new ProctrolData20();
                // 根据推力排序
                Reverser<ProctrolData20> comparer = new Reverser<ProctrolData20>(beginTempData.GetType(), sortFieldName, ReverserInfo.Direction.ASC);
                pdataList.Sort(comparer);

                // Only Torque, Current and Pull are handled; any other field name sorts the list
                // but leaves the bounds unchanged.
                if(sortFieldName == "Torque")
                {
                    // Bounds are the values at index num and countNum - num: 30 rows with num 5
                    // give rows 5 and 25, cutting five rows at the bottom and four at the top.
                    minV = pdataList[num].Torque;
                    maxV = pdataList[countNum- num].Torque;
                }
                if (sortFieldName == "Current")
                {
                    minV = pdataList[num].Current;
                    maxV = pdataList[countNum - num].Current;
                }
                if (sortFieldName == "Pull")
                {
                    minV = pdataList[num].Pull;
                    maxV = pdataList[countNum - num].Pull;
                }
            }
        }

        /// <summary>
        /// 写日志文件
        /// </summary>
        /// <param name="pdataListOut"></param>
        /// <param name="pdataListAVG"></param>
        private void WriteLogFile(List<ProctrolData20> pdataListOut, List<ProctrolData20> pdataListAVG)
        {
            // Writes a CSV header with the ambient means, the kept rows numbered from 1, a dashed
            // line between blank lines, then the averaged rows numbered again from 1. Cancelling
            // the dialog writes nothing.
            if (pdataListOut != null)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "测试台日志文件(*csv)|*.csv";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.DefaultExt = ".csv";
                saveFileDialog1.DereferenceLinks = false;
                saveFileDialog1.Title = "保存测试台日志文件";
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = saveFileDialog1.FileName;

                    log.CreateFile(fileName, airTemp, airHumidity, airPressure, airQulity);
                    int sortIndex = 0;
                    foreach (ProctrolData20 pData in pdataListOut)
                    {
                        sortIndex++;
                        log.WriteLog(pData, sortIndex);
                    }
                    log.WriteStr("");
                    log.WriteStr("----------------------------------------------------------------------");
                    log.WriteStr("");
                    sortIndex = 0;
                    foreach (ProctrolData20 pData in pdataListAVG)
                    {
                        sortIndex++;
                        log.WriteLog(pData, sortIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 扩大转速范围，直到范围内的数据超过150条
        /// </summary>
        /// <param name="simpleV"></param>
        /// <param name="fanweiV2"></param>
        /// <returns></returns>
        private int GetFanwei(double simpleV, int fanweiV2)
        {
            // Returns the smallest tolerance, starting at fanweiV2 and growing by 1 per recursive
            // call, that puts more than 150 rows within that distance of simpleV or covers every
            // row. If 120 rows lie within 1 of 2000 and 160 within 2, target 2000 returns 2.
            int fanwei = fanweiV2;
            int sortIndex = 0;
            for (int i = 0, j = pdataList.Count; i < j; i++)
            {
                double tempS = simpleV - pdataList[i].RSpeed;
                if (Math.Abs(tempS) <= fanwei)
                {
                    sortIndex++;
                }
                // The scan stops as soon as the 151st matching row is found.
                if (sortIndex > 150)
                {
                    return fanwei;
                }
            }
            // The second test ends the recursion once every row matches, including an empty
            // pdataList, where 0 >= 0 holds.
            if (sortIndex > 150 || sortIndex >= pdataList.Count)
            {
                return fanwei;
            }
            else
            {
                fanwei++;
                return GetFanwei(simpleV, fanwei);
            }

        }

        private void plot_MinuteAvg_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void plot_MinuteAvg_DragEnter(object sender, DragEventArgs e)
        {

        }
    }
}
