using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenteTia.Common.Model;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CommonControls.UI.GetValueViews
{
    /// <summary>The choice of one of <see cref="Items"/> (preselected <see cref="SelectedItem"/>), under a label.</summary>
    public class GetValueBySelection<T> : BindableBase
    {
        private DisplayModel<T> _selectedItem;

        public List<DisplayModel<T>> Items { get; private set; }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public string ComboboxLabel { get; set; }

        public static GetValueBySelection<T> Create(List<DisplayModel<T>> items, DisplayModel<T> selected) =>
            new GetValueBySelection<T> { Items = items, SelectedItem = selected };
    }

    /// <summary>A dialog of a label and a combo box over a <see cref="GetValueBySelection{T}"/>, with OK and Cancel.</summary>
    public static class GetValueComboboxWithText
    {
        public static Window Create(object selectionViewModel)
        {
            var label = new TextBlock { Margin = new Thickness(4) };
            label.SetBinding(TextBlock.TextProperty, new Binding("ComboboxLabel"));
            var combo = new ComboBox { Margin = new Thickness(4), MinWidth = 200, DisplayMemberPath = "Name" };
            combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            combo.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedItem") { Mode = BindingMode.TwoWay });
            var window = new Window { SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen, DataContext = selectionViewModel };
            var ok = new Button { Content = "OK", MinWidth = 75, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) => window.DialogResult = true;
            var cancel = new Button { Content = "Cancel", MinWidth = 75, Margin = new Thickness(4), IsCancel = true };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel { Margin = new Thickness(6) };
            panel.Children.Add(label);
            panel.Children.Add(combo);
            panel.Children.Add(buttons);
            window.Content = panel;
            return window;
        }
    }
}
