using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FenteTia.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection that also reports property changes of its items: <see cref="ItemPropertyChanged"/> is
    /// raised, with the item as sender, whenever an item that notifies property changes changes. Items are followed
    /// from the moment they are added until they are removed.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
            foreach (T item in this)
            {
                Follow(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Follow(item);
        }

        protected override void SetItem(int index, T item)
        {
            Unfollow(this[index]);
            base.SetItem(index, item);
            Follow(item);
        }

        protected override void RemoveItem(int index)
        {
            Unfollow(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                Unfollow(item);
            }

            base.ClearItems();
        }

        private void Follow(T item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void Unfollow(T item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged -= OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
