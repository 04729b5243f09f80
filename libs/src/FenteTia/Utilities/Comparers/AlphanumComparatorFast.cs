namespace FenteTia.Utilities.Comparers
{
    /// <summary>
    /// Natural ("alphanumeric") order of the text of items: runs of digits compare by their number, other runs by
    /// text, so "A2" sorts before "A10". Null items sort first.
    /// </summary>
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly bool _ignoreCase;

        /// <param name="ignoreCase">Whether letters compare without regard to case.</param>
        public AlphanumComparatorFast(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
        }

        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            if (s1 == null || s2 == null)
            {
                return s1 == null ? (s2 == null ? 0 : -1) : 1;
            }

            int i1 = 0;
            int i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = ReadChunk(s1, ref i1);
                string chunk2 = ReadChunk(s2, ref i2);
                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    result = CompareNumbers(chunk1, chunk2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string ReadChunk(string s, ref int index)
        {
            int start = index;
            bool digits = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digits)
            {
                index++;
            }

            return s.Substring(start, index - start);
        }

        private static int CompareNumbers(string n1, string n2)
        {
            string t1 = n1.TrimStart('0');
            string t2 = n2.TrimStart('0');
            if (t1.Length != t2.Length)
            {
                return t1.Length.CompareTo(t2.Length);
            }

            int result = string.CompareOrdinal(t1, t2);
            return result != 0 ? result : n1.Length.CompareTo(n2.Length);
        }
    }
}

namespace FenteTia.Utilities.Comparers
{
    /// <summary>The natural order of <see cref="AlphanumComparatorFast{T}"/>, letters compared without regard to case.</summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : AlphanumComparatorFast<T>
    {
        public AlphanumComparatorIvariantCultureInfo() : base(true)
        {
        }
    }
}
