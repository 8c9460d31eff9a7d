// Stand-in for MahApps.Metro's ThemeManager, Accent and AppTheme (the package is not served
// here): a few accents and two themes; ChangeAppStyle puts the chosen brushes into the
// application resources under AccentBrushKey and ThemeBrushKey.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro
{
    public class Accent
    {
        public Accent(string name, Color color)
        {
            Name = name;
            Brush = new SolidColorBrush(color);
            Brush.Freeze();
        }

        public string Name { get; private set; }
        public SolidColorBrush Brush { get; private set; }
    }

    public class AppTheme
    {
        public AppTheme(string name, Color background)
        {
            Name = name;
            Background = new SolidColorBrush(background);
            Background.Freeze();
        }

        public string Name { get; private set; }
        public SolidColorBrush Background { get; private set; }
    }

    public static class ThemeManager
    {
        public const string AccentBrushKey = "AccentColorBrush";
        public const string ThemeBrushKey = "WindowBackgroundBrush";

        private static readonly List<Accent> accents = new List<Accent>
        {
            new Accent("Blue", Color.FromRgb(0x11, 0x9E, 0xDA)),
            new Accent("Green", Color.FromRgb(0x60, 0xA9, 0x17)),
            new Accent("Red", Color.FromRgb(0xE5, 0x14, 0x00)),
            new Accent("Orange", Color.FromRgb(0xFA, 0x68, 0x00)),
            new Accent("Purple", Color.FromRgb(0x6A, 0x00, 0xFF)),
            new Accent("Steel", Color.FromRgb(0x64, 0x76, 0x87)),
        };

        private static readonly List<AppTheme> appThemes = new List<AppTheme>
        {
            new AppTheme("BaseLight", Colors.White),
            new AppTheme("BaseDark", Color.FromRgb(0x25, 0x25, 0x25)),
        };

        public static IEnumerable<Accent> Accents
        {
            get { return accents; }
        }

        /// <summary>
        /// Returns null when no theme has this name.
        /// </summary>
        public static AppTheme GetAppTheme(string appThemeName)
        {
            return appThemes.FirstOrDefault(t => t.Name == appThemeName);
        }

        /// <summary>
        /// A null theme keeps the current theme brush.
        /// </summary>
        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            if (app == null) throw new ArgumentNullException(nameof(app));
            if (newAccent == null) throw new ArgumentNullException(nameof(newAccent));
            app.Resources[AccentBrushKey] = newAccent.Brush;
            if (newTheme != null)
            {
                app.Resources[ThemeBrushKey] = newTheme.Background;
            }
        }
    }
}
