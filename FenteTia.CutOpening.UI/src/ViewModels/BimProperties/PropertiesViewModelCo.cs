/*
 * Keeps the rows and columns of a properties data grid in step with tree selection and parameter
 * choices, driven by events from the aggregator. A tree selection replaces the row collection,
 * fills each row's parameter values and applies pair-display visibility. A show-elements event
 * reapplies visibility, a grid selection is stored for CurrentCutOpeningBimElements, and a clear
 * event empties the rows. Assigning any of the three parameter lists tags their display group and
 * rebuilds the grid columns, which also refills row values. ParentView must be set for columns to
 * appear, and the pair display settings must be set before visibility is applied to a non-null row
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using FenteTia.BimCore.Enumerations;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.Factories.ModelPropertiesColumns;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.Extentions;
using FenteTia.CutOpening.UI.ViewModels.PairsVisibility;
using FenteTia.CutOpening.UI.Views.BimProperties;
using FenteTia.Wpf.Extensions.ObservableCollections;
using FenteTia.ElementExtentions;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.Utilities;
using Prism.Events;


namespace FenteTia.CutOpening.UI.ViewModels.BimProperties
{
    public class PropertiesViewModelCo : Wpf.Extensions.Base.ViewModelBase
    {
        private DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        private ColumnFactoryRulesEngine _columnFactory;
        private IProgressReportService _progressReporter;
        /// <summary>
        /// Rows shown in the grid; each tree selection replaces this with a new collection instead
        /// of refilling it.
        /// </summary>
        private ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> _elements;
        private List<DataGridCell> _selectedCells;
        private List<IParamInfo> _constantParameters;
        private List<IParamInfo> _groupingParameters;
        private List<IParamInfo> _selectedParameters;

        private PairDisplaySettingsViewModel _pairDisplaySettingsVM;
        /// <summary>
        /// Last grid selection; when it holds elements it takes precedence over all rows in
        /// CurrentCutOpeningBimElements.
        /// </summary>
        private DataGridSelectionChangedArgs _currentSelectedCells;
        /// <summary>
        /// Fills per-row parameter values; created once in the constructor and emptied only through
        /// ClearCache.
        /// </summary>
        private ParameterValuesCollector _parameterValuesCollector;
        public PropertiesViewCo ParentView { get; set; }

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        public IExecutor<Action> TaskExecutor
        {
            get => _taskExecutor;
            set => _taskExecutor = value;
        }

        public IEventAggregator EventAggregator
        {
            get => _eventAggregator;
            set => _eventAggregator = value;
        }

        public ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> Elements 
        { 
            get => _elements; 
            set => SetProperty(ref _elements, value); 
        }

        public List<DataGridCell> SelectedCells
        {
            get => _selectedCells;
            set => SetProperty(ref _selectedCells, value);
        }

        /// <summary>
        /// When false, assigning any parameter list leaves the grid columns and row values
        /// untouched.
        /// </summary>
        public bool ManageColumnsEnabled
        {
            get;
            set;
        } = true;

        public List<IParamInfo> ConstantParameters
        {
            get => _constantParameters;
            set
            {
                SetProperty(ref _constantParameters, value);
                // The tag is written onto each IParamInfo object itself, so if the same object
                // sits in two lists it keeps the tag of the list assigned last.
                _constantParameters?.ForEach(x => x.DisplayGroup = DisplayGroupType.Constant);
                ManageColumns();
            }
        }

        public List<IParamInfo> GroupingParameters
        { 
            get => _groupingParameters; 
            set 
            {
                SetProperty(ref _groupingParameters, value);
                _groupingParameters?.ForEach(x => x.DisplayGroup = DisplayGroupType.Grouping);
                
                ManageColumns();
            }
        }

        public List<IParamInfo> SelectedParameters
        { 
            get => _selectedParameters; 
            set
            {
                SetProperty(ref _selectedParameters, value);
                _selectedParameters?.ForEach(x => x.DisplayGroup = DisplayGroupType.SelectedParameters);
                
                ManageColumns();
            }
        }

        /// <summary>
        /// Concatenates the lists in constant, grouping, selected order, treating a null list as
        /// empty; duplicates across lists are kept here.
        /// </summary>
        public List<IParamInfo> GetAllVisibleParameters()
        {
            var result = new List<IParamInfo>();

            result.AddRange(_constantParameters ?? new List<IParamInfo>());
            result.AddRange(_groupingParameters ?? new List<IParamInfo>());
            result.AddRange(_selectedParameters ?? new List<IParamInfo>());

            return result;
        }

        /// <summary>
        /// This merged list is the one CollectParameterValues fills values for, so each name and
        /// value-type pair is collected once.
        /// </summary>
        public List<IParamInfo> GetAllVisibleParametersGroupedByName()
        {
            return GetAllVisibleParameters()
                .GroupParamsByNameAndValueType();
        }

        public PairDisplaySettingsViewModel PairDisplaySettingsVM 
        { 
            get => _pairDisplaySettingsVM; 
            set => SetProperty(ref _pairDisplaySettingsVM, value);
        }

        public List<IInterferenceResult> CurrentCutOpeningBimElements
        {
            get
            {
                // When the stored grid selection has elements, only those are converted; otherwise
                // every row in Elements is.
                if (!CollectionUtils.IsNullOrEmptyIList(_currentSelectedCells?.Elements))
                    return _currentSelectedCells.Elements.ToCutOpeningBimElement()?.ToList();


                return Elements.ToList().ToCutOpeningBimElement().ToList();
            }
        }

        public PropertiesViewModelCo(DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator, 
            ColumnFactoryRulesEngine columnFactory)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _columnFactory = columnFactory;
            _parameterValuesCollector = new ParameterValuesCollector();

            SubscribeEvents();
        }

        /// <summary>
        /// Fluent setter that only stores the list: unlike the ConstantParameters setter it neither
        /// tags the display group, raises change notification nor rebuilds columns.
        /// </summary>
        public PropertiesViewModelCo SetConstantParameters(List<IParamInfo> parameters)
        {
            _constantParameters = parameters;

            return this;
        }

        private void SubscribeEvents()
        {
            // Runs from the constructor, so the aggregator must be non-null at construction.
            _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<List<BimElementDisplayModel>>>()
                .Subscribe(VisibleElementsChanged);

            _eventAggregator.GetEvent<ShowElementsEvent>().Subscribe(ShowHideElementsByPairDisplayProperties);

            _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
                .Subscribe(DataGridSelectionChanged);

            _eventAggregator.GetEvent<ClearVisibleElementEvent>().Subscribe(ClearCollection);
        }

        /// <summary>
        /// Optional; without it, value collection runs with no progress display.
        /// </summary>
        public void SetProgressReportService(IProgressReportService progressReporter)
        {
            _progressReporter = progressReporter;
        }

        private void ClearCollection()
        {
            Elements?.Clear();
        }
        private void VisibleElementsChanged(List<BimElementDisplayModel> elements)
        {
            // The previous collection is emptied before the swap, so anything still holding the
            // old instance sees it cleared.
            Elements?.Clear();

            Elements = new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(elements);

            CollectParameterValues();

            ShowHideElementsByPairDisplayProperties();
            // The handler is attached last, after values are filled and visibility applied, so it
            // only reacts to later changes.
            Elements.ItemPropertyChanged += ElementsItemPropertyChanged;
        }

        private void CollectParameterValues()
        {
            if (_elements.IsEmpty())
                return;

            var parameters = GetAllVisibleParametersGroupedByName();

            // Shown only when a reporter was supplied; the title is empty and only the localized
            // message is given.
            _progressReporter?.Show("", CutOpeningMui.GetString("messageCollectingParameters"));

            foreach (var element in Elements)
            {
                _parameterValuesCollector.Collect(element, parameters);
            }

            _progressReporter?.Hide();
        }

        private async void ManageColumns()
        {
            if (!ManageColumnsEnabled)
                return;

            try
            {
                // Columns are cleared first; with no ParentView nothing is cleared and AddColumn
                // adds nothing.
                ParentView?.PropertiesDataGrid?.Columns?.Clear();

                // Changes the caller's selected list in place: a parameter Equals to any grouping
                // parameter is dropped, so it appears once, in the grouping block.
                _selectedParameters?.RemoveAll(x => _groupingParameters?.Any(gp => gp.Equals(x)) == true);

                var groupedConstantParams = _constantParameters
                                       ?.GroupParamsByNameAndValueType()
                                       ?? new List<IParamInfo>();

                var groupedGroupingParams = _groupingParameters
                                          ?.GroupParamsByNameAndValueType()
                                          ?? new List<IParamInfo>();

                var groupedSelectedParams = _selectedParameters
                                          ?.GroupParamsByNameAndValueType()
                                          ?? new List<IParamInfo>();

                // The order of these calls fixes the column order: constant, then grouping, then
                // selected.
                groupedConstantParams.ForEach(AddColumn);
                groupedGroupingParams.ForEach(AddColumn);
                groupedSelectedParams.ForEach(AddColumn);

                // New columns may need values the rows do not yet hold, so values are recollected
                // for the current rows.
                CollectParameterValues();
            }
            catch
            {
            }
        }

        private void AddColumn(IParamInfo pI)
        {
            if (pI == null)
                return;

            // The factory picks the column type for the parameter; a null result means no column
            // is added.
            var column = _columnFactory.Construct(new ParamInfoViewModel(pI));

            // With ParentView null, the negated null stays null and null == true is false, so
            // nothing is added; with a grid, the column is added only if no existing Header is ==
            // to the new one, which for object-typed headers is a reference comparison.
            if (column != null && !ParentView?.PropertiesDataGrid?.Columns?.Any(c => c.Header == column.Header) == true)
                ParentView?.PropertiesDataGrid.Columns.Add(column);
        }

        private void ElementsItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only a "ValueChanged" notification from a row re-announces Elements; other
                // property changes are ignored.
                if (sender is BimElementDisplayModel && e.PropertyName == "ValueChanged")
                    OnPropertyChanged(nameof(Elements));
            }
            catch
            {
            }
        }

        private void ShowHideElementsByPairDisplayProperties()
        {
            if (Elements != null)
            {
                foreach (var element in Elements)
                {
                    // Cutters follow ShowCuttingElement and the host kinds below follow ShowHost;
                    // a visible element is then hidden when rejected clashes are switched off and
                    // its master pair is rejected.
                    if (element.Value is Cutter cutterElement)
                    {
                        element.IsItemVisible = _pairDisplaySettingsVM.ShowCuttingElement;
                        if (element.IsItemVisible && !_pairDisplaySettingsVM.ShowRejectedClashes && IsRejectedElement(cutterElement.GetMaster()))
                            element.IsItemVisible = _pairDisplaySettingsVM.ShowRejectedClashes;
                    }

                    if (element.Value is HostElement hostElement)
                    {
                        element.IsItemVisible = _pairDisplaySettingsVM.ShowHost;
                        if (element.IsItemVisible && !_pairDisplaySettingsVM.ShowRejectedClashes && IsRejectedElement(hostElement.GetMaster()))
                            element.IsItemVisible = _pairDisplaySettingsVM.ShowRejectedClashes;
                    }

                    if (element.Value is SubHostElement subHostElement)
                    {
                        element.IsItemVisible = _pairDisplaySettingsVM.ShowHost;
                        if (element.IsItemVisible && !_pairDisplaySettingsVM.ShowRejectedClashes && IsRejectedElement(subHostElement.GetMaster()))
                            element.IsItemVisible = _pairDisplaySettingsVM.ShowRejectedClashes;
                    }

                    if (element.Value is MultiHostElement multiHostElement)
                    {
                        element.IsItemVisible = _pairDisplaySettingsVM.ShowHost;
                        if (element.IsItemVisible && !_pairDisplaySettingsVM.ShowRejectedClashes && IsRejectedElement(multiHostElement.GetMaster()))
                            element.IsItemVisible = _pairDisplaySettingsVM.ShowRejectedClashes;
                    }

                    // Inserts have no switch of their own: they keep their current visibility and
                    // can only be hidden by the rejected-clash rule.
                    if (element.Value is Insert insertElement && element.IsItemVisible && !_pairDisplaySettingsVM.ShowRejectedClashes && IsRejectedElement(insertElement.GetMaster()))
                        element.IsItemVisible = _pairDisplaySettingsVM.ShowRejectedClashes;
                }
            }
        }
        private bool IsRejectedElement(IInterferenceResult pair)
        {
            // A missing pair counts as rejected: with ShowHost on and ShowRejectedClashes off, a
            // host whose GetMaster returns null is hidden.
            if (pair == null)
                return true;

            return pair.AnalysisResult.Category.IsRejectedElement();
        }

        private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
        {
            try
            {
                // Only stored here; the conversion happens when CurrentCutOpeningBimElements is
                // read.
                _currentSelectedCells = selectedCellsArgs;
            }
            catch (Exception)
            {

            }
        }

        public void ClearCache() => _parameterValuesCollector?.ClearCache();
    }
}
