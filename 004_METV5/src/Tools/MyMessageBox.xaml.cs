/*
 * A topmost dialog showing one message and an OK button that closes it; the one-argument form
 * takes its title from the localized resource table, the two-argument form from the caller.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using MahApps.Metro.Controls;

namespace METV5.Tools
{
    /// <summary>
    /// MyMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class MyMessageBox : MetroWindow
    {
        public MyMessageBox(string message)
        {
            InitializeComponent();
            text.Text = message;
            this.Title = "提示";
            // The resource title replaces the literal set just above.
            this.Title = Lang.StringResource.messageTitle;
            this.Topmost = true;
        }

        public MyMessageBox(string title,string message)
        {
            InitializeComponent();
            text.Text = message;
            this.Title = title;
            this.Topmost = true;
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
           
            this.Close();
        }
    
    }
}
