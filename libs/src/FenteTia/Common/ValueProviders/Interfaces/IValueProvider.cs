namespace FenteTia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Computes a value of type <typeparamref name="TOut"/> from an input of type <typeparamref name="TIn"/>.
    /// </summary>
    public interface IValueProvider<in TIn, out TOut>
    {
        TOut Provide(TIn item);
    }
}
