/*
 * Holds a shared common resource set plus light and dark themes keyed by ThemeType, all filled in
 * by the constructor.
 */
using System.Collections.Generic;

namespace FenteTia.Wpf.Styles
{
    internal class AvailableThemeResources
    {
        public IThemeResources? CommonResources { get; set; }

        public Dictionary<ThemeType, IThemeResources> ThemesResources { get; set; } = new();

        public AvailableThemeResources()
        {
          
            //需要排在字典所有资源之前，确保字典内的资源可以覆盖CommonResources.xaml内的通用资源
            CommonResources = new CommonTheme();
            // Add throws on a repeated key, so each ThemeType maps to exactly one theme.
            ThemesResources.Add(ThemeType.Light, new LightTheme());
            ThemesResources.Add(ThemeType.Dark, new DarkTheme());

        }
    }
}
