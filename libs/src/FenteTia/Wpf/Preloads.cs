using System.Windows;

namespace FenteTia.Wpf.Styles
{
    public enum ThemeType
    {
        Light,
        Dark
    }

    /// <summary>The resources of a theme, merged into a window's resources.</summary>
    public interface IThemeResources
    {
    }

    /// <summary>The resources every theme shares.</summary>
    public class CommonTheme : ResourceDictionary, IThemeResources
    {
    }

    public class LightTheme : ResourceDictionary, IThemeResources
    {
    }

    public class DarkTheme : ResourceDictionary, IThemeResources
    {
    }

    /// <summary>Made once before markup that uses this library's styles, so that the library is loaded.</summary>
    public class WpfStylesPreload
    {
    }
}

namespace FenteTia.Wpf.Extensions
{
    /// <summary>Made once before markup that uses this library, so that it is loaded.</summary>
    public class WpfStylesPreload
    {
    }
}

namespace FenteTia.Wpf.Controls
{
    /// <summary>Made once before markup that uses this library, so that it is loaded.</summary>
    public class Preload
    {
    }
}

namespace FenteTia.Wpf.Common
{
    /// <summary>Made once before markup that uses this library, so that it is loaded.</summary>
    public class Preload
    {
    }
}
