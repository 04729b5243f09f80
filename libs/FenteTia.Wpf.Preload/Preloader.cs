using FenteTia.HelpWindow;
using FenteTia.TreeListViewControl;
using FenteTia.Wpf.Common;
using FenteTia.Wpf.Controls;

namespace FenteTia.Wpf.Preload;
/// <summary>
/// Classes replacing markup of ResourceDictionary, which are used implicitly, without naming them via markup.
/// These classes are instantiated in the program that calls markup, by a single call to them.
/// </summary>
public static class Preloader
{
    /// <summary>
    /// Markup only names these libraries' types and resources implicitly, so nothing would load
    /// them on its own. Each library is forced to load by constructing one object from it, and this
    /// must run before any markup that relies on them.
    /// </summary>
    public static void Load()
    {
        // ===============from the project "FenteTia.Wpf.Extensions". Markup but nested classes.
        new FenteTia.Wpf.Extensions.WpfStylesPreload();
        
        // ============from the project "FenteTia.Wpf.Styles". Markup but nested classes.
        new FenteTia.Wpf.Styles.WpfStylesPreload();

        // =======from the project "FenteTia.Wpf.Controls"
        new FenteTia.Wpf.Controls.Preload();
        
        // =======from the project "FenteTia.Wpf.Common"
        new FenteTia.Wpf.Common.Preload();
        
        // Any type from the library will do here. Only the loading matters, and the new instance
        // is discarded.
        new Ac.WpfControls.IntegerUpDown();

        new TreeListViewCustom.TextChangedBehavior();
        new HelpWindow.ToolTipModlessWindow.HelpItem();

        // Loads the behaviors library for markup that uses its actions or triggers.
        new Microsoft.Xaml.Behaviors.Media.PlaySoundAction();
    }
}
