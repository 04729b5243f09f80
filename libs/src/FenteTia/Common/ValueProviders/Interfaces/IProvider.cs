namespace FenteTia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Supplies a value of type <typeparamref name="T"/> that needs no input.
    /// </summary>
    public interface IProvider<out T>
    {
        T Provide();
    }
}
