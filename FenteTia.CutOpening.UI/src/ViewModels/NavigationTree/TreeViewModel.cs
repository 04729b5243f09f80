/*
 * Builds and maintains a navigation tree of interference results, with one project root node and
 * one child node per analysis category, each holding subgroup nodes or placeholder ("dummy")
 * nodes. InitTree rebuilds the whole tree from a hub. The first child nodes of a node are produced
 * only when TreeNodeExpanded, reached through the event aggregator, swaps that node's dummy
 * children for real ones. Selecting a node through TreeNodeChangedCommand filters the remembered
 * result list by the OrderTreeBy component, updates the count caption and publishes the selection
 * on the event aggregator. _currentElements and OrderTreeBy are shared by the selection and
 * expansion paths, so the last node selected or expanded affects what later nodes show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Events;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.Common.Filtering.Implementations;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Mui.Converters;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.Extentions;
using FenteTia.CutOpening.UI.ViewModels.PairsVisibility;
using FenteTia.CutOpening.UI.Views;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.ViewModels.NavigationTree;

/// <summary>
/// View model for navigation tree.
/// </summary>
public partial class TreeViewModel : ViewModelBase
{
    /// <summary>
    /// Holder of currently opened Revit document.
    /// </summary>
    private DocumentContainer _docH;

    /// <summary>
    /// Never called here; it is only handed to every NodeViewModel created in this class.
    /// </summary>
    private IExecutor<Action> _taskExecutor;

    /// <summary>
    /// Used both to subscribe to expansion and show-elements events and to publish ordering and
    /// selection changes.
    /// </summary>
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// Tree nodes.
    /// </summary>
    private ObservableCollection<NodeViewModel> _treeNodes = new ObservableCollection<NodeViewModel>();
    /// <summary>
    /// Filled lazily by the AvailableOrderByTreeItems getter.
    /// </summary>
    private List<OrderByComponent> _availableOrderByTreeItems;
    private OrderByComponent _orderTreeBy;

    /// <summary>
    /// The interpolated zero is a literal count, giving the same caption SetCount produces for
    /// zero.
    /// </summary>
    private string _numberOfItemsInTree = $"{CutOpeningMui.GetString("globalCaptionNumberOfClashes", "Number of Clashes")} : {0}";

    /// <summary>
    /// Gets or sets available values for navigation tree order by component.
    /// </summary>
    public List<OrderByComponent> AvailableOrderByTreeItems
    {
        get
        {
            // Builds the list of every OrderByComponent value on first read; if null is assigned
            // later, the next read rebuilds it.
            if (_availableOrderByTreeItems == null)
                _availableOrderByTreeItems = Enum.GetValues(typeof(OrderByComponent)).Cast<OrderByComponent>().ToList();
            return _availableOrderByTreeItems;
        }
        set
        {
            SetProperty(ref _availableOrderByTreeItems, value);
        }
    }

    /// <summary>
    /// Gets or sets an enum value for navigation tree order by component.
    /// </summary>
    public OrderByComponent OrderTreeBy
    {
        get
        {
            return _orderTreeBy;
        }
        set
        {
            // The result of SetProperty is ignored, so the event is published on every assignment,
            // even when the value is unchanged.
            SetProperty(ref _orderTreeBy, value);
            // Publishes the stored field, which equals value after SetProperty.
            _eventAggregator.GetEvent<ItemChangedEvent<OrderByComponent>>().Publish(_orderTreeBy);
        }
    }

    /// <summary>
    /// Gets or sets selected parameters to SelectParametersPanelViewModel
    /// </summary>
    public List<IParamInfo> SelectedParameters
    {
        get
        {
            return _selectedParameters;
        }

        set
        {
            SetProperty(ref _selectedParameters, value);
        }
    }

    /// <summary>
    /// Gets or sets pair display settings View model.
    /// </summary>
    public PairDisplaySettingsViewModel PairDisplaySettingsVM
    {
        get
        {
            return _pairDisplaySettingsVM;
        }

        set
        {
            SetProperty(ref _pairDisplaySettingsVM, value);
        }
    }

    /// <summary>
    /// Gets or sets the root tree nodes.
    /// </summary>
    public ObservableCollection<NodeViewModel> TreeNodes
    {
        get
        {
            return _treeNodes;
        }
        set
        {
            SetProperty(ref _treeNodes, value);
        }
    }

    /// <summary>
    /// Result list that node selection and dummy expansion filter; replaced whenever a selected or
    /// expanded node has its own elements.
    /// </summary>
    private List<IInterferenceResult> _currentElements;
    private List<IParamInfo> _selectedParameters;
    private PairDisplaySettingsViewModel _pairDisplaySettingsVM;
    /// <summary>
    /// Remembered category, updated by SelectFirsNode and by each node selection.
    /// </summary>
    private AnalysisCategory _lastWantedNode = AnalysisCategory.BetweenCategory;
    private ICommand _treeNodeChangedCommand;

    public ICommand TreeNodeChangedCommand
    {
        get
        {
            if (_treeNodeChangedCommand == null)
            {
                // Created once on first read; a command parameter that is not a NodeViewModel
                // becomes null, which TreeNodeChanged ignores.
                _treeNodeChangedCommand = new RelayCommandWithRS(param => TreeNodeChanged(param as NodeViewModel));
            }

            return _treeNodeChangedCommand;
        }
        set
        {
            _treeNodeChangedCommand = value;
        }
    }

    /// <summary>
    /// Displayed string in in tree view panel "Selected number of clashes"
    /// </summary>

    public string NumberOfItemsInTree
    {
        get
        {
            return _numberOfItemsInTree;
        }
        set
        {
            SetProperty(ref _numberOfItemsInTree, value);
        }
    }

    public TreeViewModel(DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
    {
        _docH = docH;
        _taskExecutor = taskExecutor;

        _eventAggregator = eventAggregator;
        // Subscriptions are made once per instance, so expansion of any node published on this
        // aggregator reaches TreeNodeExpanded.
        _eventAggregator.GetEvent<TreeNodeExpandedEvent<NodeViewModel>>().Subscribe(TreeNodeExpanded);
        _eventAggregator.GetEvent<ShowElementsEvent>().Subscribe(ShowHideElementsByPairDisplayProperties);
    }

    /// <summary>
    /// Initializes the tree with root tree node {0} child nodes for AnalysisCategory
    /// and if {0} childs exist - subcategory nodes
    /// </summary>
    /// <param name="hub">hub - clashes in all categories</param>
    public void InitTree(InterferingItemsHub? hub, PairDisplaySettingsViewModel pairDisplaySettingsVM)
    {
        // Drops results remembered from the previous tree so selections on the new tree start from
        // the new data.
        _currentElements = new List<IInterferenceResult>();
        // A null argument keeps the settings already held.
        PairDisplaySettingsVM = pairDisplaySettingsVM ?? PairDisplaySettingsVM;

        // Cleared before anything is built, so the early return below leaves an empty tree.
        TreeNodes.Clear();

        NodeViewModel rootTreeNode = new NodeViewModel(_docH, _taskExecutor, _eventAggregator)
        {
            Name = _docH.CurrentProjectFileNameWithoutExtension,
            Guid = NodeViewModel.ProjectNodeGuid,
            Filters = new List<IFilter<IBimElement>>()
            {
                new EmptyFilter<IBimElement>()
            },
            TreeNodeElementPairs = hub?.AllInterferencePairs(),
            IsSelected = false,
            IsExpanded = true,
        };

        // With no pairs the method stops before updating the count or applying visibility
        // settings.
        if (rootTreeNode.TreeNodeElementPairs.IsEmpty())
        {
            return;
        }

        // When hub is null the count is 0, and the root is added with no category children.
        int count = hub != null
            ? rootTreeNode.TreeNodeElementPairs.Count
            : 0;

        SetCount(count);

        if (hub == null)
        {
            TreeNodes.Add(rootTreeNode);
            return;
        }

        // Each category becomes a child of the root. Its subgroups become children of that
        // category node: NoGroup results go into a dummy node directly under the category, and
        // every other subgroup gets a named node.
        foreach ((AnalysisCategory Key, Dictionary<AnalysisSubgroup, List<IInterferenceResult>> clashes) in hub.GetInterferingItems())
        {
            NodeViewModel treeNode = new NodeViewModel(_docH, _taskExecutor, _eventAggregator)
            {
                ParentNode = rootTreeNode,
                Name = EnumLocalizedAttribute.GetMultilanguageString(Key),
                Guid = Key.ToString(),
                Category = Key,
                Filters = new List<IFilter<IBimElement>>()
                {
                    new EmptyFilter<IBimElement>()
                },
                TreeNodeSubCategoryElementPairs = clashes,
                IsSelected = false,
            };

            foreach ((AnalysisSubgroup subKey, List<IInterferenceResult> subClashes) in clashes)
            {
                if (subKey==AnalysisSubgroup.NoGroup) //no groups
                {
                    // The dummy is parented to the category node and carries the ungrouped
                    // results, so expanding the category can generate children from them.
                    NodeViewModel treeNodeSubCategory = CreateLoadBySelectedParameter(treeNode);

                    treeNodeSubCategory.TreeNodeElementPairs = subClashes;
                    treeNode.TreeNodes.Add(treeNodeSubCategory);
                    continue;
                }
                    
                NodeViewModel treeNodeSub = new NodeViewModel(_docH, _taskExecutor, _eventAggregator)
                {
                    ParentNode = treeNode,
                    Name = EnumLocalizedAttribute.GetMultilanguageString(subKey),
                    Guid = subKey.ToString(),
                    SubCategory = subKey,
                    Filters = new List<IFilter<IBimElement>>()
                    {
                        new EmptyFilter<IBimElement>()
                    },
                    TreeNodeElementPairs = subClashes,
                    IsSelected = false
                };

                // A subgroup node gets a dummy child only when at least one parameter is selected;
                // otherwise it has no expandable children.
                if (_selectedParameters?.FirstOrDefault() != null)
                {
                    // Passing null leaves this dummy's ParentNode unset here, unlike the NoGroup
                    // dummy.
                    NodeViewModel loadBySelectedParameter = CreateLoadBySelectedParameter(null);
                    treeNodeSub.TreeNodes.Add(loadBySelectedParameter);
                }

                treeNode.TreeNodes.Add(treeNodeSub);
            }

            rootTreeNode.TreeNodes.Add(treeNode);
        }

        TreeNodes.Add(rootTreeNode);

        // Applies the rejected-clash visibility to the freshly built category nodes.
        ShowHideElementsByPairDisplayProperties();
    }

    /// <summary>
    /// Selects the first node in nodes tree.
    /// </summary>
    public void SelectFirsNode(AnalysisCategory preferedCategory)
    {
        if (TreeNodes.IsEmpty())
            return;

        // None keeps the previously remembered category; any other value replaces it.
        _lastWantedNode = (preferedCategory == AnalysisCategory.None)
            ? _lastWantedNode
            : preferedCategory;

        // Matches on the argument rather than the remembered category, then falls back to
        // selecting the root when no child node has that category.
        NodeViewModel? preferedNode = TreeNodes[0].TreeNodes.FindFirstExt(node => node.Category == preferedCategory);
        if (preferedNode != null) 
        {
            preferedNode.IsSelected = true;
        }
        else
        {
            TreeNodes[0].IsSelected = true;
        }
    }

    /// <summary>
    /// Sets the pair display settings.
    /// </summary>
    public void SetPairDisplaySettings(PairDisplaySettingsViewModel? settings)
    {
        PairDisplaySettingsVM = settings;
        // Assigning through the property publishes the new ordering; null settings reset it to
        // None.
        OrderTreeBy = settings?.OrderTreeBy ?? OrderByComponent.None;
    }

    private NodeViewModel CreateLoadBySelectedParameter(NodeViewModel? parent)
    {
        // Dummy nodes created here always use level 0.
        int level = 0;

        // Uses the first selected parameter, or null when none is selected.
        NodeViewModel loadBySelectedParameter = NodeViewModel.CreateDummyNode(level, _selectedParameters?.FirstOrDefault() != null
            ? _selectedParameters.ElementAt(0)
            : null, _docH, _taskExecutor, _eventAggregator);

        if (parent != null)
        {
            loadBySelectedParameter.ParentNode = parent;
        }

        return loadBySelectedParameter;
    }

    /// <summary>
    /// Clears the tree nodes.
    /// </summary>
    public void Clear()
    {
        // Guards against TreeNodes having been set to null through its setter.
        if (TreeNodes != null)
        {
            TreeNodes.Clear();
        }
    }

    private void TreeNodeExpanded(NodeViewModel treeNode)
    {
        try
        {
            Logger.WriteLine($"Tree node expanded - {treeNode.Name}");
            // Acts only when the node has children and at least one of them is a dummy; otherwise
            // the tree is left unchanged.
            if (treeNode != null && !CollectionUtils.IsNullOrEmptyIList(treeNode.TreeNodes))
            {
                if (treeNode.TreeNodes
                    .Any(x => x.IsDummy))
                {
                    Logger.WriteLine($"Tree node expanded - any dummy checked");
                    // The expanded node's own elements become the fallback list for dummies that
                    // carry none.
                    if (treeNode.TreeNodeElements?.FirstOrDefault() != null)
                    {
                        _currentElements = treeNode.TreeNodeElements;
                    }

                    // Real children are kept, and generated children are appended after them.
                    List<NodeViewModel> childs = treeNode.TreeNodes.FindAllExt(x => !x.IsDummy).ToList();

                    foreach (NodeViewModel dummyNode in treeNode.TreeNodes.FindAllExt(x => x.IsDummy).ToList())
                    {
                        // Each dummy's source is its own elements when present, else
                        // _currentElements. The source is then narrowed to results whose ordering
                        // items for OrderTreeBy include one that the expanded node Belongs to
                        // accept.
                        List<IInterferenceResult> parentClashes = dummyNode.TreeNodeElements.IsNotEmpty() ?
                                             dummyNode.TreeNodeElements
                                                            .Where(x => x.GetOrderingItems(OrderTreeBy).Any(treeNode.Belongs))
                                                            .ToList() :
                                             _currentElements
                                                 .Where(x => x.GetOrderingItems(OrderTreeBy).Any(treeNode.Belongs))
                                                 .ToList();

                        Logger.WriteLine($"Tree node expanded - generating child nodes");
                        // GenerateChildTreeNodes builds the real children from the dummy's P and
                        // the filtered results.
                        childs.AddRange(GenerateChildTreeNodes(treeNode, dummyNode.P, parentClashes.ToList()));
                    }
                    // Assigns a new collection instead of editing the old one, so no dummy remains
                    // and a second expansion does nothing.
                    treeNode.TreeNodes = new ObservableCollection<NodeViewModel>(childs);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged, and the children stay as they were unless the assignment above
            // already ran.
            Logger.WriteLine($"Tree node expanded unexpected error", ex);
        }
    }

    private void TreeNodeChanged(NodeViewModel? treeNode)
    {
        if (treeNode != null)
        {
            // A node without elements of its own is filtered against the list left by the last
            // node selected or expanded that had elements.
            if (treeNode.TreeNodeElements?.FirstOrDefault() != null)
            {
                _currentElements = treeNode.TreeNodeElements;
            }

            var elements = _currentElements
                                        .Where(x => x.GetOrderingItems(OrderTreeBy).Any(treeNode.Belongs))
                                        .ToList();

            // The caption counts only results the selected node accepts.
            SetCount(elements.Count);

            _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<List<BimElementDisplayModel>>>()
                .Publish(elements.ToBimElementDisplayModelList(OrderTreeBy));

            // Built from all current results, not only the filtered ones, so the published
            // analysis results can include more items than the caption counts.
            var analysisClashes = _currentElements.Select(x => x.AnalysisResult).ToList();

            // Remembers the most frequent category, for example A from categories A, A, B. Ties go
            // to the group seen first, and an empty list keeps the previous value.
            _lastWantedNode = analysisClashes
                                .GroupBy(x => x.Category)
                                .OrderByDescending(x => x.Count())
                                .FirstOrDefault()?.Key ?? _lastWantedNode;

            _eventAggregator.GetEvent<TreeNodeSelectedEvent<List<AnalysisResult>>>()
                    .Publish(analysisClashes);
        }
    }

    private void SetCount(int count)
    {
        // With count 5 this yields the localized caption followed by " : 5".
        NumberOfItemsInTree = $"{CutOpeningMui.GetString("globalCaptionNumberOfClashes", "Number of Clashes")} : {count}";
    }

    /// <summary>
    /// Shows or hides the elements by pair display properties.
    /// </summary>
    private void ShowHideElementsByPairDisplayProperties()
    {
        try
        {
            // Only the root's direct children, the category nodes, are checked.
            if(TreeNodes != null && TreeNodes.Count >0 && TreeNodes[0].TreeNodes != null)
            {
                foreach (NodeViewModel treeNode in TreeNodes[0].TreeNodes)
                {
                    // Nodes whose category is not a rejected one keep their current visibility.
                    if (treeNode.Category.IsRejectedElement())
                    {
                        // Runs after InitTree and on every ShowElementsEvent, so changing
                        // ShowRejectedClashes and publishing that event reapplies it.
                        treeNode.IsVisible = _pairDisplaySettingsVM.ShowRejectedClashes ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
