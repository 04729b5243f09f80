namespace FenteTia.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>The sort expression of a data view sorting by <paramref name="columns"/> in order, ascending.</summary>
        public static string GetSortString4DataView(List<string> columns) =>
            string.Join(", ", (columns ?? new List<string>()).Select(c => "[" + c.Replace("]", "\\]") + "] ASC"));
    }
}
