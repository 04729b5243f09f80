namespace FenteTia.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>True for a null or empty sequence.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

        /// <summary>Runs <paramref name="action"/> on each item; a null sequence does nothing.</summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                return;
            }

            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
