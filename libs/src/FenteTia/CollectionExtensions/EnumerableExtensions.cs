namespace FenteTia.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>True for a null or empty sequence.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

        /// <summary>The items that match; null for a null sequence.</summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> source, Func<T, bool> match) => source?.Where(match).ToList();

        /// <summary>The first item that matches; the default for none or a null sequence.</summary>
        public static T FindFirstExt<T>(this IEnumerable<T> source, Func<T, bool> match) => source == null ? default : source.FirstOrDefault(match);

        /// <summary>Lets a dictionary entry be taken apart into its key and value.</summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }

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
