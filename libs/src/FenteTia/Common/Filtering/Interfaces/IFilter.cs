namespace FenteTia.Common.Filtering.Interfaces
{
    /// <summary>
    /// Decides which items of type <typeparamref name="T"/> pass.
    /// </summary>
    public interface IFilter<in T>
    {
        /// <summary>True when <paramref name="item"/> passes the filter.</summary>
        bool Belongs(T item);
    }
}
