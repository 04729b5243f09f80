/*
 * Generic base for a view model that edits an ordered list of range items, with commands to add,
 * delete, duplicate and reorder the selected item. Each edit copies the list, changes the copy and
 * publishes it by assigning a new collection to Items. The Items setter moves the item-change
 * handler to the new collection and notifies both Items and the derived alias. When any item's To
 * changes, the whole list runs through ProcessToFromRanges and is published again. Derived classes
 * supply items through the two InitNewItem overloads, and the command actions discard any
 * exception they hit.
 */
using FenteTia.CollectionExtensions.RangedCollection;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;


namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// T must expose range and insulation data through IRangeItemWithInsulation and raise
    /// PropertyChanged so the collection can report item edits.
    /// </summary>
    public abstract class RangeItemsBaseViewModel<T> : BindableBase where T : IRangeItemWithInsulation, INotifyPropertyChanged
    {
        private bool _showNotificationCircle;

        [XmlIgnore]
        protected RangeCollectionItemsManager<T> _rangeCollectionItemsManager = new RangeCollectionItemsManager<T>();
        /// <summary>
        /// Created with the instance so a derived constructor can subscribe to it before any
        /// replacement through Items.
        /// </summary>
        protected ObservableCollectionWithItemChangeEvent<T> _items = new ObservableCollectionWithItemChangeEvent<T>();

        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get { return _showNotificationCircle; }
            set { SetProperty(ref _showNotificationCircle, value); }
        }

        [XmlIgnore]
        public RangeCollectionItemsManager<T> RangeItemsManager => _rangeCollectionItemsManager;

        #region prop and ctor

        [XmlIgnore]
        public ObservableCollectionWithItemChangeEvent<T> Items
        {
            get { return _items; }
            set
            {
                // Order matters: notify first, then let the derived class raise its alias
                // property, then hook item changes. The handler on the previous collection is
                // removed first.
                if (_items != null)
                {
                    _items.ItemPropertyChanged -= Items_ItemPropertyChanged;
                }
                SetProperty(ref _items, value);
                ItemsPropertyChanged();
                _items.ItemPropertyChanged += Items_ItemPropertyChanged;
            }
        }
        #endregion prop and ctor



        protected virtual void ItemsPropertyChanged()
        {

        }

        /// <summary>
        /// Only a "To" change triggers processing; edits to other properties leave the list as it
        /// is. The processed list is published through Items, so the handler follows the new
        /// collection.
        /// </summary>
        protected void Items_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName) && e.PropertyName == "To")
            {
                if (Items == null)
                {
                    Items = new ObservableCollectionWithItemChangeEvent<T>();
                }

                if (Items.Count > 0)
                {
                    var mergedWithTo = _rangeCollectionItemsManager.ProcessToFromRanges(Items.ToList());
                    Items = new ObservableCollectionWithItemChangeEvent<T>(mergedWithTo);
                }
            }
        }

        #region commands
        [XmlIgnore]
        private ICommand _new;

        [XmlIgnore]
        public ICommand New
        {
            get
            {
                // Created once on first access. A command parameter that is not a
                // DoubleOpeningShapeDocument becomes null, and AddNewItem then does nothing.
                return _new ?? (_new = new RelayCommandWithRS(param => AddNewItem(param as DoubleOpeningShapeDocument)));
            }
            set
            {
                _new = value;
            }
        }


        [XmlIgnore]
        private ICommand _delete;

        [XmlIgnore]
        public ICommand Delete
        {
            get
            {
                // Delete, Duplicate, MoveDown and MoveUp are enabled only while some item is
                // selected.
                return _delete ?? (_delete = new RelayCommandWithRS(param => RemoveItem(), param => IsAnySelected()));
            }
            set
            {
                _delete = value;
            }
        }

        [XmlIgnore]
        private ICommand _duplicate;

        [XmlIgnore]
        public ICommand Duplicate
        {
            get
            {
                return _duplicate ?? (_duplicate = new RelayCommandWithRS(param => DuplicateItem(), param => IsAnySelected()));
            }
            set
            {
                _duplicate = value;
            }
        }

        [XmlIgnore]
        private ICommand _moveDown;

        [XmlIgnore]
        public ICommand MoveDown
        {
            get
            {
                return _moveDown ?? (_moveDown = new RelayCommandWithRS(param => MoveItemDown(), param => IsAnySelected()));
            }
            set
            {
                _moveDown = value;
            }
        }

        [XmlIgnore]
        private ICommand _moveUp;

        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                return _moveUp ?? (_moveUp = new RelayCommandWithRS(param => MoveItemUp(), param => IsAnySelected()));
            }
            set
            {
                _moveUp = value;
            }
        }

        /// <summary>
        /// Appends the derived class's new item without range processing. The base InitNewItem
        /// returns default(T), so a derived class must override it for this to add a usable item.
        /// </summary>
        protected virtual void AddNewItem(DoubleOpeningShapeDocument doubleOpeningShape)
        {
            try
            {
                if (doubleOpeningShape != null && doubleOpeningShape.Doc != null)
                {
                    if (Items == null)
                    {
                        Items = new ObservableCollectionWithItemChangeEvent<T>();
                    }

                    var items = Items.ToList();

                    items.Add(InitNewItem(doubleOpeningShape));

                    Items = new ObservableCollectionWithItemChangeEvent<T>(items);
                }
            }
            catch
            {
                return;
            }
        }

        protected virtual T InitNewItem(DoubleOpeningShapeDocument doubleOpeningShape)
        {
            return default(T);
        }

        /// <summary>
        /// Removes every selected item, not just the first. Ranges are processed again only if
        /// items remain, and an empty result is published as an empty collection.
        /// </summary>
        protected virtual void RemoveItem()
        {
            try
            {
                if (Items != null && Items.Count > 0)
                {
                    var items = Items.ToList();

                    items.RemoveAll(x => x.IsSelected);
                    if (items.Count > 0)
                    {
                        items = _rangeCollectionItemsManager.ProcessToFromRanges(items);
                    }

                    Items = new ObservableCollectionWithItemChangeEvent<T>(items);
                }
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Only the first selected item is copied. Both branches place the copy directly after it,
        /// at the end when the source is last.
        /// </summary>
        protected virtual void DuplicateItem()
        {
            try
            {
                var items = Items.ToList();

                var selected = items.FirstOrDefault(x => x.IsSelected);

                if (selected != null)
                {
                    int index = items.IndexOf(selected);

                    T newItem = InitNewItem(selected);

                    if (index + 1 == items.Count)
                    {
                        items.Add(newItem);
                    }
                    else
                    {
                        index++;
                        items.Insert(index, newItem);
                    }

                    Items = new ObservableCollectionWithItemChangeEvent<T>(items);
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// The base version returns the same instance, so without an override the list would hold
        /// that object twice.
        /// </summary>
        protected virtual T InitNewItem(T item)
        {
            return item;
        }

        /// <summary>
        /// Swaps the first selected item with the next one; at the last position nothing changes.
        /// Reordering does not run range processing.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                if (Items != null && Items.Count > 0)
                {
                    var items = Items.ToList();

                    var selected = items.FirstOrDefault(x => x.IsSelected);

                    if (selected != null)
                    {
                        int index = items.IndexOf(selected);

                        int downIndex = index + 1;

                        if (downIndex < items.Count)
                        {
                            var saveRulle = items[downIndex];
                            items[downIndex] = items[index];
                            items[index] = saveRulle;

                            Items = new ObservableCollectionWithItemChangeEvent<T>(items);
                        }
                    }
                }
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Mirror of MoveItemDown: downIndex here is the previous position, and the first item
        /// cannot move up.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                if (Items != null && Items.Count > 0)
                {
                    var items = Items.ToList();

                    var selected = items.FirstOrDefault(x => x.IsSelected);

                    if (selected != null)
                    {
                        int index = items.IndexOf(selected);

                        int downIndex = index - 1;

                        if (downIndex >= 0)
                        {
                            var saveRulle = items[downIndex];
                            items[downIndex] = items[index];
                            items[index] = saveRulle;

                            Items = new ObservableCollectionWithItemChangeEvent<T>(items);
                        }
                    }
                }
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// The parameter is unused and only fits the CanExecute delegate; a null Items throws
        /// inside the try and yields false.
        /// </summary>
        public bool IsAnySelected(object command = null)
        {
            try
            {
                if ((Items.Any(x => x.IsSelected)))
                {
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }
        #endregion commands


    }
}
