/*
 * Shows an About dialog with the release version and date taken from AppVersion, closes it on OK,
 * and when the label is clicked opens the version.info file from the application's startup folder
 * in Notepad.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace METV5
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : MahApps.Metro.Controls.MetroWindow
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The version label gets a "V" prefix, so a release version of 5.1 is shown as "V5.1".
            this.verlabel.Content = "V" + MILETEC.TOOL.AppVersion.ReleaseVersion;
            this.ReleaseDatelabel.Content = MILETEC.TOOL.AppVersion.ReleaseDate;
        }

        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RunExeFile( string AsExeFile, string AsArgs = "")
        {
            // If the file is missing, nothing happens and no process is started.
            if (File.Exists(AsExeFile))
            {
                System.Diagnostics.Process.Start(AsExeFile, AsArgs);
            }
        }

        private void Label_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string NotePad = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "system32", "notepad.exe");

            string FileName = System.Windows.Forms.Application.StartupPath;
            // StartupPath has no trailing separator, so one is added before the file name.
            FileName = FileName + "\\" + "version.info";
            RunExeFile(NotePad, FileName);
        }
    }
}
