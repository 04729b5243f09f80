/*
 * Backs the Revit window for managing cut openings. It merges interference results into a shared
 * openings collection held by the core controller and rebuilds the navigation tree from that
 * collection. Callers create it through Init(docH, path), then Set(window), which builds the
 * per-window executor and event aggregator, and then SetProgressReportService. Child views and
 * command providers publish their results on that aggregator, and the handlers wired in
 * SubscribeEvents respond to them. Those handlers add, remove or re-analyse pairs in the
 * collection and then rebuild the tree on the view's dispatcher, preselecting an analysis
 * category. Tree, column and visibility choices are loaded from a settings repository and written
 * back when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.Resources;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.UI.Grouping;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.BimTreeCore.UI.Tools;
using FenteTia.BimTreeCore.UI.TreeOrganizerViews;
using FenteTia.BimTreeCore.ViewModels.MenuManager;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Events;
using FenteTia.Common.Excecutors.Implementations;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.Common.Infrastructure;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO.BimSettings;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.UI.Commands;
using FenteTia.CutOpening.UI.Controllers;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.Properties;
using FenteTia.CutOpening.UI.ViewModels.BimProperties;
using FenteTia.CutOpening.UI.ViewModels.InterferenceCategories;
using FenteTia.CutOpening.UI.ViewModels.NavigationTree;
using FenteTia.CutOpening.UI.ViewModels.OpeningSymbols;
using FenteTia.CutOpening.UI.ViewModels.PairsVisibility;
using FenteTia.CutOpening.UI.Views;
using FenteTia.CutOpening.UI.Views.InterferenceCategories;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Utilities;
using FenteTia.Utilities.Comparers;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using Prism.Events;
using CutOpeningMui = FenteTia.CutOpening.Mui.CutOpeningMui;

namespace FenteTia.CutOpening.UI.ViewModels
{
  public partial class ManageOpeningsViewModel : ViewModelBaseWithUIValidation, IRequiredFieldSetter<Window, ManageOpeningsViewModel>
  {
    /// <summary>
    /// Created in Set from the document's UiApp and handed to the command builders. It is disposed
    /// in ExecuteCloseCommand only after the settings have been persisted.
    /// </summary>
    private IExecutor<Action> _taskExecutor;
    /// <summary>
    /// A new aggregator is created for each window in Set and shared with the properties grid and
    /// the command providers. Every handler in SubscribeEvents listens on this instance.
    /// </summary>
    private IEventAggregator _eventAggregator;
    private FenteTia.CommonControls.UI.DialogService.IMessageDialogService _messageDialogService;
    /// <summary>
    /// Supplies UiApp to the executor and is passed to child view models and to every
    /// ConfigurationSet built by GetCurrentConfigurationSet.
    /// </summary>
    private DocumentContainer _docH;
    /// <summary>
    /// Assigned only in the constructor and never changed afterwards.
    /// </summary>
    private readonly string _openingsSymbolsLibraryPath;
    /// <summary>
    /// Holds the active openings configuration. BindActiveOpeningsConfig replaces it, and
    /// GetCurrentConfigurationSet reads it for each analysis.
    /// </summary>
    private ConfigurationVM _currentConfig;
    /// <summary>
    /// Load is called in BindBimTreeSettingsActiveConfig and Save in PersistSettings; nothing else
    /// here touches the repository.
    /// </summary>
    private IRepository<CutOpeningBimTreeSettings> _bimTreeConfigurationRepository;
    /// <summary>
    /// ExecuteConfigureTreeCommand and PersistSettings dereference this without a null check, so a
    /// successful load must come before either runs.
    /// </summary>
    private CutOpeningBimTreeSettings _bimTreeConfiguration;
    /// <summary>
    /// Owns OpeningsCollection, ClashController and ParametersManager, which nearly every handler
    /// here reads or changes.
    /// </summary>
    private FenteTia.CutOpening.BL.CoreController _coreController;
    private ConfigurationSelectionViewModel<ConfigurationVM> _configSelectionVM;
    private OpeningsSymbolsSelectionViewModel _openingsSymbolsSelectionVM;

    /// <summary>
    /// Set fills this with an `as` cast. If the window is not a ManageOpeningsMainView it stays
    /// null, and the next line of Set throws.
    /// </summary>
    public ManageOpeningsMainView ParentView { get; set; }

    #region Private Members

    private TreeViewModel _navigationTreeVM;
    private PropertiesViewModelCo _modelPropertiesVM;
    private PairDisplaySettingsViewModel _pairDisplaySettingsVM;
    private CommandsViewModel _commandsVm;
    private DynamicSectionBoxController _dynamicSectionBoxController;
    private ElementsViewController _elementsViewController;

    /// <summary>
    /// Null until SetProgressReportService runs. Most handlers call Show and Hide on it without a
    /// null check, so that setter must run before any event fires.
    /// </summary>
    private IProgressReportService _externalProgressReporter;

    #endregion
    /// <summary>
    /// Plain field access with no change notification, so bindings do not see updates made through
    /// this property.
    /// </summary>
    public ConfigurationVM CurrentConfig
    {
      get => _currentConfig;
      set => _currentConfig = value;
    }
 
    public FenteTia.CutOpening.BL.CoreController CoreController
    {
      get => _coreController;
      set => _coreController = value;
    }

    /// <summary>
    /// SetProperty raises PropertyChanged so the bound selector control refreshes when this view
    /// model is swapped.
    /// </summary>
    public ConfigurationSelectionViewModel<ConfigurationVM> ConfigSelectionVM
    {
      get => _configSelectionVM;
      set => SetProperty(ref _configSelectionVM, value);
    }

    /// <summary>
    /// Both tooltip properties are set only in the constructor and only for the free version;
    /// otherwise they keep false and null.
    /// </summary>
    public bool ConfigSelectionToolTipEnabled { get; }
    public string ConfigSelectionToolTip { get;  }

    #region Opening Symbols
    public OpeningsSymbolsSelectionViewModel OpeningsSymbolsSelectionVM
    {
      get => _openingsSymbolsSelectionVM;
      set => SetProperty(ref _openingsSymbolsSelectionVM, value);
    }

    #endregion

    #region Navigation Tree

    public TreeViewModel NavigationTreeVM
    {
      get => _navigationTreeVM;
      set => SetProperty(ref _navigationTreeVM, value);
    }

    #endregion

    #region Bim Properties

    public PropertiesViewModelCo BimPropertiesVM
    {
      get => _modelPropertiesVM;
      set => SetProperty(ref _modelPropertiesVM, value);
    }

    #endregion

    #region Pairs Visibility

    public PairDisplaySettingsViewModel PairDisplaySettingsVM
    {
      get => _pairDisplaySettingsVM;
      set => SetProperty(ref _pairDisplaySettingsVM, value);
    }

    #endregion

    public CommandsViewModel CommandsVm
    {
      get => _commandsVm;
      set => SetProperty(ref _commandsVm, value);
    }

    #region Commands

    public RelayCommand CloseCommand { get; private set; }
    public RelayCommand SelectInterferenceCategoriesCommand { get; private set; }
    public RelayCommand ReadInsertedOpeningsFromLinkedFilesCommand { get; private set; }
    public RelayCommand ConfigureTreeCommand { get; private set; }
    public RelayCommand AddRemoveColumnsCommand { get; private set; }

    #endregion

    #region Properties

    private ColorLegendGroup _openingChangesColorLegendGroup;

    public ColorLegendGroup OpeningChangesColorLegendGroup
    {
      get => _openingChangesColorLegendGroup;
      set => SetProperty(ref _openingChangesColorLegendGroup, value);
    }

    private ColorLegendGroup _parametersColorLegendGroup;

    public ColorLegendGroup ParametersColorLegendGroup
    {
      get => _parametersColorLegendGroup;
      set => SetProperty(ref _parametersColorLegendGroup, value);
    }

    #endregion

    #region StaticCtor

    /// <summary>
    /// The constructor is private, so Init is the only way in and the caller is steered to
    /// Set(window) next.
    /// </summary>
    private ManageOpeningsViewModel(
      DocumentContainer docH,
      string openingsSymbolsLibraryPath
    )
    {
      _docH = docH;
      _openingsSymbolsLibraryPath = openingsSymbolsLibraryPath;
      // In the free version, the configuration selector gets a tooltip saying the feature needs
      // the full version.
      if (GlobalParametersOpenings.IsFree)
      {
        ConfigSelectionToolTip = CutOpeningMui.GetString("messageCutOpeningConfigurationsAvailableInFullVersion", "Opening's Configuration is available in full Cut Opening version");
        ConfigSelectionToolTipEnabled = true;
      }
    }

    /// <summary>
    /// Returns the setter interface rather than the view model, so the caller only gets the view
    /// model back by calling Set.
    /// </summary>
    public static IRequiredFieldSetter<Window, ManageOpeningsViewModel> Init(
      DocumentContainer docH,
      string openingsSymbolsLibraryPath
    ) => new ManageOpeningsViewModel(docH, openingsSymbolsLibraryPath);

    /// <summary>
    /// Binds the view model to its window and creates the services that SubscribeEvents and
    /// InitCommands depend on.
    /// </summary>
    public ManageOpeningsViewModel Set(Window window)
    {
      ParentView = window as ManageOpeningsMainView;
      ParentUIWindow = window;
      _messageDialogService = new MessageDialogService();

      _taskExecutor = new ActionExecutor(_docH.UiApp);
      _eventAggregator = new EventAggregator();
      // The properties grid receives the same aggregator, so its selection events reach
      // DataGridSelectionChanged.
      ParentView.BimPropertiesDataGridView.SetEventAggregator(_eventAggregator);
      return this;
    }

    public ManageOpeningsViewModel SetProgressReportService(IProgressReportService progressReportService)
    {    
      // Keeps the reporter returned by SetParentsUiState, which has been tied to this view model's
      // UI state.
      _externalProgressReporter = progressReportService.SetParentsUiState(this);
      return this;
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Each subscription needs _eventAggregator from Set. Handlers may be called from whatever
    /// thread publishes, which is why tree rebuilds go through the dispatcher.
    /// </summary>
    private void SubscribeEvents()
    {
      _eventAggregator.GetEvent<RepositoryChangedEvent<ConfigurationVM>>().Subscribe(BindActiveOpeningsConfig);
      _eventAggregator.GetEvent<ItemChangedEvent<OrderByComponent>>().Subscribe(OrderTreeByChanged);
      _eventAggregator.GetEvent<InterferenceRunFinishedEvent>().Subscribe(OnInterferenceRunFinished);
      _eventAggregator.GetEvent<ImportRequestFinishedEvent>().Subscribe(OnImportFinished);
      _eventAggregator.GetEvent<InterferingItemsUpdatedEvent>().Subscribe(UpdateTreeByInterferingItemsUpdated);
      _eventAggregator.GetEvent<InsertOpeningsFinishedEvent>().Subscribe(UpdateTreeByInsertOpeningsFinished);
      _eventAggregator.GetEvent<ReadCurrentDocumentFinishedEvent>().Subscribe(OnReadCurrentDocumentFinished);
      _eventAggregator.GetEvent<TreeNodeSelectedEvent<List<AnalysisResult>>>().Subscribe(TreeNodeChanged);
      _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds the command providers using _eventAggregator, _taskExecutor, _coreController and
    /// _externalProgressReporter, so all four must be assigned before this runs.
    /// </summary>
    private void InitCommands()
    {
      CloseCommand = new RelayCommand(ExecuteCloseCommand, CanExecuteCloseCommand);
      SelectInterferenceCategoriesCommand = new RelayCommand(ExecuteSelectInterferenceCategoriesCommand, CanExecuteSelectInterferenceCategoriesCommand);
      ReadInsertedOpeningsFromLinkedFilesCommand = new RelayCommand(ExecuteSearchForOpeningsInLinkedDocumentsCommand, CanExecuteSearchForOpeningsInLinkedDocumentsCommand);
      ConfigureTreeCommand = new RelayCommand(ExecuteConfigureTreeCommand, CanExecuteConfigureTreeCommand);
      AddRemoveColumnsCommand = new RelayCommand(ExecuteAddRemoveColumnsCommand, CanExecuteAddRemoveColumnsCommand);

      CommandsVm = CommandViewModelBuilderByPriorities.Create(_eventAggregator, _docH, _taskExecutor)
        .Set(UiCommandsProviderCo.Create(_eventAggregator, _docH, _taskExecutor, this, _coreController, _externalProgressReporter))
        .SetMessageService(_messageDialogService)
        .Build();
    }

    /// <summary>
    /// Asks the four commands to re-query CanExecute after a property change. Any exception raised
    /// during that refresh is swallowed.
    /// </summary>
    private void ManageOpeningsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        CloseCommand.OnCanExecuteChanged();
        SelectInterferenceCategoriesCommand.OnCanExecuteChanged();
        ConfigureTreeCommand.OnCanExecuteChanged();
        AddRemoveColumnsCommand.OnCanExecuteChanged();
      }
      catch { }
    }

    private void InitOpeningChangesColorLegends()
    {
      // The field is filled first and PropertyChanged is raised once after Items is set, so
      // bindings see the group complete.
      _openingChangesColorLegendGroup = new ColorLegendGroup()
      {
        Name = CutOpeningMui.GetString("globalCaptionOpeningChanges", "Opening Changes")
      };
      _openingChangesColorLegendGroup.Items = FenteTia.CutOpening.Domain.Enums.AnalysisCategoryExtensions.GetOpeningStateColors();
      OnPropertyChanged(nameof(OpeningChangesColorLegendGroup));
    }

    private void InitParametersColorLegends()
    {
      // Built in the same way as the opening-changes legend, using the parameter cell colours
      // instead.
      _parametersColorLegendGroup = new ColorLegendGroup()
      {
        Name = CutOpeningMui.GetString("globalCaptionParameters", "Parameters")
      };
      _parametersColorLegendGroup.Items = FenteTia.BimTreeCore.Converters.CellParamInfoColorConverter.GetParametersColors();
      OnPropertyChanged(nameof(ParametersColorLegendGroup));
    }

    /// <summary>
    /// Both the insert-finished and interfering-updated events feed the shared update and preselect
    /// the Interfering category.
    /// </summary>
    private void UpdateTreeByInsertOpeningsFinished(List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      UpdateTreeByItems(items, AnalysisCategory.Interfering);
    }

    private void UpdateTreeByInterferingItemsUpdated(List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      UpdateTreeByItems(items, AnalysisCategory.Interfering);
    }

    /// <summary>
    /// Resets selection-driven command enabling before the tree changes, adds the items to the
    /// shared collection, and then rebuilds the tree.
    /// </summary>
    private void UpdateTreeByItems(List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items, AnalysisCategory preselectTreeLeafCategory)
    {
      // A fresh args object goes through the same path as a grid selection. If its Elements is
      // null, the commands are given an empty result list.
      DataGridSelectionChanged(new DataGridSelectionChangedArgs());
      
      Logger.WriteLine($"Updating tree. Number of updated items - {items.Count}");
      Logger.WriteLine($"Updating tree. Number of items - {items.Count}");

      _coreController.OpeningsCollection.Add(items);

      UpdateTree(preselectTreeLeafCategory);
    }

    /// <summary>
    /// Rebuilds the tree from the whole collection, not just new items. Dispatcher.Invoke blocks
    /// until the rebuild finishes on the UI thread, and any failure is logged rather than rethrown.
    /// </summary>
    private void UpdateTree(AnalysisCategory preselectNode)
    {
      ParentView.Dispatcher.Invoke
      (() =>
          {
            try
            {
              NavigationTreeVM.InitTree(_coreController.OpeningsCollection, PairDisplaySettingsVM);
              ParentView.InvalidateVisual();
              // Selects the first node belonging to the given analysis category.
              NavigationTreeVM.SelectFirsNode(preselectNode);
            }
            catch (Exception ex)
            {
              Logger.WriteLine("Update tree failed", ex);
            }
          }
      );
    }

    /// <summary>
    /// When the run returned nothing, the user sees a message and the collection is left unchanged.
    /// </summary>
    private async void OnInterferenceRunFinished(List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      if (items.IsEmpty())
      {
        _messageDialogService.ShowMessage(
          ParentView.Title,
          CutOpeningMui.GetString("messageNoInterferingElementsFound", "No interfering elements found"),
          MessageDialogResult.Ok,
          MessageDialogIcon.Information,
          ImageUtils.BitmapToImageSource(Resources.CutOpeningLogo));
        return;
      }

      // The incoming items are removed from the collection before being analysed again.
      _coreController.RemoveItemsFromCollection(items.ToList());

      // When clashing only visible elements, the analysis runs on the calling thread; otherwise it
      // runs on a pool thread through Task.Run.
      if (_coreController.ClashController.SearchOnlyBetweenVisible())
      {
        _externalProgressReporter.Show();

        AnalyzeInterferenceRunItems(items);

        _externalProgressReporter.Hide();

      }
      else
      {
        await Task.Run(() =>
        {
          _externalProgressReporter.Show();

          AnalyzeInterferenceRunItems(items);

          _externalProgressReporter.Hide();
        });
      }
    }

    /// <summary>
    /// The tree is rebuilt only when AnalyzeInterferenceResult returns true. The dispatcher call is
    /// needed because this may run on the pool thread started above.
    /// </summary>
    private void AnalyzeInterferenceRunItems(List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      if (_coreController.AnalyzeInterferenceResult(items, GetCurrentConfigurationSet()))
      {
        ParentView.Dispatcher.Invoke
        (() =>
            {
              NavigationTreeVM.InitTree(_coreController.OpeningsCollection, PairDisplaySettingsVM);
              NavigationTreeVM.SelectFirsNode(AnalysisCategory.InsertedIntersecting);
            }
        );
      }
    }

    /// <summary>
    /// Imported results are merged like other updates, but the preselected category is
    /// InsertedInterfering.
    /// </summary>
    private async void OnImportFinished(IEnumerable<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      UpdateTreeByItems(items.ToList(), AnalysisCategory.InsertedInterfering);
    }

    /// <summary>
    /// With no inserted openings, the user sees a message, yet the tree is still rebuilt from the
    /// current collection with Intersecting preselected.
    /// </summary>
    private async void OnReadCurrentDocumentFinished(IEnumerable<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> items)
    {
      if (items.IsEmpty())
      {
        _messageDialogService.ShowMessage(
          ParentView.Title,
          CutOpeningMui.GetString("messageNoInsertedOpenings", "No openings are inserted"),
          MessageDialogResult.Ok,
          MessageDialogIcon.Information,
          ImageUtils.BitmapToImageSource(Resources.CutOpeningLogo));
        UpdateTree(AnalysisCategory.Intersecting);
        return;
      }
    

      _externalProgressReporter?.Show();
      // Only the items that IdentifyChanges returns are merged into the tree. If it returns an
      // empty list, the tree is left untouched.
      List<FenteTia.CutOpening.Domain.DataStructures.BimElements.IInterferenceResult> changedItems = _coreController.IdentifyChanges(items.ToList(), GetCurrentConfigurationSet());
      if (changedItems.IsNotEmpty())
      {
        UpdateTreeByItems(changedItems, AnalysisCategory.Interfering);
      }
      // The progress reporter is reset before hiding so its next use starts from zero.
      _externalProgressReporter?.Reset();
      _externalProgressReporter?.Hide();
    }

    /// <summary>
    /// The handler does nothing when the collection has no interference pairs.
    /// </summary>
    private async void OrderTreeByChanged(OrderByComponent obj)
    {
      if (!CollectionUtils.IsNullOrEmptyIList(_coreController.OpeningsCollection.AllInterferencePairs()))
      {
        // The pool thread only brackets the progress display; the tree rebuild itself is
        // marshalled back to the UI thread.
        await Task.Run(() =>
        {
          _externalProgressReporter.Show();

          ParentView.Dispatcher.Invoke
          (() =>
              {
                NavigationTreeVM.InitTree(_coreController.OpeningsCollection, PairDisplaySettingsVM);
                NavigationTreeVM.SelectFirsNode(AnalysisCategory.Intersecting);
              }
          );
          _externalProgressReporter.Hide();
        });
      }
    }

    /// <summary>
    /// Collects available parameters from the selected cutting and host categories. Opening
    /// categories are added only when at least one opening is already inserted.
    /// </summary>
    private void CollectParameters()
    {
      IEnumerable<Category> categories =
        _coreController.ClashController.GetCutting().GetSelected()
        .Concat
        (
          _coreController.ClashController.GetHost().GetSelected()
        );

      if( _coreController.AnyInserted() )
      {
        categories = categories.Concat(_coreController.ClashController.GetOpenings());
      }

      _coreController.ParametersManager.CollectAvailableParameters(categories);
    }

    /// <summary>
    /// Opens the clash settings dialog seeded with the current cutting, host, document and common
    /// settings.
    /// </summary>
    private async void ExecuteSelectInterferenceCategoriesCommand(object obj)
    {
      var view =
        new InterferenceCategoriesSelectionMainView
        {
          DataContext =
            new InterferenceSettingsViewModel(
              _docH,
              _eventAggregator,
              _coreController.ClashController.GetCutting(),
              _coreController.ClashController.GetHost(),
              _coreController.ClashController.GetCuttingDocuments(),
              _coreController.ClashController.GetHostDocuments(),
              _coreController.ClashController.GetClashCommonSetting()
            ),
        };

      if (view.ShowDialog() == true)
      {
        // Only a confirmed dialog writes its choices back. All five settings are copied before the
        // selection is saved, so the saved state matches the dialog.
        if (view.DataContext is InterferenceSettingsViewModel viewModel)
        {
          _coreController.ClashController.SetCutting(viewModel.GetCutting());
          _coreController.ClashController.SetHost(viewModel.GetHost());
          _coreController.ClashController.SetCuttingDocuments(viewModel.GetCuttingDocuments());
          _coreController.ClashController.SetHostDocuments(viewModel.GetHostDocuments());
          _coreController.ClashController.SetClashVisibleElementsInView(viewModel.ClashCommonSettingsVm.ClashVisibleElementsInView);
          _coreController.SaveSelectedInterferenceCategories();

          // Parameters are re-collected in the background because the category set may have
          // changed.
          await Task.Run(() =>
          {
            _externalProgressReporter.Show();
            
            CollectParameters();

            _externalProgressReporter.Hide();
          });
        }
      }
    }
    
    /// <summary>
    /// This command, Configure Tree, Add/Remove Columns and Close are all enabled only while
    /// UiStatus is OK.
    /// </summary>
    private bool CanExecuteSelectInterferenceCategoriesCommand(object obj)
    {
      return UiStatus == UiState.OK;
    }

    private async void ExecuteSearchForOpeningsInLinkedDocumentsCommand(object obj)
    {
    }


    private bool CanExecuteSearchForOpeningsInLinkedDocumentsCommand(object obj)
    {
      return false;
    }
    
    /// <summary>
    /// The new configuration is always stored. Pairs are rechecked only when the collection exists
    /// and holds at least one pair valid for configuration analysis.
    /// </summary>
    private async void BindActiveOpeningsConfig(ConfigurationVM config)
    {
      _currentConfig = config;
      if (_coreController.OpeningsCollection != null && _coreController.OpeningsCollection.AnyValidForConfigurationAnalysis())
      {
        await Task.Run(() =>
        {
          _externalProgressReporter.Show();
          _externalProgressReporter.SetComment(CutOpeningMui.GetString("messageProcessingFormTitle"));

          // The recheck runs on the pool thread, and only the tree rebuild is marshalled back to
          // the dispatcher.
          _coreController.RecheckValidPairsByConfiguration(GetCurrentConfigurationSet());
          
          ParentView.Dispatcher.Invoke
          (() =>
              {
                NavigationTreeVM.InitTree(_coreController.OpeningsCollection, PairDisplaySettingsVM);
                NavigationTreeVM.SelectFirsNode(AnalysisCategory.Intersecting);
              }
          );
          _externalProgressReporter.Hide();
        });
      }
    }

    /// <summary>
    /// Does nothing if the repository returns null. Otherwise it turns the saved parameter ids back
    /// into live parameters from ParametersManager.AllParameters, so parameters must already be
    /// collected.
    /// </summary>
    private void BindBimTreeSettingsActiveConfig()
    {
      _bimTreeConfiguration = _bimTreeConfigurationRepository.Load();
      if (_bimTreeConfiguration != null)
      {
        PairDisplaySettingsVM = new PairDisplaySettingsViewModel(_eventAggregator, _bimTreeConfiguration);
        List<IParamInfo> selectedGroupingParams = new List<IParamInfo>();
        List<IParamInfo> selectedColumnParams = new List<IParamInfo>();
        if (!_bimTreeConfiguration.BimTreeConfiguration.GroupingParameterGuids.IsNullOrEmptyIList())
        {
          foreach (ParamInfoUidDto guid in _bimTreeConfiguration.BimTreeConfiguration.GroupingParameterGuids)
          {
            // A saved id with no matching parameter is dropped silently. For example, three saved
            // grouping ids where one parameter no longer exists yield two grouping parameters,
            // kept in the saved order.
            IParamInfo pi = _coreController.ParametersManager.AllParameters.FirstOrDefault(x => guid.Contains(x));
            if (pi != null)
            {
              selectedGroupingParams.Add(pi);
            }
          }
        }

        if (!_bimTreeConfiguration.BimTreeConfiguration.ColumnParameterGuids.IsNullOrEmptyIList())
        {
          foreach (ParamInfoUidDto guid in _bimTreeConfiguration.BimTreeConfiguration.ColumnParameterGuids)
          {
            IParamInfo pi = _coreController.ParametersManager.AllParameters.FirstOrDefault(x => guid.Contains(x));
            if (pi != null)
            {
              selectedColumnParams.Add(pi);
            }
          }
        }

        // The tree and the properties view share the same PairDisplaySettingsVM instance.
        NavigationTreeVM.SetPairDisplaySettings(PairDisplaySettingsVM);

        NavigationTreeVM.SelectedParameters = selectedGroupingParams;

        BimPropertiesVM.PairDisplaySettingsVM = PairDisplaySettingsVM;
        // Grouping parameters are assigned while ManageColumnsEnabled is false, and the columns
        // are assigned after it is set back to true; keep this order.
        BimPropertiesVM.ManageColumnsEnabled = false;
        BimPropertiesVM.GroupingParameters = selectedGroupingParams;
        BimPropertiesVM.ManageColumnsEnabled = true;
        BimPropertiesVM.SelectedParameters = selectedColumnParams;
      }
    }

    /// <summary>
    /// Builds the grouping dialog from saved group ids, current grouping, all parameters, selected
    /// columns and common parameters.
    /// </summary>
    private async void ExecuteConfigureTreeCommand(object obj)
    {
      TreeOrganizerWithGroupingViewModel viewModel =
        new TreeOrganizerWithGroupingViewModel(
          new TreeOrganizerWithGroupingViewModelArgs(
            _bimTreeConfiguration.BimTreeConfiguration.GroupingParametersGroupsGuids,
            BimPropertiesVM.GroupingParameters,
            _coreController.ParametersManager.AllParameters,
            BimPropertiesVM.SelectedParameters,
            _coreController.ParametersManager.CommonParameters
          )
        );
      TreeOrganizerMainViewWithGrouping view = new TreeOrganizerMainViewWithGrouping();

      view.Title = TranslationUtils.GetString("buttonConfigureGrouping", "Configure Grouping");
      view.DataContext = viewModel;
      viewModel.Close += view.CloseView;

      if (view.ShowDialog() == true)
      {
        // If FindAllExt returns null, grouping falls back to an empty list rather than null, and
        // the tree is given the same list.
        BimPropertiesVM.GroupingParameters = viewModel.SelectItemWithOrderingVm.AvailableItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Value).ToList() ?? new List<IParamInfo>();
        NavigationTreeVM.SelectedParameters = BimPropertiesVM.GroupingParameters;

        await Task.Run(() =>
        {
          // OrderTreeByChanged starts its own Task.Run, so the tree rebuild is not awaited here.
          OrderTreeByChanged(NavigationTreeVM.OrderTreeBy);


          // These assignments change only the in-memory settings object. The repository is written
          // in PersistSettings.
          var persistanceTree = _bimTreeConfiguration.BimTreeConfiguration;

          persistanceTree.GroupingParametersGroupsGuids = viewModel.AvailableItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Id).ToList() ?? new List<string>();

          _bimTreeConfiguration.BimTreeConfiguration.GroupingParameterGuids =
            NavigationTreeVM.SelectedParameters.Select(ParamInfoUidDto.Create).ToList();
          _bimTreeConfiguration.BimTreeConfiguration.ColumnParameterGuids =
            BimPropertiesVM.SelectedParameters.Select(ParamInfoUidDto.Create).ToList();
        });
      }
    }

    private bool CanExecuteConfigureTreeCommand(object obj)
    {
      return UiStatus == UiState.OK;
    }

    /// <summary>
    /// Shows parameters sorted by source and then by name with the alphanumeric comparer.
    /// </summary>
    private void ExecuteAddRemoveColumnsCommand(object obj)
    {
      List<IParamInfo> availableParams = _coreController.ParametersManager.AllParameters?.OrderBy(x => (int)x.Source).ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
      // Grouping parameters are removed from the choices, so a parameter cannot be both a grouping
      // level and a column.
      if (!BimPropertiesVM.GroupingParameters.IsNullOrEmptyIList())
      {
        availableParams = availableParams?.FindAll(x => !BimPropertiesVM.GroupingParameters.Any(pi => pi.Equals(x)));
      }

      List<IParamInfo> selectedParams = BimPropertiesVM.SelectedParameters?.ToList();

      List<IParamInfo> modifiedParams =
        ParametersSelectItemsShower
          .Init(availableParams, selectedParams)
          .Set(TranslationUtils.GetString("buttonAddRemoveColumns", "Add//Remove Columns"))
          .Show();

      // A null result from the chooser leaves the current columns unchanged.
      if (modifiedParams != null)
      {
        BimPropertiesVM.SelectedParameters = modifiedParams;
      }
    }

    private bool CanExecuteAddRemoveColumnsCommand(object obj)
    {
      return UiStatus == UiState.OK;
    }

    /// <summary>
    /// Settings are saved before the executor is disposed and the view is closed.
    /// </summary>
    private void ExecuteCloseCommand(object obj)
    {
      PersistSettings();
      _taskExecutor.Dispose();
      CloseView(isPositiveCase: true);
    }

    private bool CanExecuteCloseCommand(object obj) => UiStatus == UiState.OK;

    /// <summary>
    /// Publishes the window-closed event on this window's aggregator and then releases the progress
    /// reporter.
    /// </summary>
    public void OnViewClosing()
    {
      _eventAggregator.GetEvent<InsertModifyOpeningsMainViewClosedEvent>().Publish();
      ReleaseEvents();
    }
    #endregion

    /// <summary>
    /// Needs the symbols, tree, pair display and properties view models and a loaded
    /// _bimTreeConfiguration. PairsDisplaySettings is replaced with a new object rather than edited
    /// in place.
    /// </summary>
    public void PersistSettings()
    {
      _openingsSymbolsSelectionVM.PersistSelection();

      _bimTreeConfiguration.PairsDisplaySettings = new PairsVisibilitySettings()
      {
        OrderTreeBy = NavigationTreeVM.OrderTreeBy,
        ShowHost = PairDisplaySettingsVM.ShowHost,
        ShowCuttingElement = PairDisplaySettingsVM.ShowCuttingElement,
        ShowRejectedClashes = PairDisplaySettingsVM.ShowRejectedClashes
      };

      _bimTreeConfiguration.BimTreeConfiguration.ShowDynamicSectionBox = PairDisplaySettingsVM.ShowDynamicSectionBox;
      _bimTreeConfiguration.BimTreeConfiguration.GroupingParameterGuids =
        NavigationTreeVM.SelectedParameters.Select(ParamInfoUidDto.Create).ToList();
      _bimTreeConfiguration.BimTreeConfiguration.ColumnParameterGuids =
        BimPropertiesVM.SelectedParameters.Select(ParamInfoUidDto.Create).ToList();
      _bimTreeConfigurationRepository.Save(_bimTreeConfiguration);
    }

    public void ClearCache()
    {
      _modelPropertiesVM.ClearCache();
    }

    /// <summary>
    /// Any exception from disposing the reporter, including one caused by a null reporter, is
    /// swallowed.
    /// </summary>
    private void ReleaseEvents()
    {
      try
      {
        _externalProgressReporter.Dispose();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Only commands that implement ICommandEnablerByAnalysisCategory are touched. Visibility is
    /// applied before enabled state, and any exception is swallowed.
    /// </summary>
    private void TreeNodeChanged(List<AnalysisResult> obj)
    {
      try
      {
        _commandsVm.AllCommands.ForEach(x => (x as ICommandEnablerByAnalysisCategory)?.SetVisibility(obj));
        _commandsVm.AllCommands.ForEach(x => (x as ICommandEnablerByAnalysisCategory)?.SetEnabled(obj));
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Maps each selected cell to its master pair's AnalysisResult. A value that is not an
    /// IInterferenceComponent contributes a null entry, and only the enabled state is updated here.
    /// </summary>
    private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
    {
      try
      {
        List<AnalysisResult> analysisResults = selectedCellsArgs.Elements?.Select(x => (x.Value as IInterferenceComponent)?.GetMaster().AnalysisResult).ToList();
        _commandsVm.AllCommands.ForEach(x => (x as ICommandEnablerByAnalysisCategory)?.SetEnabled(analysisResults ?? new List<AnalysisResult>()));
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Builds a new set on every call from the document, the active configuration and the selected
    /// symbols configuration, so later changes do not affect sets already handed out.
    /// </summary>
    public ConfigurationSet GetCurrentConfigurationSet()
    {
      return new ConfigurationSet(_docH, _currentConfig, OpeningsSymbolsSelectionVM.Config);
    }
  }
}
