using FenteTia.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace FenteTia.CommonControls.LoadFamilies
{
    public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
    {
        /// <summary>
        /// The captions raise no change notification, so later changes do not reach the view.
        /// </summary>
        public string SelectColumnCaption { get; set; }
        public string SelectWebColumnCaption { get; set; }
        public string DisplayColumnCaption { get; set; }

        /// <summary>
        /// Последовательность элементов
        /// </summary>
        public List<SelectItemModel<T>> Items
        {
            get => _items;
            // Only replacing the list notifies. Adding to or removing from the List itself does
            // not.
            set
            {
                _items = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private List<SelectItemModel<T>> _items = new List<SelectItemModel<T>>();

        #region INotifyPropertyChanged Members

        public new event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// Interaction logic for MultiSelectItemsControl.xaml
    /// </summary>
    public partial class MultiSelectItemsControl : UserControl
    {
        public MultiSelectItemsControl()
        {
            InitializeComponent();
        }
    }
}
