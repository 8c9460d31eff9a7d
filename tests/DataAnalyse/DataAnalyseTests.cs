using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using MILETEC.MET.DataAnalyse;
using MILETEC.Model;
using MILETEC.TOOL;
using Xunit;
using static MILETEC.Tests.DataAnalyse.AnalyseSite;

namespace MILETEC.Tests.DataAnalyse
{
    // One class, so the tests that share the log folder and DataAnalyse.ini run one at a time.
    public class DataAnalyseTests
    {
        // Job 1: the start timer opens the newest log of the log folder, and finds none where the folder is not made yet.
        [Fact]
        public void StartOpensNewestLog()
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                FrmMain Started()
                {
                    FrmMain started = site.Start(startTimer: true);
                    for (int i = 0; i < 100 && Get<bool>(started, "loadFileFlag"); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    return started;
                }
                string logDir = ToolFunction.GetLogDataFullPath();
                string aside = logDir + "-" + Guid.NewGuid().ToString("N");
                if (Directory.Exists(logDir))
                {
                    Directory.Move(logDir, aside);
                }
                try
                {
                    Assert.Equal("", Get<ToolStripStatusLabel>(Started(), "toolStripStatusLabel9").Text);
                    Assert.Empty(site.Dialogs.Messages);
                }
                finally
                {
                    if (Directory.Exists(aside))
                    {
                        Directory.Move(aside, logDir);
                    }
                }

                string file = site.WriteLog(Steps((0, 30), (50, 30)));
                File.SetLastWriteTime(file, DateTime.Now.AddDays(1));
                FrmMain frm = Started();
                Assert.Equal(file, Get<ToolStripStatusLabel>(frm, "toolStripStatusLabel9").Text);
                Assert.Equal(60, Table(frm).Count);
            }
        }

        // Job 2: File menu open: the table of rows, the chosen curve, the header facts in the status bar.
        [Fact]
        public void OpenLogFillsTableChartAndStatusBar()
        {
            using (AnalyseSite site = new AnalyseSite(chartItems: "Pull"))
            {
                string file = site.WriteLog(Steps((0, 30), (50, 30)));
                FrmMain frm = site.Open(file);
                Assert.Equal(60, Table(frm).Count);
                Assert.Equal(529, Table(frm)[59].Pull);
                Plot plot = Get<Plot>(frm, "plot_MinuteAvg");
                Assert.Equal("拉力", plot.Channels.Trace[0].TitleText);
                Assert.Equal(529, plot.Channels.Trace[0].GetY(59));
                Assert.Contains("无人机动力系统教育测试仪", plot.Labels[0].Text);
                Assert.Equal(file, Get<ToolStripStatusLabel>(frm, "toolStripStatusLabel9").Text);
                Assert.Equal("59", Get<ToolStripStatusLabel>(frm, "label_TimeEnd").Text);
                Assert.Empty(site.Dialogs.Messages);
            }
        }

