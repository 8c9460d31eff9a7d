using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MILETEC.MET.DataAnalyse;
using MILETEC.Model;
using MILETEC.TOOL;

namespace MILETEC.Tests.DataAnalyse
{
    /// <summary>
    /// Logs written by 002's LogOperate into the log folder, the DataAnalyse settings set for a test and
    /// put back after it, and a FrmMain driven through its own controls and handlers.
    /// </summary>
    sealed class AnalyseSite : IDisposable
    {
        private readonly string iniPath = Path.Combine(ToolFunction.GetUserDataDirectory(), "DataAnalyse.ini");
        private readonly string iniBefore;
        private readonly List<string> files = new List<string>();
        private readonly List<Form> forms = new List<Form>();
        public readonly Dialogs Dialogs = new Dialogs();

        public AnalyseSite(int numOfValid = 20, string chartItems = "Pull", string speedVStr = "1000,2000,3000")
        {
            iniBefore = File.Exists(iniPath) ? File.ReadAllText(iniPath) : null;
            INIHelper ini = new INIHelper("DataAnalyse");
            ini.WriteValue("system", "numOfValid", numOfValid.ToString());
            ini.WriteValue("system", "chartItems", chartItems);
            ini.WriteValue("system", "speedVStr", speedVStr);
        }

        public string Ini(string key) => new INIHelper("DataAnalyse").ReadValue("system", key, "");

        /// <summary>A log of one row per sample; Time1 counts tenths of a second from 0.</summary>
        public string WriteLog(IEnumerable<ProctrolData20> rows)
        {
            LogOperate log = new LogOperate();
            log.CreateFileNew();
            uint time = 0;
            foreach (ProctrolData20 row in rows)
            {
                row.Time1 = time++;
                log.WriteLogNew(row, 1000, 2000);
            }
            files.Add(log.FilePath);
            return log.FilePath;
        }

        /// <summary>Rows at each throttle step: pull is pwm * 10 plus the row's place in its step, speed pwm * 50, mAh a running total.</summary>
        public static IEnumerable<ProctrolData20> Steps(params (double pwm, int count)[] steps)
        {
            double mah = 0;
            foreach (var (pwm, count) in steps)
            {
                for (int i = 0; i < count; i++)
                {
                    mah += pwm / 10;
                    yield return new ProctrolData20 { PwmOut = pwm, Pull = pwm * 10 + i, RSpeed = pwm * 50, Vol = 12, Current = pwm / 5, Temp = 30, PowerLossMaH = mah };
                }
            }
        }

        /// <summary>A main form shown as at the start, with its start timer stopped when a file is opened by hand.</summary>
        public FrmMain Start(bool startTimer = false)
        {
            FrmMain frm = new FrmMain();
            forms.Add(frm);
            if (!startTimer)
            {
                Get<Timer>(frm, "timer1").Enabled = false;
            }
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        /// <summary>Opens the file through the File menu's dialog.</summary>
        public FrmMain Open(string file)
        {
            FrmMain frm = Start();
            Dialogs.FileName = file;
            Get<ToolStripMenuItem>(frm, "TSMenuIFile").PerformClick();
            return frm;
        }

        public string TempFile(string ext)
        {
            string path = Path.Combine(Path.GetTempPath(), "met006-" + Guid.NewGuid().ToString("N") + ext);
            files.Add(path);
            return path;
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>The rows the table shows.</summary>
        public static List<ProctrolData20> Table(FrmMain frm)
        {
            return (List<ProctrolData20>)Get<DataGridView>(frm, "dgv_HourAvg").DataSource;
        }

        public static CheckBox Box(FrmMain frm, string code)
        {
            return Get<FlowLayoutPanel>(frm, "flowLayoutPanel1").Controls.OfType<CheckBox>().First(c => (string)c.Tag == code);
        }

        public void Dispose()
        {
            foreach (Form f in forms)
            {
                f.Dispose();
            }
            Dialogs.Dispose();
            foreach (string f in files)
            {
                File.Delete(f);
            }
            if (iniBefore != null)
            {
                File.WriteAllText(iniPath, iniBefore);
            }
            else
            {
                File.Delete(iniPath);
            }
        }
    }

    /// <summary>
    /// Answers the modal windows the code opens, from a timer that ticks inside their message loop: a
    /// message box's text is kept and the box closed; a file dialog gets FileName and its Open/Save
    /// button pressed; any other dialog goes to OnForm (or is cancelled).
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly HashSet<Form> done = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();
        public string FileName;
        public Action<Form> OnForm;

        public Dialogs()
        {
            timer.Tick += Answer;
            timer.Start();
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (!f.Visible || !f.Modal || done.Contains(f))
                {
                    continue;
                }
                done.Add(f);
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                ComboBox name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(f));
                    f.DialogResult = DialogResult.OK;
                }
                else if (name != null)
                {
                    name.Text = FileName;
                    All(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                }
                else if (OnForm != null)
                {
                    Messages.Add(f.Text);
                    OnForm(f);
                }
                else
                {
                    Messages.Add(f.Text);
                    f.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in All(child))
                {
                    yield return grand;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
