using FenteTia.Common.Filtering.Interfaces;

namespace FenteTia.Common.Filtering.Implementations
{
    /// <summary>
    /// The filter that sets no condition: every item passes.
    /// </summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public bool Belongs(T item) => true;
    }
}
