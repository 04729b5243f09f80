using FenteTia.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;
using FenteTia.HelpWindow.ToolTipModlessWindow;
using Prism.Mvvm;
using System.Xaml;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CommonControls.LoadFamilies
{
    /// <summary>
    /// Логика взаимодействия для LoadFamiliesWindow.xaml
    /// </summary>
    public partial class LoadFamiliesWindow : HelpWindowBase
    {
        /// <summary>
        /// Preloader.Load runs before InitializeComponent, so whatever it loads is in place before
        /// this window's XAML is parsed.
        /// </summary>
        public LoadFamiliesWindow()
        {
            Preloader.Load();
            InitializeComponent();
        }
    }
}
