/*
 * Main selection window whose DataContext must be a ViewModelBase; the view model gets one
 * ViewLoaded call after loading and can veto closing through CanClose.
 */
using System.ComponentModel;
using System.Windows;

namespace FenteTia.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Interaction logic for SelectParametersMainView.xaml
    /// </summary>
    public partial class SelectParametersMainView : Window
    {
        public SelectParametersMainView()
        {
            // Runs before InitializeComponent so it is done before the XAML content is built.
            Wpf.Preload.Preloader.Load();
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((Wpf.Extensions.Base.ViewModelBase)DataContext).ViewLoaded();
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object? sender, CancelEventArgs e)
        {
            var viewModel = (Wpf.Extensions.Base.ViewModelBase)DataContext;
            // When CanClose returns false, Cancel stops the close and the method returns before
            // touching the view model further.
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
            DialogResult = dialogResult;
            ((Wpf.Extensions.Base.ViewModelBase)DataContext).Close -= CloseView;
            Close();
        }
    }
}
