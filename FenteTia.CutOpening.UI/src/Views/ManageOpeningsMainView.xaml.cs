/*
 * Main window code-behind that creates its view model through a provider only once the window has
 * loaded. On Loaded the provider builds a ManageOpeningsViewModel for this window and CloseView is
 * subscribed to its Close event. The view model's LoadData is then awaited on the dispatcher, and
 * only after that is the model assigned as DataContext. Closing consults CanClose, calls
 * OnViewClosing and unsubscribes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Revit.Extentions;
using FenteTia.CutOpening.Domain;
using FenteTia.CutOpening.UI.ViewModels;
using Binding = System.Windows.Data.Binding;


namespace FenteTia.CutOpening.UI.Views
{
    public partial class ManageOpeningsMainView
    {
        ManageOpeningsViewModelProvider _viewModelProvider;

        public ManageOpeningsMainView(ManageOpeningsViewModelProvider viewModelProvider)
        {
            // Preloader: just to make sure everything is precompiled
            Wpf.Preload.Preloader.Load();

            _viewModelProvider = viewModelProvider;

            Closing += ViewClosing;
            Loaded += async (sender, e) => await MainView_LoadedAsync();

            InitializeComponent();

        }

        private async void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            await MainView_LoadedAsync();
        }

        private async Task MainView_LoadedAsync()
        {
            var viewModel = _viewModelProvider.Provide(this);
            viewModel.Close += CloseView;

            // InvokeAsync returns a task wrapping the async delegate's own task, so both awaits
            // are needed to wait until LoadData finishes and DataContext is set.
            await await Dispatcher.InvokeAsync(async () =>
            {
                await viewModel.LoadData();
                Dispatcher.Invoke(() => this.DataContext = viewModel);
            });
        }

        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var viewModel = DataContext as ManageOpeningsViewModel;
            if (viewModel == null)
                return;

            if (!viewModel.CanClose())
            {
                e.Cancel = true;
                return;
            }

            viewModel.OnViewClosing();

            viewModel.Close -= CloseView;
        }

        public void CloseView(bool b)
        {
            ((ManageOpeningsViewModel)(this.DataContext)).Close -= CloseView;
            Close();
        }

        public  void DoUpdate()
        {
            // Pumps pending Windows Forms messages so the UI can repaint during long synchronous
            // work.
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
