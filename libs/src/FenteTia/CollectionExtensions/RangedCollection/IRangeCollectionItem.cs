namespace FenteTia.CollectionExtensions.RangedCollection
{
    /// <summary>
    /// An item of an ordered list of ranges: it covers the values from <see cref="From"/> to <see cref="To"/>.
    /// </summary>
    public interface IRangeCollectionItem
    {
        double From { get; set; }

        double To { get; set; }

        /// <summary>The upper end of the range (<see cref="To"/>), as the setting searches read it.</summary>
        double UpperRangeValue { get; }
    }
}
