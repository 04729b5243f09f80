namespace FenteTia.Common.ValueCopier
{
    /// <summary>
    /// Copies values from <typeparamref name="TSource"/> onto <typeparamref name="TTarget"/>; returns whether the copy was done.
    /// </summary>
    public interface IValueCopier<in TSource, in TTarget>
    {
        bool Copy(TSource source, TTarget target);
    }
}
