namespace FenteTia.Common.Processing.SingleItem
{
    /// <summary>
    /// Finds the changes of one item: <typeparamref name="TChanges"/> describes what changed in <typeparamref name="TItem"/>.
    /// </summary>
    public interface IChangesProvider<in TItem, out TChanges>
    {
        TChanges Provide(TItem item);
    }
}
