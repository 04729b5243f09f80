using System.ComponentModel;
using FenteTia.Common.Model;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CommonControls.UI.ItemsSelection
{
    /// <summary>Which selection list changed: the name of the property that holds it.</summary>
    public class SimpleMultiSelectionChangedArgs
    {
        public string PropertyName { get; set; }
    }

    /// <summary>
    /// A list of items to tick, under a column name; when an item is ticked or unticked the action set by
    /// <see cref="SetEventOnSelectionChange"/> is told which list changed. With <see cref="OnlyOneItem"/>, ticking one
    /// unticks the others.
    /// </summary>
    public class SimpleMultiSelectionViewModel<T> : BindableBase where T : ISelectableItem, INotifyPropertyChanged
    {
        private readonly string _propertyName;
        private Action<SimpleMultiSelectionChangedArgs> _onSelectionChange;
        private bool _changing;

        public SimpleMultiSelectionViewModel(IEventAggregator eventAggregator, List<T> items, string propertyName, string columnName)
        {
            Items = items;
            _propertyName = propertyName;
            ColumnName = columnName;
            Items.ForEach(i => i.PropertyChanged += ItemPropertyChanged);
        }

        public List<T> Items { get; }
        public string ColumnName { get; }
        public bool OnlyOneItem { get; set; }

        public List<T> SelectedItems => Items.Where(i => i.IsSelected).ToList();

        public SimpleMultiSelectionViewModel<T> SetEventOnSelectionChange(Action<SimpleMultiSelectionChangedArgs> onSelectionChange)
        {
            _onSelectionChange = onSelectionChange;
            return this;
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ISelectableItem.IsSelected) || _changing)
            {
                return;
            }

            if (OnlyOneItem && ((T)sender).IsSelected)
            {
                _changing = true;
                Items.Where(i => !ReferenceEquals(i, sender)).ToList().ForEach(i => i.IsSelected = false);
                _changing = false;
            }

            OnPropertyChanged(nameof(SelectedItems));
            _onSelectionChange?.Invoke(new SimpleMultiSelectionChangedArgs { PropertyName = _propertyName });
        }
    }
}
