namespace FenteTia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Reads a value of <typeparamref name="TValue"/> from an item and writes it back through the carrier
    /// <typeparamref name="TCarrier"/> (such as a parameter) that <see cref="ParameterProvider"/> finds on the item.
    /// </summary>
    public interface IValueGeterAndSetter<TItem, TCarrier, TValue> : IValueProvider<TItem, TValue>
    {
        /// <summary>False when nothing was written.</summary>
        bool SetValue(TItem item, TValue value);
        IValueProvider<TItem, TCarrier> ParameterProvider { get; set; }
    }
}
