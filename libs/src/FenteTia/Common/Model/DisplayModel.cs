namespace FenteTia.Common.Model
{
    /// <summary>A value with the name it is shown under.</summary>
    public class DisplayModel<T>
    {
        public DisplayModel(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public T Value { get; }

        public override string ToString() => Name;
    }

    public static class DisplayModelExtensions
    {
        public static DisplayModel<T> ToDisplayModel<T>(this T value, string name) => new DisplayModel<T>(name, value);
    }
}
