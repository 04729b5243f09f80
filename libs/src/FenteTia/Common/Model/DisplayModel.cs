using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.Common.Model
{
    /// <summary>An item the user may select in a list.</summary>
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }
    }

    /// <summary>A value shown in a list under a name, with its id and whether it is selected.</summary>
    public class DisplayModel<T> : BindableBase, ISelectableItem
    {
        private bool _isSelected;

        public DisplayModel(T value, string id, string name)
        {
            Value = value;
            Id = id;
            Name = name;
        }

        public T Value { get; }
        public string Id { get; }
        public string Name { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public override string ToString() => Name;
    }

    public static class DisplayModelExtensions
    {
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string id, string name) => new DisplayModel<T>(value, id, name);

        /// <summary>The value shown under <paramref name="name"/>, which is also its id.</summary>
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string name) => new DisplayModel<T>(value, name, name);
    }
}
