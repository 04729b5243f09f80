using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.UI.ParametersSelection;
using FenteTia.Common.Model;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.BimTreeCore.UI.Tools
{
    /// <summary>
    /// Shows the parameters to tick in the parameters selection window; closing it keeps the ticked ones, in the order
    /// of the list.
    /// </summary>
    public class ParametersSelectItemsShower
    {
        private readonly List<DisplayModel<IParamInfo>> _items;
        private string _title;

        private ParametersSelectItemsShower(List<DisplayModel<IParamInfo>> items)
        {
            _items = items;
        }

        /// <summary>The available parameters, and the selected ones (added where they are not available), the selected ticked.</summary>
        public static ParametersSelectItemsShower Init(List<IParamInfo> available, List<IParamInfo> selected)
        {
            List<IParamInfo> all = (available ?? new List<IParamInfo>()).Union(selected ?? new List<IParamInfo>()).ToList();
            return new ParametersSelectItemsShower(all.Select(p => new DisplayModel<IParamInfo>(p, null, p.Name) { IsSelected = selected?.Contains(p) == true }).ToList());
        }

        public ParametersSelectItemsShower Set(string title)
        {
            _title = title;
            return this;
        }

        /// <summary>The ticked parameters; null when the window was not confirmed.</summary>
        public List<IParamInfo> Show()
        {
            var viewModel = new SelectionViewModel();
            var view = new SelectParametersMainView { DataContext = viewModel, Title = _title };
            view.AvailableParametersList.AvailableParametersDatagrid.ItemsSource = _items;
            viewModel.Close += view.CloseView;
            return view.ShowDialog() == true ? _items.Where(i => i.IsSelected).Select(i => i.Value).ToList() : null;
        }

        private class SelectionViewModel : ViewModelBase
        {
        }
    }
}
