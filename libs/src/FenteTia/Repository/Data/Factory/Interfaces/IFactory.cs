namespace FenteTia.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds a new <typeparamref name="T"/>.
    /// </summary>
    public interface IFactory<out T>
    {
        T Construct();
    }

    /// <summary>
    /// Builds a new <typeparamref name="T"/> from <typeparamref name="TArg"/>.
    /// </summary>
    public interface IFactory<out T, in TArg>
    {
        T Construct(TArg arg);
    }
}
