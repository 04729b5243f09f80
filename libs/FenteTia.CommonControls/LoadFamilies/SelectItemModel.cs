using System.ComponentModel;

namespace FenteTia.CommonControls.LoadFamilies
{
    /// <summary>
    /// Marks an item for loading from the local library or from the web. At most one of the two
    /// flags is true.
    /// </summary>
    public class SelectItemModel<T> : INotifyPropertyChanged
    {
        #region IsSelected Property

        private T _item;
        bool _isSelectedLoad;
        bool _isSelectedWebLoad;
        public SelectItemModel()
        {
        }

        public bool IsSelectedLoad
        {
            get
            {
                return _isSelectedLoad;
            }
            set
            {
                // Setting true clears the web flag. Setting false leaves it unchanged.
                if (value)
                {
                    _isSelectedLoad = value;
                    _isSelectedWebLoad = false;
                }
                else
                {
                    _isSelectedLoad = value;
                }
                // Both names are raised because either flag may have changed.
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }

        public bool IsSelectedWebLoad
        {
            get
            {
                return _isSelectedWebLoad;
            }
            set
            {
                // Mirrors IsSelectedLoad: setting true clears the local flag.
                if (value)
                {
                    _isSelectedLoad = false;
                    _isSelectedWebLoad = value;
                }
                else
                {
                    _isSelectedWebLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }

        public T Item
        {
            get
            {
                return _item;
            }
            // Raises no change notification, so a new Item is not seen by bindings.
            set
            {
                _item = value;
            }
        }

        public SelectItemModel(T item, bool isSelectedLoad, bool isSelectedWebLoad)
        {
            // Order matters: when both arguments are true, the web flag is set last and wins, so
            // the item ends up marked for web loading only.
            IsSelectedLoad = isSelectedLoad;
            IsSelectedWebLoad = isSelectedWebLoad;

            Item = item;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="name">Имя свойства</param>  
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
