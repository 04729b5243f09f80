namespace FenteTia.CollectionExtensions.RangedCollection
{
    /// <summary>
    /// An item of a list view that can be selected.
    /// </summary>
    public interface ISelectedItemVM
    {
        bool IsSelected { get; set; }
    }
}
