using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using FenteTia.BimTreeCore.Factories.ModelPropertiesColumns;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.CustomParametes;
using FenteTia.CutOpening.BL.Repos;
using FenteTia.CutOpening.UI.Controllers;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels.BimProperties;
using FenteTia.CutOpening.UI.ViewModels.Configurations;
using FenteTia.CutOpening.UI.ViewModels.NavigationTree;
using FenteTia.CutOpening.UI.ViewModels.OpeningSymbols;
using FenteTia.Wpf.Extensions.Enums;
using CutOpeningMui = FenteTia.CutOpening.Mui.CutOpeningMui;

namespace FenteTia.CutOpening.UI.ViewModels
{
  /// <summary>Loading the window's data, and whether it may close.</summary>
  public partial class ManageOpeningsViewModel
  {
    /// <summary>
    /// Builds the core controller over the window's documents, with the library location and the progress service,
    /// and the view models and controllers around it (configuration, opening symbols, tree, grid, section box, views,
    /// settings, legends); then the commands and the event subscriptions; last it reads the openings inserted in the
    /// current document, which fill the tree.
    /// </summary>
    public async Task LoadData()
    {
      _externalProgressReporter.SetComment(CutOpeningMui.GetString("messageInitialisingFormTitle"));
      _coreController = new CoreController(_docH, _taskExecutor);
      _coreController.SetExternalProgressReportService(_externalProgressReporter);
      _coreController.InitInterferenceCategories();

      ConfigSelectionVM = ConfigSelectionViewModelProvider.Provide(_eventAggregator);
      _currentConfig = ConfigSelectionVM.SelectedItem;
      OpeningsSymbolsSelectionVM = new OpeningsSymbolsSelectionViewModel(_docH, _taskExecutor, _eventAggregator, _openingsSymbolsLibraryPath, _coreController);
      await OpeningsSymbolsSelectionVM.LoadData();

      NavigationTreeVM = new TreeViewModel(_docH, _taskExecutor, _eventAggregator);
      BimPropertiesVM = new PropertiesViewModelCo(_docH, _taskExecutor, _eventAggregator,
          new ColumnFactoryRulesEngine(new XamlImageOrTextAsDataTemplateChainedRule(_docH, null, _taskExecutor)))
        .SetConstantParameters(AdditionalCalculatedParametersProvider.GenerateCustomConstantParameters(_docH).ToList());
      BimPropertiesVM.ParentView = ParentView.BimPropertiesDataGridView;
      BimPropertiesVM.SetProgressReportService(_externalProgressReporter);
      ParentView.BimPropertiesDataGridView.PropertiesDataGrid.SetBinding(ItemsControl.ItemsSourceProperty,
        new Binding(nameof(PropertiesViewModelCo.Elements)) { Source = BimPropertiesVM });
      _dynamicSectionBoxController = new DynamicSectionBoxController(_docH, _eventAggregator, _taskExecutor);
      _elementsViewController = new ElementsViewController(_docH, _eventAggregator, _taskExecutor, null);

      CollectParameters();
      _bimTreeConfigurationRepository = BimSettingsRepository.ConstructRepository();
      BindBimTreeSettingsActiveConfig();
      InitOpeningChangesColorLegends();
      InitParametersColorLegends();

      InitCommands();
      SubscribeEvents();
      PropertyChanged += ManageOpeningsViewModel_PropertyChanged;

      var items = await Task.Run(() => _coreController.CollectCurrentInterferenceResultItems());
      _externalProgressReporter.Hide();
      _eventAggregator.GetEvent<ReadCurrentDocumentFinishedEvent>().Publish(items);
    }

    /// <summary>The window may close unless a task is running (the progress service marks the view model busy).</summary>
    public override bool CanClose(object parameter = null) => UiStatus != UiState.Busy;
  }
}
