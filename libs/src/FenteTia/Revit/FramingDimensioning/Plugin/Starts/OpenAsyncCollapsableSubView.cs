using System.Windows;
using Autodesk.Revit.UI;
using FenteTia.Revit.FramingDimensioning.Plugin.Providers;
using FenteTia.Revit.FramingDimensioning.UI.Views;

namespace FenteTia.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>Opens the Smart Dimensions window over a view model, modal or modeless.</summary>
    public class OpenAsyncCollapsableSubView
    {
        private readonly Window _owner;

        /// <summary>The window is owned by <paramref name="owner"/>, when given.</summary>
        public OpenAsyncCollapsableSubView(UIApplication uiApp, Window owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Shows the window for <paramref name="vm"/>: modal, Succeeded when the user accepts it (Cancelled otherwise);
        /// modeless, Succeeded once shown.
        /// </summary>
        public Result Start(UIApplication uiApp, SmartDimensionsAsyncMainViewVM vm, bool modal)
        {
            var window = new SmartDimensionsWindow { DataContext = vm, Owner = _owner };
            if (modal)
            {
                return window.ShowDialog() == true ? Result.Succeeded : Result.Cancelled;
            }

            window.Show();
            return Result.Succeeded;
        }
    }
}
