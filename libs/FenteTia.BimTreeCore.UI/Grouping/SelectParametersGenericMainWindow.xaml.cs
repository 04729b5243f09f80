/*
 * Dialog window driven by a ViewModelBase in its DataContext, which is told once when the window
 * loads and is asked whether a close may proceed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenteTia.BimTreeCore.UI.Grouping
{
    /// <summary>
    /// Interaction logic for SimpleSelectItemsMainWindow.xaml
    /// </summary>
    public partial class SimpleSelectItemsMainWindow : Window
    {
        public SimpleSelectItemsMainWindow()
        {
            // Called before InitializeComponent so its preparation is done before the XAML content
            // is built.
            Wpf.Preload.Preloader.Load();
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {

            ((Wpf.Extensions.Base.ViewModelBase)DataContext).ViewLoaded();
            // Unsubscribing means ViewLoaded runs at most once for this window.
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object? sender, CancelEventArgs e)
        {
            var viewModel = (Wpf.Extensions.Base.ViewModelBase)DataContext;
            // A false answer cancels the close and leaves the window open.
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }
        public void CloseView(bool dialogResult)
        {
            // WPF allows setting DialogResult only on a window opened with ShowDialog and throws
            // otherwise.
            DialogResult = dialogResult;
            ((Wpf.Extensions.Base.ViewModelBase)DataContext).Close -= CloseView;
            Close();
        }
    }
}
