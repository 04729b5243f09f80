/*
 * Defines a user control for choosing the order of an output, with a caption text exposed as a
 * bindable property.
 */
using System.Windows;
using System.Windows.Controls;
using AcMUI = Ac.Mui;

namespace FenteTia.CommonControls.UI.Ordering
{
    /// <summary>
    /// Control used to choose the order of an output.
    /// </summary>
    public partial class OrderByView : UserControl
    {
        /// <summary>
        /// The default caption is fetched once, when the class is initialized, and is shared by
        /// every instance until one sets its own value.
        /// </summary>
        public static readonly DependencyProperty OrderByLabelProperty = DependencyProperty.Register("OrderByLabel", typeof(string), typeof(OrderByView), new PropertyMetadata(AcMUI.Localization.GetString("labelOrderBy", "Order by:")));

        /// <summary>
        /// WPF bindings and XAML set the property directly, bypassing this wrapper, so it should
        /// hold no extra logic.
        /// </summary>
        public string OrderByLabel
        {
            get { return (string)GetValue(OrderByLabelProperty); }
            set { SetValue(OrderByLabelProperty, value); }
        }

        public OrderByView()
        {
            InitializeComponent();
        }
    }
}
