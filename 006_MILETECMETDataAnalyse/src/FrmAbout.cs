/*
 * Shows an About dialog whose label reads METDataQuery followed by the executing assembly's
 * version, e.g. METDataQuery 1.0.0.0.
 */
using System.Reflection;
using System.Windows.Forms;

namespace MILETEC.MET.DataAnalyse
{
    /// <summary>
    /// 关于：程序名称与版本
    /// </summary>
    public partial class FrmAbout : Form
    {
        public FrmAbout()
        {
            InitializeComponent();
            label_Version.Text = "METDataQuery " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
