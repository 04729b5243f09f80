/*
 * Dialog code-behind that hands closing decisions to a ViewModelBase found in DataContext. On
 * first load it places itself near the mouse and subscribes to the view model's Close event.
 * Closing is cancelled when CanClose returns false; otherwise the handler is detached and the view
 * model's CloseView(true) is called.
 */
using System.ComponentModel;
using System.Windows;
using FenteTia.Common.UI;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.UI.Views.InterferenceCategories
{
    /// <summary>
    /// Interaction logic for InterferenceCategoriesSelectionMainView.xaml
    /// </summary>
    public partial class InterferenceCategoriesSelectionMainView
    {
        public InterferenceCategoriesSelectionMainView()
        {
            // Preloader: just to make sure everything is precompiled
            Wpf.Preload.Preloader.Load();

            Closing += ViewClosing;
            Loaded += MainView_Loaded;

            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);

            var vm = this.DataContext as ViewModelBase;
            if (vm != null)
            {
                vm.Close += CloseView;
                vm.ViewLoaded();
            }

            // Detached so positioning and subscription run once, even if the window is loaded
            // again.
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var vm = this.DataContext as ViewModelBase;
            if (vm != null)
            {
                if (!vm.CanClose())
                    e.Cancel = true;
                else
                {
                    vm.Close -= CloseView;
                    vm.CloseView(true);
                }
            }
        }

        public void CloseView(bool b)
        {
            // DialogResult can only be set on a window opened with ShowDialog; Close then raises
            // Closing, so ViewClosing still consults CanClose.
            this.DialogResult = b;
            ((ViewModelBase)(this.DataContext)).Close -= CloseView;
            Close();
        }
    }
}
