namespace FenteTia.CollectionExtensions.RangedCollection
{
    /// <summary>
    /// Keeps a list of ranges consecutive.
    /// </summary>
    public class RangeCollectionItemsManager<T> where T : IRangeCollectionItem
    {
        /// <summary>
        /// The items ordered by <see cref="IRangeCollectionItem.To"/> (items with equal ends keep their order), each
        /// starting where the one before it ends; the first keeps its start. Null items are dropped; null gives an
        /// empty list.
        /// </summary>
        public List<T> ProcessToFromRanges(List<T> items)
        {
            if (items == null)
            {
                return new List<T>();
            }

            List<T> ordered = items.Where(i => i != null).OrderBy(i => i.To).ToList();
            for (int i = 1; i < ordered.Count; i++)
            {
                ordered[i].From = ordered[i - 1].To;
            }

            return ordered;
        }

        /// <summary>
        /// Same as <see cref="ProcessToFromRanges(List{T})"/>, the first range starting at <paramref name="firstFrom"/>.
        /// </summary>
        public List<T> ProcessToFromRanges(List<T> items, double firstFrom)
        {
            List<T> ordered = ProcessToFromRanges(items);
            if (ordered.Count > 0)
            {
                ordered[0].From = firstFrom;
            }

            return ordered;
        }
    }
}
