/*
 * Shows a help window whose heading and text are chosen by the topic string; the two known topics
 * get fixed Chinese text, and any other topic simply becomes the heading.
 */
using System.Windows;

namespace METV5.Windows
{
    /// <summary>
    /// 参数帮助页：topic 为设置窗口中帮助图标的 Uid（"PolesNum"、"BladeNum"）
    /// </summary>
    public partial class HelpPage : Window
    {
        public HelpPage(string topic)
        {
            InitializeComponent();
            Title = "帮助";
            switch (topic)
            {
                case "PolesNum":
                    text_Topic.Text = "电机极对数";
                    text_Help.Text = "电机极对数 = 电机磁极数 / 2，例如 14 极电机填 7。转速由电调电频率除以极对数得出，填错会使转速显示成倍偏差。";
                    break;
                case "BladeNum":
                    text_Topic.Text = "桨叶数";
                    text_Help.Text = "螺旋桨的叶片数，例如两叶桨填 2。光电转速按每转经过的桨叶数换算，填错会使转速显示成倍偏差。";
                    break;
                // An unknown topic sets only the heading and leaves text_Help unchanged.
                default:
                    text_Topic.Text = topic;
                    break;
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
