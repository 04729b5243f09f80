using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Model;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.BimTreeCore.UI.TreeOrganizerViews
{
    /// <summary>What the grouping window starts from.</summary>
    public class TreeOrganizerWithGroupingViewModelArgs
    {
        public TreeOrganizerWithGroupingViewModelArgs(List<string> selectedGroupIds, List<IParamInfo> groupingParameters, List<IParamInfo> allParameters,
            List<IParamInfo> columnParameters, List<IParamInfo> commonParameters)
        {
            SelectedGroupIds = selectedGroupIds ?? new List<string>();
            GroupingParameters = groupingParameters ?? new List<IParamInfo>();
            AllParameters = allParameters ?? new List<IParamInfo>();
            ColumnParameters = columnParameters ?? new List<IParamInfo>();
            CommonParameters = commonParameters ?? new List<IParamInfo>();
        }

        public List<string> SelectedGroupIds { get; }
        public List<IParamInfo> GroupingParameters { get; }
        public List<IParamInfo> AllParameters { get; }
        public List<IParamInfo> ColumnParameters { get; }
        public List<IParamInfo> CommonParameters { get; }
    }

    /// <summary>Items to tick, in the order they are used.</summary>
    public class SelectItemWithOrderingViewModel<T> : BindableBase
    {
        public List<DisplayModel<T>> AvailableItems { get; set; } = new List<DisplayModel<T>>();
    }

    /// <summary>
    /// The grouping of the element tree: the groups of parameters to offer (the parameters common to the categories,
    /// and all parameters) and the parameters to group by, ticked ones first in their order; the columns of the grid
    /// are not offered.
    /// </summary>
    public class TreeOrganizerWithGroupingViewModel : ViewModelBase
    {
        public const string CommonGroupId = "CommonParameters";
        public const string AllGroupId = "AllParameters";

        public TreeOrganizerWithGroupingViewModel(TreeOrganizerWithGroupingViewModelArgs args)
        {
            AvailableItems = new List<DisplayModel<List<IParamInfo>>>
            {
                new DisplayModel<List<IParamInfo>>(args.CommonParameters, CommonGroupId, Resources.TranslationUtils.GetString("labelCommonParameters", "Common parameters")),
                new DisplayModel<List<IParamInfo>>(args.AllParameters, AllGroupId, Resources.TranslationUtils.GetString("labelAllParameters", "All parameters"))
            };
            AvailableItems.ForEach(g => g.IsSelected = args.SelectedGroupIds.Contains(g.Id));
            IEnumerable<IParamInfo> offered = args.GroupingParameters
                .Concat(AvailableItems.Where(g => g.IsSelected || args.SelectedGroupIds.Count == 0).SelectMany(g => g.Value))
                .Distinct().Where(p => !args.ColumnParameters.Contains(p));
            SelectItemWithOrderingVm = new SelectItemWithOrderingViewModel<IParamInfo>
            {
                AvailableItems = offered.Select(p => new DisplayModel<IParamInfo>(p, null, p.Name) { IsSelected = args.GroupingParameters.Contains(p) }).ToList()
            };
        }

        /// <summary>The groups of parameters offered.</summary>
        public List<DisplayModel<List<IParamInfo>>> AvailableItems { get; }

        public SelectItemWithOrderingViewModel<IParamInfo> SelectItemWithOrderingVm { get; }
    }

    /// <summary>The grouping window: the parameters to tick, and OK.</summary>
    public class TreeOrganizerMainViewWithGrouping : Window
    {
        public TreeOrganizerMainViewWithGrouping()
        {
            var grid = new DataGrid { AutoGenerateColumns = false };
            grid.Columns.Add(new DataGridCheckBoxColumn { Binding = new Binding(nameof(DisplayModel<IParamInfo>.IsSelected)) });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding(nameof(DisplayModel<IParamInfo>.Name)), IsReadOnly = true });
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding($"{nameof(TreeOrganizerWithGroupingViewModel.SelectItemWithOrderingVm)}.{nameof(SelectItemWithOrderingViewModel<IParamInfo>.AvailableItems)}"));
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (s, e) => ((ViewModelBase)DataContext).CloseView(true);
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(grid);
            Content = panel;
        }

        public void CloseView(bool result)
        {
            DialogResult = result;
            Close();
        }
    }
}
