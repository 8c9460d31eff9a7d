/*
 * Edits two analysis settings in the system section of the DataAnalyse INI file: how many records
 * are dropped after a throttle change, and the comma-separated target speeds. OK writes both
 * settings and closes with DialogResult.OK, while Cancel writes nothing.
 */
using System;
using System.Windows.Forms;
using MILETEC.TOOL;

namespace MILETEC.MET.DataAnalyse
{
    /// <summary>
    /// 分析参数设置：写入 DataAnalyse 配置，FrmMain 在下一次分析时读取
    /// </summary>
    public partial class FrmSystemSet : Form
    {
        private FrmMain frmMain;
        private INIHelper iniConfig = new INIHelper("DataAnalyse");

        public FrmSystemSet(FrmMain frmMain)
        {
            InitializeComponent();
            this.frmMain = frmMain;
            // 默认值与 FrmMain 读取时的默认值相同
            num_Valid.Value = iniConfig.ReadValue("system", "numOfValid", 20);
            txt_SpeedV.Text = iniConfig.ReadValue("system", "speedVStr", "1000,2000,3000");
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // The f0 format stores a whole number, e.g. 20 rather than 20.0; the speed text is
            // stored trimmed, as typed.
            iniConfig.WriteValue("system", "numOfValid", num_Valid.Value.ToString("f0"));
            iniConfig.WriteValue("system", "speedVStr", txt_SpeedV.Text.Trim());
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
