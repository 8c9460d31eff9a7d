/*
 * WPF window code-behind whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace METV5.Home
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            // Without this call, the XAML-declared controls are never created.
            InitializeComponent();
        }
    }
}
