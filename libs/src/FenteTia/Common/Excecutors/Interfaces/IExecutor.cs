namespace FenteTia.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs tasks of type <typeparamref name="T"/> in the host's API context (through an external event), for
    /// modeless windows that may not change the model themselves.
    /// </summary>
    public interface IExecutor<in T> : IDisposable
    {
        void ExecuteWithExternalEvent(T task);
    }
}