        // A log that titles voltage "Vol - V" is read, and so is the standard title in the next log.
        [Fact]
        public void VoltageReadUnderEitherTitleInTurn()
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                string standard = site.WriteLog(Steps((50, 30)));
                string other = site.WriteLog(Steps((50, 30)));
                string[] lines = File.ReadAllLines(other);
                lines[12] = lines[12].Replace(ConstValues.volSeriesName, "Vol - V");
                File.WriteAllLines(other, lines);
                Assert.Equal(12, Table(site.Open(other))[0].Vol);
                Assert.Equal(12, Table(site.Open(standard))[0].Vol);
            }
        }

        // Times saved without the hour ("mm:ss.f") count hours from 1 in each file, one more at each wrap of the minutes.
        [Fact]
        public void ShortTimesCountHoursFromOneInEachFile()
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                string file = site.WriteLog(Steps((50, 30)));
                List<string> lines = File.ReadAllLines(file).ToList();
                for (int i = 0; i < 30; i++)
                {
                    string[] cells = lines[13 + i].Split(',');
                    cells[1] = (i / 10 == 1 ? "59" : "00") + ":0" + (i % 10) + ".0";
                    lines[13 + i] = string.Join(",", cells);
                }
                File.WriteAllLines(file, lines);
                FrmMain frm = site.Open(file);
                Assert.Equal(new[] { 1, 1, 2 }, new[] { 0, 10, 20 }.Select(i => Table(frm)[i].AVGTime.Hour));
                site.Dialogs.FileName = file;
                Get<ToolStripMenuItem>(frm, "TSMenuIFile").PerformClick();
                Assert.Equal(1, Table(frm)[0].AVGTime.Hour);
            }
        }

        // Job 3: a checked curve is drawn, saved to the INI and checked again at the next start, no other with it; at 10 the rest are disabled.
        [Fact]
        public void CheckedCurvesAreSavedRestoredAndLimitedToTen()
        {
            using (AnalyseSite site = new AnalyseSite(chartItems: "Pull"))
            {
                string file = site.WriteLog(Steps((0, 30), (50, 30)));
                FrmMain frm = site.Open(file);
                Box(frm, "RSpeed").Checked = true;
                Box(frm, "SysPowerEffect").Checked = true;
                Assert.Equal("Pull,RSpeed,SysPowerEffect", site.Ini("chartItems"));
                Assert.Equal("换相转速", Get<Plot>(frm, "plot_MinuteAvg").Channels.Trace[1].TitleText);

                FrmMain next = site.Open(file);
                List<CheckBox> boxes = Get<FlowLayoutPanel>(next, "flowLayoutPanel1").Controls.OfType<CheckBox>().ToList();
                Assert.Equal(new[] { "Pull", "RSpeed", "SysPowerEffect" }, boxes.Where(b => b.Checked).Select(b => (string)b.Tag));

                foreach (CheckBox box in boxes.Where(b => !b.Checked).Take(7))
                {
                    box.Checked = true;
                }
                Assert.Equal(10, boxes.Count(b => b.Checked));
                Assert.All(boxes.Where(b => !b.Checked), b => Assert.False(b.Enabled));
            }
        }

        // Job 4: the view buttons switch between the table and the chart.
        [Fact]
        public void ViewButtonsSwitchTableAndChart()
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((0, 30))));
                Get<RadioButton>(frm, "rdBtn_viewData").PerformClick();
                Assert.True(Get<Panel>(frm, "panelviewData").Visible);
                Assert.False(Get<Panel>(frm, "panelviewChart").Visible);
                Get<RadioButton>(frm, "rdBtn_viewChart").PerformClick();
                Assert.True(Get<Panel>(frm, "panelviewChart").Visible);
                Assert.False(Get<Panel>(frm, "panelviewData").Visible);
            }
        }

        // Job 5: a 1 s period (10 samples) gives one row per period: the average, maximum or minimum of its pulls 500..509;
        // after a gap in the samples the next period starts where they resume.
        [Theory]
        [InlineData(0, 504.5)]
        [InlineData(1, 509)]
        [InlineData(2, 500)]
        public void PeriodFilterTakesAverageMaximumOrMinimum(int filter, double pull)
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                string file = site.WriteLog(Steps((50, 10), (50, 10), (50, 10)));
                List<string> lines = File.ReadAllLines(file).ToList();
                for (int i = 33; i < 43; i++)
                {
                    lines[i] = (i + 83) + lines[i].Substring(lines[i].IndexOf(','));
                }
                File.WriteAllLines(file, lines);
                FrmMain frm = site.Open(file);
                Get<ComboBox>(frm, "comb_cycle").SelectedItem = "1";
                Get<ComboBox>(frm, "comb_Fliter").SelectedIndex = filter;
                Get<Button>(frm, "btn_Apply").PerformClick();
                Assert.Equal(3, Table(frm).Count);
                Assert.All(Table(frm), row => Assert.Equal(pull, row.Pull));
            }
        }

        // Job 6: the step button averages each throttle step after its first numOfValid rows and lists the steps too short to average.
        [Fact]
        public void StepAveragesShownWithShortStepsListed()
        {
            using (AnalyseSite site = new AnalyseSite(numOfValid: 2))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((0, 5), (50, 6), (100, 2))));
                Get<Button>(frm, "Btn_ThroAvg").PerformClick();
                List<ProctrolData20> rows = Table(frm);
                Assert.Equal(new double[] { 0, 50 }, rows.Select(r => r.PwmOut));
                // the 50 % step's six rows have pulls 500..505; its first two are dropped
                Assert.Equal(503.5, rows[1].Pull);
                string message = Assert.Single(site.Dialogs.Messages);
                Assert.Contains("：,100", message);
                Assert.Contains("100% ：2", message);
            }
        }

        // Job 7: the report menu writes an .xlsx from the template, one row of averages per step under the titles in row 8;
        // a file rejected after the log leaves the report on the log that is shown.
        [Fact]
        public void StepReportWritesWorkbookFromTemplate()
        {
            using (AnalyseSite site = new AnalyseSite(numOfValid: 2))
            {
                string cwd = Environment.CurrentDirectory;
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                try
                {
                    string file = site.WriteLog(Steps((0, 5), (50, 6), (100, 5)));
                    FrmMain frm = site.Open(file);
                    site.Dialogs.FileName = site.TempFile(".csv");
                    File.WriteAllLines(site.Dialogs.FileName, new[] { "a", "b", "c" });
                    Get<ToolStripMenuItem>(frm, "TSMenuIFile").PerformClick();
                    Assert.Single(site.Dialogs.Messages);
                    Assert.Equal(file, Get<ToolStripStatusLabel>(frm, "toolStripStatusLabel9").Text);
                    // so is a log cut off inside a character, which cannot be read
                    site.Dialogs.FileName = site.TempFile(".csv");
                    File.WriteAllBytes(site.Dialogs.FileName, File.ReadAllBytes(file).Concat(new byte[] { 0xE6 }).ToArray());
                    Get<ToolStripMenuItem>(frm, "TSMenuIFile").PerformClick();
                    Assert.Equal(2, site.Dialogs.Messages.Count);
                    Assert.Equal(file, Get<ToolStripStatusLabel>(frm, "toolStripStatusLabel9").Text);
                    string report = site.TempFile(".xlsx");
                    site.Dialogs.FileName = report;
                    Get<ToolStripMenuItem>(frm, "TSMenu_ThrOut").PerformClick();
                    using (XLWorkbook book = new XLWorkbook(report))
                    {
                        IXLWorksheet sheet = book.Worksheet("Sheet1");
                        Assert.Contains("无人机动力系统教育测试仪", sheet.Cell(1, 1).GetString());
                        Assert.Equal("油门(%)", sheet.Cell(8, 1).GetString());
                        Assert.Equal(new[] { "0", "50", "100" }, Enumerable.Range(9, 3).Select(r => sheet.Cell(r, 1).GetString()));
                        Assert.Equal("503.5", sheet.Cell(10, 6).GetString());
                        Assert.True(sheet.Cell(11, 13).Style.Border.BottomBorder != XLBorderStyleValues.None);
                        Assert.True(sheet.Cell(12, 1).IsEmpty());
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                }
            }
        }

        // Job 8: advanced analysis writes the rows near each target speed, trimmed of extreme pulls, then one average per target.
        [Fact]
        public void AdvancedAnalysisWritesRowsNearTargetsAndTheirAverages()
        {
            using (AnalyseSite site = new AnalyseSite(speedVStr: "1000,2000"))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((20, 200), (40, 200))));
                string csv = site.TempFile(".csv");
                site.Dialogs.FileName = csv;
                Get<ToolStripMenuItem>(frm, "高级分析ToolStripMenuItem").PerformClick();
                string[] lines = File.ReadAllLines(csv);
                int dash = Array.FindIndex(lines, l => l.StartsWith("-----") && !l.Contains("测试仪") && !l.Contains("www"));
                string[] kept = lines.Skip(13).Take(dash - 14).ToArray();
                string[] averages = lines.Skip(dash + 2).ToArray();
                Assert.Equal(2, averages.Length);
                Assert.Equal(new[] { "1000", "2000" }, averages.Select(l => l.Split(',')[8]));
                // each target's 200 rows lose 5 at the low and 4 at the high end of the pull
                Assert.Equal(382, kept.Length);
                Assert.Equal("300", averages[0].Split(',')[6]);
            }
        }

        // Job 9: a numOfValid changed in the settings dialog is used by the next step analysis; the about dialog opens from its menu.
        [Fact]
        public void SettingChangedInDialogIsUsedByNextAnalysis()
        {
            using (AnalyseSite site = new AnalyseSite(numOfValid: 20))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((0, 30), (50, 10), (100, 30))));
                site.Dialogs.OnForm = f =>
                {
                    Dialogs.All(f).OfType<NumericUpDown>().Single().Value = 5;
                    Dialogs.All(f).OfType<Button>().Single(b => b.Name == "btn_OK").PerformClick();
                };
                Get<ToolStripMenuItem>(frm, "TSMenuSet").PerformClick();
                Assert.Equal("5", site.Ini("numOfValid"));
                Get<Button>(frm, "Btn_ThroAvg").PerformClick();
                Assert.Equal(new double[] { 0, 50, 100 }, Table(frm).Select(r => r.PwmOut));

                site.Dialogs.OnForm = null;
                Get<ToolStripMenuItem>(frm, "TSMenuAbout").PerformClick();
                Assert.Equal(new[] { "设置", "关于" }, site.Dialogs.Messages);
            }
        }

        // Job 10: a click on a point of a curve shows that curve's title and the point's value.
        [Fact]
        public void PointClickShowsReadout()
        {
            using (AnalyseSite site = new AnalyseSite(chartItems: "Pull"))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((50, 30))));
                PlotChannelTrace trace = Get<Plot>(frm, "plot_MinuteAvg").Channels.Trace[0];
                Call(trace, "OnDataPointClick", 7);
                Call(trace, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, 200, 100, 0));
                Label readout = Get<Label>(frm, "label3");
                Assert.True(readout.Visible);
                Assert.Equal("拉力:507", readout.Text);
            }
        }

        // Step rules: runs of equal throttle in file order (a level met again is a new step), and the
        // mAh total taken per step as the rise since the last averaged step.
        [Fact]
        public void StepsFollowFileOrderAndTakeConsumptionPerStep()
        {
            using (AnalyseSite site = new AnalyseSite(numOfValid: 1))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((0, 4), (50, 4), (0, 4))));
                Get<Button>(frm, "Btn_ThroAvg").PerformClick();
                List<ProctrolData20> rows = Table(frm);
                Assert.Equal(new double[] { 0, 50, 0 }, rows.Select(r => r.PwmOut));
                // running mAh: 0 for step one, then 5 per row: 5..20 over the 50 % step
                Assert.Equal(new double[] { 0, 20, 0 }, rows.Select(r => r.PowerLossMaH));
                Assert.Empty(site.Dialogs.Messages);
            }
        }

        // A step needs more rows than numOfValid: with exactly that many it is dropped and listed.
        [Theory]
        [InlineData(5, 2)]
        [InlineData(4, 3)]
        public void StepWithNoMoreRowsThanNumOfValidIsDropped(int numOfValid, int steps)
        {
            using (AnalyseSite site = new AnalyseSite(numOfValid: numOfValid))
            {
                FrmMain frm = site.Open(site.WriteLog(Steps((0, 10), (50, 5), (100, 10))));
                Get<Button>(frm, "Btn_ThroAvg").PerformClick();
                Assert.Equal(steps, Table(frm).Count);
                Assert.Equal(steps == 2 ? 1 : 0, site.Dialogs.Messages.Count);
            }
        }

        // A row whose required field does not parse is left out; a "-" temperature reads as 0.
        [Fact]
        public void BadRowIsSkippedAndDashTemperatureReadsZero()
        {
            using (AnalyseSite site = new AnalyseSite())
            {
                string file = site.WriteLog(Steps((50, 20)));
                List<string> lines = File.ReadAllLines(file).ToList();
                string[] cells = lines[14].Split(',');
                cells[6] = "x";
                lines[14] = string.Join(",", cells);
                cells = lines[15].Split(',');
                cells[9] = "-";
                lines[15] = string.Join(",", cells);
                File.WriteAllLines(file, lines);
                FrmMain frm = site.Open(file);
                Assert.Equal(19, Table(frm).Count);
                Assert.Equal(0, Table(frm)[1].Temp);
                Assert.Equal(30, Table(frm)[2].Temp);
            }
        }
    }
}
