using FenteTia.BimTreeCore.UI.Events;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Common.Excecutors.Interfaces;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Filtering.Interfaces;
using Autodesk.Revit.DB.Structure;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.UI.ViewModels.NavigationTree
{
    /// <summary>
    /// List node as part of navigation tree 
    /// </summary>
    public class NodeViewModel : BindableBase
    {

        #region Public properties and fields

        /// <summary>
        /// Flag if <see cref="NodeViewModel"/> is a dummy and used for treeview performance
        /// </summary>
        public bool IsDummy { get; set;}

        /// <summary>
        /// Parameter reference
        /// </summary>
        public IParamInfo P { get; set; }
        /// <summary>
        /// Name of node
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Guid of node
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// Analysis category of node group
        /// </summary>
        public AnalysisCategory Category { get; set; }

        /// <summary>
        /// Analysis subgroup of node
        /// </summary>
        public AnalysisSubgroup SubCategory { get; set; }
        /// <summary>
        /// Subscription Filters
        /// </summary>
        public List<IFilter<IBimElement>> Filters { get; set; }
        /// <summary>
        /// Parent node reference
        /// </summary>
        NodeViewModel _parentNode;
        /// <summary>
        /// ParentCategory is recomputed on each read and raises no change notification of its own
        /// when the parent changes.
        /// </summary>
        public NodeViewModel ParentNode
        {
            get => _parentNode;
            set => SetProperty(ref _parentNode, value);
        }

        /// <summary>
        /// List of child nodes
        /// </summary>
        ObservableCollection<NodeViewModel> _treeNodes = new ObservableCollection<NodeViewModel>();
        public ObservableCollection<NodeViewModel> TreeNodes
        {
            get => _treeNodes;
            set => SetProperty(ref _treeNodes, value);
        }


        /// <summary>
        /// Is node visible
        /// </summary>
        Visibility _isVisible;
        public Visibility IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        /// <summary>
        /// Is node selected
        /// </summary>
        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Is node expanded
        /// </summary>
        bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                SetProperty(ref _isExpanded, value);
                // Publishes on every set, including collapse and repeats of the same value.
                // Subscribers receive the node itself and must read IsExpanded to tell the
                // direction.
                _eventAggregator.GetEvent<TreeNodeExpandedEvent<NodeViewModel>>()
                                .Publish(this);
            }
        }

        /// <summary>
        /// Level of node
        /// </summary>
        public int Level { get; set; } = -1;

        /// <summary>
        /// List of <see cref="IInterferenceResult"/> contained by this node
        /// </summary>
        public List<IInterferenceResult> TreeNodeElements =>
            TreeNodeSubCategoryElementPairs != null ?
            TreeNodeSubCategoryElementPairs.SelectMany(x => x.Value).ToList() :
            TreeNodeElementPairs;

        /// <summary>
        /// Dictionary of <see cref="IInterferenceResult"/> contained by this node.
        /// Dictionary key specifies <see cref="AnalysisSubgroup"/> and
        /// value specifies list of <see cref="IInterferenceResult"/> contained by this node
        /// within that <see cref="AnalysisSubgroup"/>.
        /// </summary>
        Dictionary<AnalysisSubgroup, List<IInterferenceResult>> _treeNodeSubCategoryElementPairs;
        /// <summary>
        /// When this dictionary is non-null, TreeNodeElements flattens its lists and ignores
        /// TreeNodeElementPairs. For example, {A:[r1], B:[r2,r3]} gives three results. An empty
        /// dictionary gives an empty list even if TreeNodeElementPairs has items.
        /// </summary>
        public Dictionary<AnalysisSubgroup, List<IInterferenceResult>> TreeNodeSubCategoryElementPairs
        {
            get => _treeNodeSubCategoryElementPairs;
            set => SetProperty(ref _treeNodeSubCategoryElementPairs, value);
        }

        /// <summary>
        /// List of <see cref="IInterferenceResult"/> contained by this node
        /// </summary>
        List<IInterferenceResult> _treeNodeElementPairs;
        /// <summary>
        /// Read only when the subgroup dictionary is null. If this list is also null,
        /// TreeNodeElements returns null.
        /// </summary>
        public List<IInterferenceResult> TreeNodeElementPairs
        {
            get => _treeNodeElementPairs;
            set => SetProperty(ref _treeNodeElementPairs, value);
        }

        /// <summary>
        /// If this node has a parent, it returns the category of the parent node by recursive method
        /// otherwise it just return its category
        /// </summary>
        public AnalysisCategory ParentCategory
        {
            get
            {
                // Climbs until it reaches a node with no parent or a node whose parent is the
                // project node, and returns that node's category. For example, in project >
                // A(category X) > B > C, node C returns X. A cycle in ParentNode would recurse
                // without end.
                if (ParentNode != null && ParentNode.Guid != ProjectNodeGuid)
                {
                    return ParentNode.ParentCategory;
                }
                else
                {
                    return this.Category;
                }
            }
        }

        #endregion Public properties and fields

        #region Private fields

        DocumentContainer _docH;
        IExecutor<Action> _taskExecutor;
        IEventAggregator _eventAggregator;
        #endregion Private fields

        #region Construction
        /// <summary>
        /// Every node, dummies included, needs the aggregator, because the IsExpanded setter
        /// publishes through it.
        /// </summary>
        public NodeViewModel(DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            SubscribeEvents();
        }
        #endregion Construction

        #region Private methods

        private void SubscribeEvents()
        {
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Determines if node fulfils all filter condition as passes through chain of filters
        /// </summary>
        /// <param name="item"> item being Filtered</param>
        /// <returns> true/false </returns>
        public bool Belongs(IBimElement item)
        {
            // With null filters the node claims no element. An empty filter list accepts every
            // element, because All over an empty list is true.
            if (Filters == null)
                return false;

            return Filters.All(f => f.Belongs(item));
        }

        public void Reset()
        { 
        }
        /// <summary>
        /// Creates dummy instance of <see cref="NodeViewModel"/> with just required node properties for expanding node in data virtualized tree
        /// </summary>
        /// <param name="level"> The level in <see cref="NodeViewModel"/> hierarchy the node belongs to </param>
        /// <param name="p"> <see cref="IParamInfo"/> in the tree item </param>
        /// <returns></returns>
        public static NodeViewModel CreateDummyNode(int level, IParamInfo p, DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
        {
            // Placeholder node named with the localized loading label plus an ellipsis. It has no
            // filters, so Belongs always returns false for it.
            return new NodeViewModel(docH, taskExecutor, eventAggregator)
            {
                IsDummy = true,
                Name = CutOpeningMui.GetString("labelLoading", "Loading") + "...",
                Level = level,
                P = p
            };
        }

        #endregion Public methods

        #region Static

        /// <summary>
        /// Hardcoded value identifying project <see cref="NodeViewModel"/> by guid
        /// </summary>
        public static string ProjectNodeGuid = "94E141A7-5A46-487E-8FDE-F7C3690E9B8C";

        #endregion Static
    }
}
