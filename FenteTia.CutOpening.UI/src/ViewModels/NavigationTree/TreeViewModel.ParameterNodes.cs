using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.UI.Extentions;
using FenteTia.Utilities.Comparers;

namespace FenteTia.CutOpening.UI.ViewModels.NavigationTree;

/// <summary>The nodes made when a node is expanded: one per value of the grouping parameter of its level.</summary>
public partial class TreeViewModel
{
    /// <summary>
    /// The children of <paramref name="parent"/>: the clashes grouped by the value of <paramref name="p"/> on their
    /// ordering items, in natural order of the values; each child keeps its parent's filters and its own value, and
    /// holds a placeholder for the next grouping parameter, if there is one.
    /// </summary>
    private IEnumerable<NodeViewModel> GenerateChildTreeNodes(NodeViewModel parent, IParamInfo p, List<IInterferenceResult> clashes)
    {
        if (p == null)
        {
            yield break;
        }

        int level = _selectedParameters?.IndexOf(p) ?? -1;
        IParamInfo next = level >= 0 && level + 1 < _selectedParameters.Count ? _selectedParameters[level + 1] : null;
        foreach (IGrouping<string, IInterferenceResult> group in clashes
                     .GroupBy(c => c.GetOrderingItems(OrderTreeBy).Select(e => ValueOf(p, e)).FirstOrDefault(v => v != null) ?? string.Empty)
                     .OrderBy(g => g.Key, new AlphanumComparatorIvariantCultureInfo<string>()))
        {
            var node = new NodeViewModel(_docH, _taskExecutor, _eventAggregator)
            {
                ParentNode = parent,
                Name = group.Key,
                Guid = $"{parent.Guid}/{p.Name}={group.Key}",
                Category = parent.Category,
                SubCategory = parent.SubCategory,
                Level = level,
                P = p,
                Filters = (parent.Filters ?? new List<IFilter<IBimElement>>()).Append(new ParameterValueFilter(p, group.Key)).ToList(),
                TreeNodeElementPairs = group.ToList()
            };
            if (next != null)
            {
                node.TreeNodes.Add(NodeViewModel.CreateDummyNode(level + 1, next, _docH, _taskExecutor, _eventAggregator));
            }

            yield return node;
        }
    }

    private static string ValueOf(IParamInfo p, IBimElement element)
    {
        try
        {
            return element == null ? null : p[element, true, true, true]?.ToString();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Elements whose value of the parameter reads as the node's value.</summary>
    private class ParameterValueFilter : IFilter<IBimElement>
    {
        private readonly IParamInfo _parameter;
        private readonly string _value;

        public ParameterValueFilter(IParamInfo parameter, string value)
        {
            _parameter = parameter;
            _value = value;
        }

        public bool Belongs(IBimElement item) => (ValueOf(_parameter, item) ?? string.Empty) == _value;
    }
}
