/*
 * A license window that shows this machine's code and reports the license status. The user can
 * copy the code or import a key file. An imported file is copied to the location that
 * LYFHUKey.GetKeyFilename gives, then checked again with VerifiKey. If the check passes, the
 * window closes with a true dialog result. If it fails, the window stays open and shows the new
 * status. The machineCode field is set once in the constructor and is the value the copy button
 * places on the clipboard.
 */
using MILETEC.TOOL;
using METV5.Lang;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Forms;

namespace METV5
{
    /// <summary>
    /// LicensePage.xaml 的交互逻辑
    /// </summary>
    public partial class LicensePage : MetroWindow
    {
        private string machineCode = "";

        /// <summary>
        /// An empty error code, the default, makes the constructor run VerifiKey to get a fresh
        /// status code. A non-empty code from the caller is shown as given.
        /// </summary>
        public LicensePage(string ukeyErro="")
        {
            this.InitializeComponent();
            machineCode = LYFHUKey.GenerateMachCode();
            labCID.Content = machineCode;
            if (ukeyErro == "")
                LYFHUKey.VerifiKey(ref ukeyErro);
            ShowRegStatus(ukeyErro);
        }
        /// <summary>
        /// Codes "0" to "6" each map to their own localized message. Any other code, empty
        /// included, falls to the default. For example, "9" shows Lic_Status8 followed by "9".
        /// </summary>
        private void ShowRegStatus(string uCode)
        {
            string showInfo = "";
            switch (uCode)
            {
                case "0":
                    showInfo = StringResource.Lic_Status1;
                    break;
                case "1":
                    showInfo = StringResource.Lic_Status2;
                    break;
                case "2":
                    showInfo = StringResource.Lic_Status3;
                    break;
                case "3":
                    showInfo = StringResource.Lic_Status4;
                    break;
                case "4":
                    showInfo = StringResource.Lic_Status5;
                    break;
                case "5":
                    showInfo = StringResource.Lic_Status6;
                    break;
                case "6":
                    showInfo = StringResource.Lic_Status7;
                    break;
                default:
                    showInfo = StringResource.Lic_Status8 + uCode;
                    break;
            }
            softRegInfo.Text = showInfo;
        }

        private void btn_CopyCID_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetDataObject(machineCode);
        }

        private void btn_AddLis_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "key file (*.dat)|*.dat;";
            fd.DefaultExt = "*.dat";
            DialogResult result = fd.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string filename = fd.FileName;
                string SaveFilename = LYFHUKey.GetKeyFilename();
                // The copy overwrites any existing key file, and any copy error is ignored. The
                // check below then reads whatever key file is at SaveFilename.
                try
                {
                    System.IO.File.Copy(filename, SaveFilename, true);
                }
                catch (Exception )
                {
                }
                string UkeyStatus = "";
                if (LYFHUKey.VerifiKey(ref UkeyStatus))
                {
                    ShowRegStatus(UkeyStatus);
                    // Setting DialogResult to true tells the caller that opened this window as a
                    // dialog that licensing succeeded.
                    this.DialogResult = true;
                    this.Close();
                }
                else
                {
                    ShowRegStatus(UkeyStatus);
                }
            }
        }

        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false to the caller.
            this.Close();
        }
    }
}
