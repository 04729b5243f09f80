// Written for the build: the code-behind of the structural-openings settings window (the first commit has neither
// file): it shows the view model, tells it when it is loaded and closes when it asks to.
using System.Windows;
using FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpening.Views
{
    public partial class StructuralOpeningsSettingsMainView : Window
    {
        public StructuralOpeningsSettingsMainView(StructuralOpeningsSettingsMainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.ParentUIWindow = this;
            Loaded += (s, e) => viewModel.ViewLoaded();
            viewModel.Close += result => DialogResult = result;
        }
    }
}
