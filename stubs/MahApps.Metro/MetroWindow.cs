// Stand-in for MahApps.Metro (not served by the package source here): only the members that
// METV5's XAML and code use. MetroWindow is a plain WPF Window whose border takes the accent
// brush that ThemeManager.ChangeAppStyle puts into the application resources.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public MetroWindow()
        {
            BorderThickness = new Thickness(1);
            SetResourceReference(BorderBrushProperty, ThemeManager.AccentBrushKey);
        }
    }
}
