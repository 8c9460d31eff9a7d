/*
 * Shows this machine's code and the software's license state, and lets the user copy the code or
 * install a key file. The constructor takes a status code from the caller or, when none is given,
 * gets one from LYFHUKey.VerifiKey. ShowRegStatus turns that code into a localized message.
 * Installing copies the chosen .dat file to the path from LYFHUKey.GetKeyFilename and verifies
 * again. When verification succeeds, the window closes with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using MILETEC.TOOL;
namespace METV5
{
    /// <summary>
    /// LicensePage.xaml 的交互逻辑
    /// </summary>
    public partial class LicensePage : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Kept so the copy button puts on the clipboard the same code the label shows.
        /// </summary>
        private string machineCode = "";
        public LicensePage(string ukeyErro = "")
        {
            InitializeComponent();
            machineCode = LYFHUKey.GenerateMachCode();
            labCID.Content = machineCode;
            // An empty string means no status was passed in. A caller that already has a code is
            // shown that code without a second verification.
            if (ukeyErro == "")
            {
               // 用户打开许可文件管理界面
               LYFHUKey.VerifiKey(ref ukeyErro);
            }
            ShowRegStatus(ukeyErro);
        }
        /// <summary>
        /// 显示设备注册状态
        /// </summary>
        /// <param name="uCode"></param>
        private void ShowRegStatus(string uCode)
        {
            string text = "";
            // Codes "0" to "6" are fixed states. Any other string is taken as the expiry text and
            // appended to Lic_Status8.
            switch (uCode)
            {
                case "0":
                    text = "软件未注册许可！";
                    // The second assignment in each case decides what is shown, so the text comes
                    // from Lang.StringResource. The Chinese literal just before it gives the
                    // meaning of that code.
                    text = Lang.StringResource.Lic_Status1;
                    break;
                case "1":
                    text = "软件已注册，永久授权。";
                    text = Lang.StringResource.Lic_Status2;
                    break;
                case "2":
                    text = "异常的授权文件";
                    text = Lang.StringResource.Lic_Status3;
                    break;
                case "3":
                    text = "异常的授权文件，无授权时间";
                    text = Lang.StringResource.Lic_Status4;
                    break;
                case "4":
                    text = "异常的授权文件，授权时间无效";
                    text = Lang.StringResource.Lic_Status5;
                    break;
                case "5":
                    text = "软件未授权：产品授权已过期！";
                    text = Lang.StringResource.Lic_Status6;
                    break;
                case "6":
                    text = "软件未授权：非本机授权文件";
                    text = Lang.StringResource.Lic_Status7;
                    break;
                default:
                    text = "软件已授权，到期时间：" + uCode;
                    text = Lang.StringResource.Lic_Status8 + uCode;
                    break;
            }
            softRegInfo.Text = text;
        }
        /// <summary>
        /// 复制软件CID到剪切板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_CopyCID_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject(machineCode);
        }

        private void btn_AddLis_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "key file (*.dat)|*.dat;";
            openFileDialog.DefaultExt = "*.dat";
            System.Windows.Forms.DialogResult result;
            // This is the Windows Forms dialog, so its result is compared with
            // System.Windows.Forms.DialogResult rather than a bool?.
            result = openFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string filep = openFileDialog.FileName;
                string cp = LYFHUKey.GetKeyFilename();
                try
                {
                    // Overwrites any installed key file. If the copy throws, the verification
                    // below still runs against whatever file is at that path.
                    System.IO.File.Copy(filep, cp, true);
                }
                catch
                {
                   
                      
                }
               string cc = "";
                // VerifiKey fills cc with a status code either way. On success the status is shown
                // and the window closes with DialogResult true, which WPF only allows when the
                // window was opened with ShowDialog. On failure the window stays open and shows
                // the reason.
                if (LYFHUKey.VerifiKey(ref cc))
                {
                    ShowRegStatus(cc);
                    this.DialogResult = true;
                    this.Close();
                }
                else
                    ShowRegStatus(cc);
                 


            }
        

        }

        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a ShowDialog caller gets false.
            this.Close();
        }
    }
}
