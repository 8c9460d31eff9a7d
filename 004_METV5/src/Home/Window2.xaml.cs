/*
 * WPF window code-behind whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace METV5.Home
{
    /// <summary>
    /// Window2.xaml 的交互逻辑
    /// </summary>
    public partial class Window2 : Window
    {
        public Window2()
        {
            // Without this call, the XAML-declared controls are never created.
            InitializeComponent();
        }
    }
}
