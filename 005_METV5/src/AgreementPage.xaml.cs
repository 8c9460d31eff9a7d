/*
 * Setting DialogResult in either handler closes the window at once and becomes the value
 * ShowDialog returns: true for Accept, false for Decline.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace METV5
{
    /// <summary>
    /// 安全协议：接受时 DialogResult 为 true，拒绝或直接关闭为 false（主窗口随之关闭）
    /// </summary>
    public partial class AgreementPage : MetroWindow
    {
        public AgreementPage()
        {
            InitializeComponent();
        }

        private void btn_Accept_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btn_Decline_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
