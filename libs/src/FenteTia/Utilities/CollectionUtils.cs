using System.Collections;

namespace FenteTia.Utilities
{
    /// <summary>
    /// Null-safe emptiness checks for collections; each can be called as a static method or as an extension.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>True for a null list or a list with no items.</summary>
        public static bool IsNullOrEmptyIList(this IList list) => list == null || list.Count == 0;

        /// <summary>True for a null sequence or a sequence with no items.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        /// <summary>True for a null collection or a collection with no items.</summary>
        public static bool IsEmpty(IEnumerable source)
        {
            if (source == null)
            {
                return true;
            }

            if (source is ICollection collection)
            {
                return collection.Count == 0;
            }

            IEnumerator enumerator = source.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}
