/*
 * Code-behind for a WPF DataGrid of BIM elements that handles header sorting, multi-parameter sort
 * requests from the Prism event aggregator, cell selection and edit gating. Both sort paths keep
 * rows grouped by GroupId in OrderIndex order, order the groups by the string value of each
 * group's first row, and toggle a per-parameter direction in SortDirectionCache that they share.
 * Selection changes publish a DataGridSelectionChangedEvent and then set the Revit UI selection
 * through _docH. SetEventAggregator must run before sort commands arrive, while the document and
 * aggregator can also be filled lazily on the first selection change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using FenteTia.BimCore;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.CutOpening.UI.ViewModels.BimProperties;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities;
using FenteTia.Utilities.Comparers;
using FenteTia.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Views.BimProperties
{
    /// <summary>
    /// Interaction logic for PropertiesViewCo.xaml
    /// </summary>
    public partial class PropertiesViewCo
    {
        #region Fields

        // select elements from data grid to this document
        private DocumentContainer _docH;

        /// <summary>
        /// Used both to subscribe to sort commands and to publish selection and sort results; set
        /// by SetEventAggregator or copied from BimPropertiesVM in the selection handler.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Filled from BimPropertiesVM together with _docH when the selection handler first runs
        /// without a document.
        /// </summary>
        private IExecutor<Action> _taskExecutor;

        #endregion

       

        #region Properties
        /// <summary>
        /// Keyed by parameter Uid and holding the direction last applied, so a missing entry is
        /// treated as Descending and the first sort on a parameter comes out ascending.
        /// </summary>
        public Dictionary<string, ListSortDirection> SortDirectionCache { get; set; } = new Dictionary<string, ListSortDirection>();

        /// <summary>
        /// Every sort key is the string from GetSortValue, so all columns, numeric ones included,
        /// are ordered by this comparer rather than by their value type.
        /// </summary>
        private IComparer<string> _valueComparer = new AlphanumComparatorIvariantCultureInfo<string>();
        #endregion

        #region Constructors
        public PropertiesViewCo()
        {
            new BimTreeCoreHack();  // to load css for HTML-Body of tool tip
            InitializeComponent();
        }

        #endregion

       

        #region Methods

       

        /// <summary>
        /// A null aggregator is stored without subscribing, so SortByCommand is then never reached
        /// through this path.
        /// </summary>
        public void SetEventAggregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator?.GetEvent<SortDataGridEvent<List<ParamInfoViewModel>>>().Subscribe(SortByCommand);
        }

        /// <summary>
        /// The first parameter picks both the primary key and the direction, and the other
        /// parameters become tie-breakers in that same direction. The result is published as a
        /// TreeNodeSelectedElementsChangedEvent instead of being written to the grid here. An empty
        /// parameter list throws on index 0, and that exception is logged.
        /// </summary>
        private void SortByCommand(List<ParamInfoViewModel> sortParameters)
        {
            try
            {
                ObservableCollection<BimElementDisplayModel> itemSource = PropertiesDataGrid.ItemsSource as ObservableCollection<BimElementDisplayModel>;
                if (itemSource.IsEmpty()) return;
                // Groups keep related rows together and each group is keyed by its first row after
                // OrderIndex ordering. For example, a group with OrderIndex 2 and 1 is sorted by
                // the value of the row with index 1.
                IEnumerable<IOrderedEnumerable<BimElementDisplayModel>> orderedList = 
                    itemSource.ToList()
                    .GroupBy(x => x.GroupId)
                    .Select(group => group.OrderBy(x => x.OrderIndex));
                

                // A parameter seen for the first time is recorded as Descending, so the branch
                // below sorts it ascending.
                if (!SortDirectionCache.TryGetValue(sortParameters[0].Pi.Uid, out ListSortDirection currentDirection))
                {
                    currentDirection = ListSortDirection.Descending;
                    SortDirectionCache.Add(sortParameters[0].Pi.Uid, ListSortDirection.Descending);
                }

                IOrderedEnumerable<IOrderedEnumerable<BimElementDisplayModel>> sortedList = null;
                if (currentDirection == ListSortDirection.Descending)
                {
                    // A stored Descending means the previous sort was descending, so this one
                    // ascends.
                    sortedList = orderedList.OrderBy(x => GetSortValue(x.FirstOrDefault(), sortParameters[0].Pi), _valueComparer);
                }
                else
                {
                    sortedList = orderedList.OrderByDescending(x => GetSortValue(x.FirstOrDefault(), sortParameters[0].Pi), _valueComparer); ;
                }

                // Secondary parameters get no cache entry of their own and always follow the
                // primary parameter's direction.
                foreach (ParamInfoViewModel parameter in sortParameters.Skip(1))
                {
                    if (currentDirection == ListSortDirection.Descending)
                    {
                        sortedList = sortedList.ThenBy(x => GetSortValue(x.FirstOrDefault(), parameter.Pi), _valueComparer);
                    }
                    else
                    {
                        sortedList = sortedList.ThenByDescending(x => GetSortValue(x.FirstOrDefault(), parameter.Pi), _valueComparer);
                    }
                }

                // Flipped after sorting so the next command on the same first parameter reverses.
                // First call: missing, then Descending, ascending sort, stores Ascending. Second
                // call: descending sort, stores Descending.
                SortDirectionCache[sortParameters[0].Pi.Uid] = currentDirection == ListSortDirection.Descending
                    ? ListSortDirection.Ascending
                    : ListSortDirection.Descending;

                // The LINQ ordering is deferred, so GetSortValue runs here while the groups are
                // flattened back into one row list.
                _eventAggregator?.GetEvent<TreeNodeSelectedElementsChangedEvent<List<BimElementDisplayModel>>>().Publish(sortedList.SelectMany(x => x.ToList()).ToList());
            }
            catch (Exception exception)
            {
                Logger.WriteLine("Unexpected error for soting data grid elements by several parameters", exception);
            }
        }

        /// <summary>
        /// Marking the event handled stops the DataGrid's built-in sort, so the only sort comes
        /// from the grouped ordering below. The grid shows the new order because a fresh collection
        /// is assigned to the view model.
        /// </summary>
        private void PropertiesDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            
            e.Handled = true;
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                // Returning here still leaves e.Handled set, so the click sorts nothing.
                if (dataGrid?.DataContext is not PropertiesViewModelCo propertiesViewModel || propertiesViewModel.Elements == null) return;
                if (e.Column.Header is not ParamInfoViewModel columnParam) return;
               
                IEnumerable<IOrderedEnumerable<BimElementDisplayModel>> orderedList = propertiesViewModel.Elements.ToList()
                    .GroupBy(x => x.GroupId)
                    .Select(group => group.OrderBy(x => x.OrderIndex));


                // Same cache rule as SortByCommand: an unseen column starts as Descending so the
                // first click sorts ascending.
                if (!SortDirectionCache.ContainsKey(columnParam.Pi.Uid))
                {
                    SortDirectionCache.Add(columnParam.Pi.Uid, ListSortDirection.Descending);
                }
                ListSortDirection currentDirection = SortDirectionCache[columnParam.Pi.Uid];

                IEnumerable<IOrderedEnumerable<BimElementDisplayModel>> sortedList = null;
                if (currentDirection == ListSortDirection.Descending)
                {
                    sortedList = orderedList.OrderBy(x => GetSortValue(x.FirstOrDefault(), columnParam.Pi), _valueComparer);
                    SortDirectionCache[columnParam.Pi.Uid] = ListSortDirection.Ascending;
                    e.Column.SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    sortedList = orderedList.OrderByDescending(x => GetSortValue(x.FirstOrDefault(), columnParam.Pi), _valueComparer);
                    SortDirectionCache[columnParam.Pi.Uid] = ListSortDirection.Descending;

                    e.Column.SortDirection = ListSortDirection.Descending;
                }

                //keep the sorted collection in view model
                propertiesViewModel.Elements = new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(sortedList.SelectMany(x => x.ToList()));

                // Clears the arrow on every other column, including any column whose header is not
                // a ParamInfoViewModel, because a null Uid never matches.
                foreach (DataGridColumn column in dataGrid.Columns)
                {
                    if ((column.Header as ParamInfoViewModel)?.Pi?.Uid != columnParam.Pi.Uid)
                    {
                        column.SortDirection = null;
                    }
                }

            }
            catch (Exception exception)
            {
                Logger.WriteLine("Unexpected error for sorting data grid elements by column", exception);
            }
        }


        /// <summary>
        /// Returns an empty string for a null element or parameter, a parameter not valid for the
        /// element, a null value, a missing converter or any exception. All such rows share the
        /// same key and sort next to each other. The null-conditional chain turns a missing
        /// converter into null before the ?? fallback.
        /// </summary>
        private string GetSortValue(BimElementDisplayModel element, IParamInfo columnParam)
        {
            string result = "";
            try
            {
                if (element == null) return "";
                if (columnParam == null) return "";
                if (!columnParam.IsValidForElement(element.Value)) return "";
                object value = columnParam[element.Value, true, true];
                if (value != null)
                {
                    result = columnParam.ValueConverterFromApi?.Convert(value, true).ToString() ?? "";
                }
            }
            catch
            {// ignored
            }

            return result;
        }

     

        /// <summary>
        /// Publishes the selected visible rows and the distinct parameters of the selected cells,
        /// then mirrors the rows into the Revit selection. With no visible rows it publishes empty
        /// args so listeners can clear. Any exception is swallowed.
        /// </summary>
        private void PropertiesDataGrid_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (dataGrid is null) return;
                // Pulls the document, aggregator and executor from ManageOpeningsViewModel once.
                // With any other DataContext the handler returns without publishing.
                if (_docH is null)
                {
                    //Switched from 4. CutOpenings structure phase to another phase, so at this moment UI element "cutOpeningProperties" 
                    //is reloaded and _document is still null because OnPhaseIsChanged routine method was not executed yet
                    if (dataGrid.DataContext is not ManageOpeningsViewModel manageOpeningsViewModel) return;
                    _docH = manageOpeningsViewModel.BimPropertiesVM.DocH;
                    _eventAggregator = manageOpeningsViewModel.BimPropertiesVM.EventAggregator;
                    _taskExecutor = manageOpeningsViewModel.BimPropertiesVM.TaskExecutor;
                }

                // Several selected cells in one row collapse to one element by Id. For example,
                // three cells in the same row give one entry, and rows with IsItemVisible false
                // are dropped first.
                List<BimElementDisplayModel> selectedItems = dataGrid.SelectedCells
                .Where(cell => (cell.Item as BimElementDisplayModel)?.IsItemVisible == true)
                .GroupBy(cell => ((BimElementDisplayModel)cell.Item).Id)
                .Select(grp => grp.First().Item as BimElementDisplayModel).ToList();

                // Parameters are gathered only when some visible row is selected, and they are
                // deduplicated by Uid across all selected cells.
                if (!CollectionUtils.IsNullOrEmptyIList(selectedItems))
                {
                    List<IParamInfo> selectedParameters = dataGrid.SelectedCells
                        .GroupBy(cell => ((ParamInfoViewModel)cell.Column.Header).Pi.Uid)
                        .Select(grp => ((ParamInfoViewModel)grp.First().Column.Header).Pi).ToList();
                    _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Publish(new DataGridSelectionChangedArgs
                    {
                        Elements = selectedItems,
                        Parameters = selectedParameters
                    });

                    // after sending the message to the tree, selected elements need to be selected in the Revit Document
                    // using the basic set method of the Revit selection object.
                    SetSelection(selectedItems.FindAll(x=>x.Value.HasElement()));
                }   
                else
                {
                    _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Publish(new DataGridSelectionChangedArgs());
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Receives only elements whose Value passes HasElement, turns them into references for the
        /// current document and replaces the Revit UI selection with them. Failures are logged.
        /// </summary>
        private void SetSelection(List<BimElementDisplayModel> elements)
        {
            try
            {
                List<Reference> references = elements.Select(x => x.Value).ToList().CollectReferencesForCurrentDocument();
                _docH.UiDoc.Selection.SetReferences(references);
            }
            catch (Exception exception)
            {
                Logger.WriteLine($"Unexpected error during element selection from data grid", exception);
            }

        }

        /// <summary>
        /// Cancels the edit when the row is not a BimElementDisplayModel, the column has no
        /// parameter, an alternative parameter resolves to null, or the parameter is read-only or
        /// not valid for the row's element.
        /// </summary>
        private void PropertiesDataGrid_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                BimElementDisplayModel elementDisplayModel = e.Row.Item as BimElementDisplayModel;
                if (elementDisplayModel is null)
                {
                    e.Cancel = true;
                    return;
                }
               
                IParamInfo pi = (e.Column.Header as ParamInfoViewModel)?.Pi;
                // The column parameter is swapped for the one resolved for this row's element, so
                // the read-only and validity checks apply to the parameter that would actually be
                // edited.
                if (pi is IAlternativeParamInfo alternativeParamInfo)
                {
                    pi = alternativeParamInfo.GetParameter(elementDisplayModel.Value);
                }
                if (pi == null)
                {
                    e.Cancel = true;
                    return;
                }

                if (pi.IsReadOnly || !pi.IsValidForElement(elementDisplayModel.Value))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
