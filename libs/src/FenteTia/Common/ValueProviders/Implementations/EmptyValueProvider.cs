using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.Common.ValueProviders.Implementations
{
    /// <summary>Reads nothing (the default value) and writes nothing.</summary>
    public class EmptyValueProvider<TItem, TCarrier, TValue> : IValueGeterAndSetter<TItem, TCarrier, TValue>
    {
        public TValue Provide(TItem item) => default;
        public bool SetValue(TItem item, TValue value) => false;
        public IValueProvider<TItem, TCarrier> ParameterProvider { get; set; }
    }
}
