namespace MILETEC.MET.DataAnalyse
{
    partial class FrmMain
    {
        /// <summary>
        ///Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            Iocomp.Classes.PlotDataCursorXY plotDataCursorXY1 = new Iocomp.Classes.PlotDataCursorXY();
            Iocomp.Classes.PlotDataView plotDataView1 = new Iocomp.Classes.PlotDataView();
            Iocomp.Classes.PlotLabelBasic plotLabelBasic1 = new Iocomp.Classes.PlotLabelBasic();
            Iocomp.Classes.PlotLegendBasic plotLegendBasic1 = new Iocomp.Classes.PlotLegendBasic();
            Iocomp.Classes.PlotXAxis plotXAxis1 = new Iocomp.Classes.PlotXAxis();
            Iocomp.Classes.PlotYAxis plotYAxis1 = new Iocomp.Classes.PlotYAxis();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel_LoadMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel9 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.label_TimeStart = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.label_TimeEnd = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel12 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel7 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel8 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel13 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLabelLoadTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.TSMenuIFile = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMenuOutPMT = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMenu_ThrOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMenuSet = new System.Windows.Forms.ToolStripMenuItem();
            this.高级分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panelViewSet = new System.Windows.Forms.Panel();
            this.rdBtn_viewChart = new System.Windows.Forms.RadioButton();
            this.rdBtn_viewData = new System.Windows.Forms.RadioButton();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Btn_ThroAvg = new System.Windows.Forms.Button();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.comb_Fliter = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comb_cycle = new System.Windows.Forms.ComboBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelviewChart = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.plot_MinuteAvg = new Iocomp.Instrumentation.Plotting.Plot();
            this.plotToolBarStandard2 = new Iocomp.Instrumentation.Plotting.PlotToolBarStandard();
            this.plotToolBarButton22 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton23 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton24 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton25 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton26 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton27 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton28 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton29 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton30 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton31 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton32 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton33 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton34 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton35 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton36 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton37 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton38 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton39 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton40 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton41 = new Iocomp.Classes.PlotToolBarButton();
            this.plotToolBarButton42 = new Iocomp.Classes.PlotToolBarButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.panelviewData = new System.Windows.Forms.Panel();
            this.dgv_HourAvg = new System.Windows.Forms.DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelViewSet.SuspendLayout();
            this.panelSelect.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelviewChart.SuspendLayout();
            this.panelviewData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_HourAvg)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel_LoadMessage,
            this.toolStripStatusLabel4,
            this.toolStripStatusLabel9,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel2,
            this.label_TimeStart,
            this.toolStripStatusLabel5,
            this.label_TimeEnd,
            this.toolStripStatusLabel12,
            this.toolStripStatusLabel6,
            this.toolStripStatusLabel7,
            this.toolStripStatusLabel8,
            this.toolStripStatusLabel13,
            this.tsLabelLoadTime});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            // 
            // toolStripStatusLabel_LoadMessage
            // 
            this.toolStripStatusLabel_LoadMessage.Name = "toolStripStatusLabel_LoadMessage";
            resources.ApplyResources(this.toolStripStatusLabel_LoadMessage, "toolStripStatusLabel_LoadMessage");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            // 
            // toolStripStatusLabel9
            // 
            this.toolStripStatusLabel9.Name = "toolStripStatusLabel9";
            resources.ApplyResources(this.toolStripStatusLabel9, "toolStripStatusLabel9");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // label_TimeStart
            // 
            this.label_TimeStart.Name = "label_TimeStart";
            resources.ApplyResources(this.label_TimeStart, "label_TimeStart");
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            resources.ApplyResources(this.toolStripStatusLabel5, "toolStripStatusLabel5");
            // 
            // label_TimeEnd
            // 
            this.label_TimeEnd.Name = "label_TimeEnd";
            resources.ApplyResources(this.label_TimeEnd, "label_TimeEnd");
            // 
            // toolStripStatusLabel12
            // 
            this.toolStripStatusLabel12.Name = "toolStripStatusLabel12";
            resources.ApplyResources(this.toolStripStatusLabel12, "toolStripStatusLabel12");
            // 
            // toolStripStatusLabel6
            // 
            this.toolStripStatusLabel6.Name = "toolStripStatusLabel6";
            resources.ApplyResources(this.toolStripStatusLabel6, "toolStripStatusLabel6");
            // 
            // toolStripStatusLabel7
            // 
            this.toolStripStatusLabel7.Name = "toolStripStatusLabel7";
            resources.ApplyResources(this.toolStripStatusLabel7, "toolStripStatusLabel7");
            // 
            // toolStripStatusLabel8
            // 
            this.toolStripStatusLabel8.Name = "toolStripStatusLabel8";
            resources.ApplyResources(this.toolStripStatusLabel8, "toolStripStatusLabel8");
            // 
            // toolStripStatusLabel13
            // 
            this.toolStripStatusLabel13.Name = "toolStripStatusLabel13";
            resources.ApplyResources(this.toolStripStatusLabel13, "toolStripStatusLabel13");
            // 
            // tsLabelLoadTime
            // 
            this.tsLabelLoadTime.Name = "tsLabelLoadTime";
            resources.ApplyResources(this.tsLabelLoadTime, "tsLabelLoadTime");
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSMenuIFile,
            this.TSMenuOutPMT,
            this.TSMenuAbout});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // TSMenuIFile
            // 
            this.TSMenuIFile.Name = "TSMenuIFile";
            resources.ApplyResources(this.TSMenuIFile, "TSMenuIFile");
            this.TSMenuIFile.Click += new System.EventHandler(this.TSMenuIFile_Click);
            // 
            // TSMenuOutPMT
            // 
            this.TSMenuOutPMT.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSMenu_ThrOut,
            this.toolStripSeparator1,
            this.TSMenuSet,
            this.高级分析ToolStripMenuItem});
            this.TSMenuOutPMT.Name = "TSMenuOutPMT";
            resources.ApplyResources(this.TSMenuOutPMT, "TSMenuOutPMT");
            // 
            // TSMenu_ThrOut
            // 
            this.TSMenu_ThrOut.Name = "TSMenu_ThrOut";
            resources.ApplyResources(this.TSMenu_ThrOut, "TSMenu_ThrOut");
            this.TSMenu_ThrOut.Click += new System.EventHandler(this.TSMenu_ThrOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // TSMenuSet
            // 
            this.TSMenuSet.Name = "TSMenuSet";
            resources.ApplyResources(this.TSMenuSet, "TSMenuSet");
            this.TSMenuSet.Click += new System.EventHandler(this.TSMenuSet_Click);
            // 
            // 高级分析ToolStripMenuItem
            // 
            this.高级分析ToolStripMenuItem.Name = "高级分析ToolStripMenuItem";
            resources.ApplyResources(this.高级分析ToolStripMenuItem, "高级分析ToolStripMenuItem");
            this.高级分析ToolStripMenuItem.Click += new System.EventHandler(this.高级分析ToolStripMenuItem_Click);
            // 
            // TSMenuAbout
            // 
            this.TSMenuAbout.Name = "TSMenuAbout";
            resources.ApplyResources(this.TSMenuAbout, "TSMenuAbout");
            this.TSMenuAbout.Click += new System.EventHandler(this.TSMenuAbout_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panelViewSet, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.panelSelect, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.panelMain, 1, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panelViewSet
            // 
            this.panelViewSet.Controls.Add(this.rdBtn_viewChart);
            this.panelViewSet.Controls.Add(this.rdBtn_viewData);
            resources.ApplyResources(this.panelViewSet, "panelViewSet");
            this.panelViewSet.Name = "panelViewSet";
            // 
            // rdBtn_viewChart
            // 
            resources.ApplyResources(this.rdBtn_viewChart, "rdBtn_viewChart");
            this.rdBtn_viewChart.Name = "rdBtn_viewChart";
            this.rdBtn_viewChart.UseVisualStyleBackColor = true;
            this.rdBtn_viewChart.CheckedChanged += new System.EventHandler(this.rdBtn_viewChart_CheckedChanged);
            // 
            // rdBtn_viewData
            // 
            resources.ApplyResources(this.rdBtn_viewData, "rdBtn_viewData");
            this.rdBtn_viewData.Checked = true;
            this.rdBtn_viewData.Name = "rdBtn_viewData";
            this.rdBtn_viewData.TabStop = true;
            this.rdBtn_viewData.UseVisualStyleBackColor = true;
            this.rdBtn_viewData.CheckedChanged += new System.EventHandler(this.rdBtn_viewData_CheckedChanged);
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.groupBox1);
            this.panelSelect.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.panelSelect, "panelSelect");
            this.panelSelect.Name = "panelSelect";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.checkBox1);
            this.flowLayoutPanel1.Controls.Add(this.checkBox3);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Btn_ThroAvg);
            this.groupBox2.Controls.Add(this.btn_Apply);
            this.groupBox2.Controls.Add(this.comb_Fliter);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.comb_cycle);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // Btn_ThroAvg
            // 
            resources.ApplyResources(this.Btn_ThroAvg, "Btn_ThroAvg");
            this.Btn_ThroAvg.Name = "Btn_ThroAvg";
            this.Btn_ThroAvg.UseVisualStyleBackColor = true;
            this.Btn_ThroAvg.Click += new System.EventHandler(this.Btn_ThroAvg_Click);
            // 
            // btn_Apply
            // 
            resources.ApplyResources(this.btn_Apply, "btn_Apply");
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
            // 
            // comb_Fliter
            // 
            this.comb_Fliter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comb_Fliter.FormattingEnabled = true;
            this.comb_Fliter.Items.AddRange(new object[] {
            resources.GetString("comb_Fliter.Items"),
            resources.GetString("comb_Fliter.Items1"),
            resources.GetString("comb_Fliter.Items2")});
            resources.ApplyResources(this.comb_Fliter, "comb_Fliter");
            this.comb_Fliter.Name = "comb_Fliter";
            this.comb_Fliter.SelectedIndexChanged += new System.EventHandler(this.comb_Fliter_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comb_cycle
            // 
            this.comb_cycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comb_cycle.FormattingEnabled = true;
            this.comb_cycle.Items.AddRange(new object[] {
            resources.GetString("comb_cycle.Items"),
            resources.GetString("comb_cycle.Items1"),
            resources.GetString("comb_cycle.Items2"),
            resources.GetString("comb_cycle.Items3"),
            resources.GetString("comb_cycle.Items4"),
            resources.GetString("comb_cycle.Items5"),
            resources.GetString("comb_cycle.Items6"),
            resources.GetString("comb_cycle.Items7"),
            resources.GetString("comb_cycle.Items8"),
            resources.GetString("comb_cycle.Items9"),
            resources.GetString("comb_cycle.Items10"),
            resources.GetString("comb_cycle.Items11")});
            resources.ApplyResources(this.comb_cycle, "comb_cycle");
            this.comb_cycle.Name = "comb_cycle";
            this.comb_cycle.SelectedIndexChanged += new System.EventHandler(this.comb_cycle_SelectedIndexChanged);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelviewChart);
            this.panelMain.Controls.Add(this.panelviewData);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // panelviewChart
            // 
            this.panelviewChart.BackColor = System.Drawing.Color.Transparent;
            this.panelviewChart.Controls.Add(this.label3);
            this.panelviewChart.Controls.Add(this.plot_MinuteAvg);
            this.panelviewChart.Controls.Add(this.plotToolBarStandard2);
            resources.ApplyResources(this.panelviewChart, "panelviewChart");
            this.panelviewChart.Name = "panelviewChart";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // plot_MinuteAvg
            // 
            this.plot_MinuteAvg.LoadingBegin();
            this.plot_MinuteAvg.AllowDrop = true;
            this.plot_MinuteAvg.BackColor = System.Drawing.Color.Transparent;
            this.plot_MinuteAvg.Border.Color = System.Drawing.Color.DimGray;
            this.plot_MinuteAvg.Border.Margin = 2;
            this.plot_MinuteAvg.Border.Style = Iocomp.Types.BorderStyleControl.HalfView;
            this.plot_MinuteAvg.Border.ThicknessDesired = 8;
            this.plot_MinuteAvg.Cursor = System.Windows.Forms.Cursors.Default;
            plotDataCursorXY1.Hint.Fill.Pen.Color = System.Drawing.SystemColors.InfoText;
            plotDataCursorXY1.Name = "Data-Cursor 1";
            plotDataCursorXY1.TitleText = "Data-Cursor 1";
            this.plot_MinuteAvg.DataCursors.Add(plotDataCursorXY1);
            plotDataView1.Name = "Data-View 1";
            plotDataView1.TitleText = "Data-View 1";
            this.plot_MinuteAvg.DataViews.Add(plotDataView1);
            resources.ApplyResources(this.plot_MinuteAvg, "plot_MinuteAvg");
            this.plot_MinuteAvg.ForeColor = System.Drawing.Color.Black;
            plotLabelBasic1.DockMargin = 0;
            plotLabelBasic1.DockOrder = 0;
            plotLabelBasic1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            plotLabelBasic1.Layer = 92;
            plotLabelBasic1.MarginOuter = 0.05D;
            plotLabelBasic1.Name = "Label 1";
            plotLabelBasic1.Text = "";
            plotLabelBasic1.TitleText = "Label 1";
            this.plot_MinuteAvg.Labels.Add(plotLabelBasic1);
            plotLegendBasic1.DockOrder = 0;
            plotLegendBasic1.Name = "Legend 1";
            plotLegendBasic1.TitleText = "Legend 1";
            this.plot_MinuteAvg.Legends.Add(plotLegendBasic1);
            this.plot_MinuteAvg.Name = "plot_MinuteAvg";
            plotXAxis1.DockOrder = 0;
            plotXAxis1.Name = "X-Axis 1";
            plotXAxis1.ScaleDisplay.TextFormatting.DateTimeFormat = "HH:mm:ss.fff";
            plotXAxis1.ScaleDisplay.TextFormatting.Precision = 3;
            plotXAxis1.ScaleDisplay.TextFormatting.Style = Iocomp.Types.TextFormatDoubleStyle.DateTimePrecise;
            plotXAxis1.ScaleDisplay.TickMajor.TextMargin = 3;
            plotXAxis1.ScaleDisplay.TickMinor.Thickness = 2;
            plotXAxis1.ScaleRange.Span= 0.0423611111109494;
            plotXAxis1.ScaleRange.SplitPercent = 0.1;
            plotXAxis1.ScaleRange.SplitStart = 10;
            plotXAxis1.Title.Text = "X-Axis 1";
            this.plot_MinuteAvg.XAxes.Add(plotXAxis1);
            plotYAxis1.DockOrder = 0;
            plotYAxis1.MasterUI = true;
            plotYAxis1.Name = "Y-Axis 1";
            plotYAxis1.ScaleRange.Span = 10;
            plotYAxis1.Title.Fill.Pen.Thickness = 3;
            plotYAxis1.Title.Text = "Y-Axis 1";
            this.plot_MinuteAvg.YAxes.Add(plotYAxis1);
            this.plot_MinuteAvg.DragDrop += new System.Windows.Forms.DragEventHandler(this.plot_MinuteAvg_DragDrop);
            this.plot_MinuteAvg.DragEnter += new System.Windows.Forms.DragEventHandler(this.plot_MinuteAvg_DragEnter);

            this.plot_MinuteAvg.LoadingEnd();
            // 
            // plotToolBarStandard2
            // 
            this.plotToolBarStandard2.LoadingBegin();
            resources.ApplyResources(this.plotToolBarStandard2, "plotToolBarStandard2");
            this.plotToolBarStandard2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.plotToolBarButton22,
            this.plotToolBarButton23,
            this.plotToolBarButton24,
            this.plotToolBarButton25,
            this.plotToolBarButton26,
            this.plotToolBarButton27,
            this.plotToolBarButton28,
            this.plotToolBarButton29,
            this.plotToolBarButton30,
            this.plotToolBarButton31,
            this.plotToolBarButton32,
            this.plotToolBarButton33,
            this.plotToolBarButton34,
            this.plotToolBarButton35,
            this.plotToolBarButton36,
            this.plotToolBarButton37,
            this.plotToolBarButton38,
            this.plotToolBarButton39,
            this.plotToolBarButton40,
            this.plotToolBarButton41,
            this.plotToolBarButton42});
            this.plotToolBarStandard2.ImageList = this.imageList2;
            this.plotToolBarStandard2.Name = "plotToolBarStandard2";
            this.plotToolBarStandard2.Plot = this.plot_MinuteAvg;
            this.plotToolBarStandard2.LoadingEnd();
            // 
            // plotToolBarButton22
            // 
            this.plotToolBarButton22.LoadingBegin();
            resources.ApplyResources(this.plotToolBarButton22, "plotToolBarButton22");
            this.plotToolBarButton22.Name = "plotToolBarButton22";
            this.plotToolBarButton22.LoadingEnd();
            // 
            // plotToolBarButton23
            // 
            this.plotToolBarButton23.LoadingBegin();
            this.plotToolBarButton23.Command = Iocomp.Types.PlotToolBarCommandStyle.ZoomPanView;
            resources.ApplyResources(this.plotToolBarButton23, "plotToolBarButton23");
            this.plotToolBarButton23.Name = "plotToolBarButton23";
            this.plotToolBarButton23.LoadingEnd();
            // 
            // plotToolBarButton24
            // 
            this.plotToolBarButton24.LoadingBegin();
            this.plotToolBarButton24.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton24, "plotToolBarButton24");
            this.plotToolBarButton24.Name = "plotToolBarButton24";
            this.plotToolBarButton24.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton24.LoadingEnd();
            // 
            // plotToolBarButton25
            // 
            this.plotToolBarButton25.LoadingBegin();
            this.plotToolBarButton25.Command = Iocomp.Types.PlotToolBarCommandStyle.ZoomInX;
            resources.ApplyResources(this.plotToolBarButton25, "plotToolBarButton25");
            this.plotToolBarButton25.Name = "plotToolBarButton25";
            this.plotToolBarButton25.Pushed = true;
            this.plotToolBarButton25.LoadingEnd();
            // 
            // plotToolBarButton26
            // 
            this.plotToolBarButton26.LoadingBegin();
            this.plotToolBarButton26.Command = Iocomp.Types.PlotToolBarCommandStyle.ZoomOutX;
            resources.ApplyResources(this.plotToolBarButton26, "plotToolBarButton26");
            this.plotToolBarButton26.Name = "plotToolBarButton26";
            this.plotToolBarButton26.LoadingEnd();
            // 
            // plotToolBarButton27
            // 
            this.plotToolBarButton27.LoadingBegin();
            this.plotToolBarButton27.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton27, "plotToolBarButton27");
            this.plotToolBarButton27.Name = "plotToolBarButton27";
            this.plotToolBarButton27.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton27.LoadingEnd();
            // 
            // plotToolBarButton28
            // 
            this.plotToolBarButton28.LoadingBegin();
            this.plotToolBarButton28.Command = Iocomp.Types.PlotToolBarCommandStyle.AutoZoomInX;
            resources.ApplyResources(this.plotToolBarButton28, "plotToolBarButton28");
            this.plotToolBarButton28.Name = "plotToolBarButton28";
            this.plotToolBarButton28.LoadingEnd();
            // 
            // plotToolBarButton29
            // 
            this.plotToolBarButton29.LoadingBegin();
            this.plotToolBarButton29.Command = Iocomp.Types.PlotToolBarCommandStyle.AutoZoomOutX;
            resources.ApplyResources(this.plotToolBarButton29, "plotToolBarButton29");
            this.plotToolBarButton29.Name = "plotToolBarButton29";
            this.plotToolBarButton29.LoadingEnd();
            // 
            // plotToolBarButton30
            // 
            this.plotToolBarButton30.LoadingBegin();
            this.plotToolBarButton30.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton30, "plotToolBarButton30");
            this.plotToolBarButton30.Name = "plotToolBarButton30";
            this.plotToolBarButton30.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton30.LoadingEnd();
            // 
            // plotToolBarButton31
            // 
            this.plotToolBarButton31.LoadingBegin();
            this.plotToolBarButton31.Command = Iocomp.Types.PlotToolBarCommandStyle.ZoomInY;
            resources.ApplyResources(this.plotToolBarButton31, "plotToolBarButton31");
            this.plotToolBarButton31.Name = "plotToolBarButton31";
            this.plotToolBarButton31.Pushed = true;
            this.plotToolBarButton31.LoadingEnd();
            // 
            // plotToolBarButton32
            // 
            this.plotToolBarButton32.LoadingBegin();
            this.plotToolBarButton32.Command = Iocomp.Types.PlotToolBarCommandStyle.AutoZoomInY;
            resources.ApplyResources(this.plotToolBarButton32, "plotToolBarButton32");
            this.plotToolBarButton32.Name = "plotToolBarButton32";
            this.plotToolBarButton32.LoadingEnd();
            // 
            // plotToolBarButton33
            // 
            this.plotToolBarButton33.LoadingBegin();
            this.plotToolBarButton33.Command = Iocomp.Types.PlotToolBarCommandStyle.AutoZoomOutY;
            resources.ApplyResources(this.plotToolBarButton33, "plotToolBarButton33");
            this.plotToolBarButton33.Name = "plotToolBarButton33";
            this.plotToolBarButton33.LoadingEnd();
            // 
            // plotToolBarButton34
            // 
            this.plotToolBarButton34.LoadingBegin();
            this.plotToolBarButton34.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton34, "plotToolBarButton34");
            this.plotToolBarButton34.Name = "plotToolBarButton34";
            this.plotToolBarButton34.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton34.LoadingEnd();
            // 
            // plotToolBarButton35
            // 
            this.plotToolBarButton35.LoadingBegin();
            this.plotToolBarButton35.Command = Iocomp.Types.PlotToolBarCommandStyle.ResetView;
            resources.ApplyResources(this.plotToolBarButton35, "plotToolBarButton35");
            this.plotToolBarButton35.Name = "plotToolBarButton35";
            this.plotToolBarButton35.LoadingEnd();
            // 
            // plotToolBarButton36
            // 
            this.plotToolBarButton36.LoadingBegin();
            this.plotToolBarButton36.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton36, "plotToolBarButton36");
            this.plotToolBarButton36.Name = "plotToolBarButton36";
            this.plotToolBarButton36.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton36.LoadingEnd();
            // 
            // plotToolBarButton37
            // 
            this.plotToolBarButton37.LoadingBegin();
            this.plotToolBarButton37.Command = Iocomp.Types.PlotToolBarCommandStyle.ShowPropertyPages;
            resources.ApplyResources(this.plotToolBarButton37, "plotToolBarButton37");
            this.plotToolBarButton37.Name = "plotToolBarButton37";
            this.plotToolBarButton37.LoadingEnd();
            // 
            // plotToolBarButton38
            // 
            this.plotToolBarButton38.LoadingBegin();
            this.plotToolBarButton38.Command = Iocomp.Types.PlotToolBarCommandStyle.ShowDialogFind;
            resources.ApplyResources(this.plotToolBarButton38, "plotToolBarButton38");
            this.plotToolBarButton38.Name = "plotToolBarButton38";
            this.plotToolBarButton38.LoadingEnd();
            // 
            // plotToolBarButton39
            // 
            this.plotToolBarButton39.LoadingBegin();
            this.plotToolBarButton39.Command = Iocomp.Types.PlotToolBarCommandStyle.Empty;
            resources.ApplyResources(this.plotToolBarButton39, "plotToolBarButton39");
            this.plotToolBarButton39.Name = "plotToolBarButton39";
            this.plotToolBarButton39.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.plotToolBarButton39.LoadingEnd();
            // 
            // plotToolBarButton40
            // 
            this.plotToolBarButton40.LoadingBegin();
            this.plotToolBarButton40.Command = Iocomp.Types.PlotToolBarCommandStyle.CaptureImageFile;
            resources.ApplyResources(this.plotToolBarButton40, "plotToolBarButton40");
            this.plotToolBarButton40.Name = "plotToolBarButton40";
            this.plotToolBarButton40.LoadingEnd();
            // 
            // plotToolBarButton41
            // 
            this.plotToolBarButton41.LoadingBegin();
            this.plotToolBarButton41.Command = Iocomp.Types.PlotToolBarCommandStyle.PrintPage;
            resources.ApplyResources(this.plotToolBarButton41, "plotToolBarButton41");
            this.plotToolBarButton41.Name = "plotToolBarButton41";
            this.plotToolBarButton41.LoadingEnd();
            // 
            // plotToolBarButton42
            // 
            this.plotToolBarButton42.LoadingBegin();
            this.plotToolBarButton42.Command = Iocomp.Types.PlotToolBarCommandStyle.PreviewPage;
            resources.ApplyResources(this.plotToolBarButton42, "plotToolBarButton42");
            this.plotToolBarButton42.Name = "plotToolBarButton42";
            this.plotToolBarButton42.LoadingEnd();
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "");
            this.imageList2.Images.SetKeyName(5, "");
            this.imageList2.Images.SetKeyName(6, "");
            this.imageList2.Images.SetKeyName(7, "");
            this.imageList2.Images.SetKeyName(8, "");
            this.imageList2.Images.SetKeyName(9, "");
            this.imageList2.Images.SetKeyName(10, "");
            this.imageList2.Images.SetKeyName(11, "");
            this.imageList2.Images.SetKeyName(12, "");
            this.imageList2.Images.SetKeyName(13, "");
            // 
            // panelviewData
            // 
            this.panelviewData.BackColor = System.Drawing.Color.White;
            this.panelviewData.Controls.Add(this.dgv_HourAvg);
            resources.ApplyResources(this.panelviewData, "panelviewData");
            this.panelviewData.Name = "panelviewData";
            // 
            // dgv_HourAvg
            // 
            resources.ApplyResources(this.dgv_HourAvg, "dgv_HourAvg");
            this.dgv_HourAvg.MultiSelect = false;
            this.dgv_HourAvg.Name = "dgv_HourAvg";
            this.dgv_HourAvg.ReadOnly = true;
            this.dgv_HourAvg.RowTemplate.Height = 23;
            this.dgv_HourAvg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_HourAvg.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgv_HourAvg_DataBindingComplete);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            this.imageList1.Images.SetKeyName(10, "");
            this.imageList1.Images.SetKeyName(11, "");
            this.imageList1.Images.SetKeyName(12, "");
            this.imageList1.Images.SetKeyName(13, "");
            // 
            // FrmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "FrmMain";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panelViewSet.ResumeLayout(false);
            this.panelViewSet.PerformLayout();
            this.panelSelect.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelviewChart.ResumeLayout(false);
            this.panelviewChart.PerformLayout();
            this.panelviewData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_HourAvg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_LoadMessage;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel label_TimeStart;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
        private System.Windows.Forms.ToolStripStatusLabel label_TimeEnd;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel12;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel6;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel7;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel8;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel13;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem TSMenuIFile;
        private System.Windows.Forms.ToolStripMenuItem TSMenuOutPMT;
        private System.Windows.Forms.ToolStripMenuItem TSMenu_ThrOut;
        private System.Windows.Forms.ToolStripMenuItem TSMenuAbout;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panelViewSet;
        private System.Windows.Forms.RadioButton rdBtn_viewChart;
        private System.Windows.Forms.RadioButton rdBtn_viewData;
        private System.Windows.Forms.Panel panelSelect;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button Btn_ThroAvg;
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.ComboBox comb_Fliter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comb_cycle;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelviewChart;
        private System.Windows.Forms.Label label3;
        private Iocomp.Instrumentation.Plotting.Plot plot_MinuteAvg;
        private Iocomp.Instrumentation.Plotting.PlotToolBarStandard plotToolBarStandard2;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton22;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton23;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton24;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton25;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton26;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton27;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton28;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton29;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton30;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton31;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton32;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton33;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton34;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton35;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton36;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton37;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton38;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton39;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton40;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton41;
        private Iocomp.Classes.PlotToolBarButton plotToolBarButton42;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Panel panelviewData;
        private System.Windows.Forms.DataGridView dgv_HourAvg;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripStatusLabel tsLabelLoadTime;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem TSMenuSet;
        private System.Windows.Forms.ToolStripMenuItem 高级分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel9;
    }
}
