namespace FenteTia.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>True for a null or empty sequence.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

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

        /// <summary>The items that match, as a list; empty for a null sequence.</summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> source, Func<T, bool> match) => source?.Where(match).ToList() ?? new List<T>();

        /// <summary>The first item that matches; default when none does.</summary>
        public static T FindFirstExt<T>(this IEnumerable<T> source, Func<T, bool> match) => source == null ? default : source.FirstOrDefault(match);

        /// <summary>The items with distinct keys, the first of each key kept, in their order.</summary>
        public static List<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            return source?.Where(item => seen.Add(key(item))).ToList() ?? new List<T>();
        }

        /// <summary>Adds the items of every group of the dictionary.</summary>
        public static void AddRange<TKey, T>(this List<T> list, Dictionary<TKey, List<T>> groups)
        {
            foreach (List<T> group in groups?.Values ?? Enumerable.Empty<List<T>>())
            {
                list.AddRange(group ?? new List<T>());
            }
        }
    }
}
