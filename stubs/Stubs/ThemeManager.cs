// Stand-in for ControlzEx's ThemeManager (not served by any registry here). MahApps' theme
// rendering is not rebuilt: this only keeps the name of the theme it was last asked for.
using System.Windows;

namespace ControlzEx.Theming
{
    public class ThemeManager
    {
        public static ThemeManager Current { get; } = new ThemeManager();

        public string ThemeName { get; private set; }

        public void ChangeTheme(Application app, string themeName)
        {
            ThemeName = themeName;
        }
    }
}
