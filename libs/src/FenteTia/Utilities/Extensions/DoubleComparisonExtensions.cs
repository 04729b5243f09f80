namespace FenteTia.Utilities.Extensions
{
    /// <summary>
    /// Ordering comparisons of doubles with the tolerance of <see cref="DoubleUtilities"/>: two values within the
    /// tolerance count as equal.
    /// </summary>
    public static class DoubleComparisonExtensions
    {
        /// <summary>True when <paramref name="first"/> is less than <paramref name="second"/> and not equal to it within the tolerance.</summary>
        public static bool IsLessAndNotEqual(this double first, double second, double tolerance = DoubleUtilities.DefaultTolerance)
        {
            return first < second && !DoubleUtilities.IsDoublesEqual(first, second, tolerance);
        }

        /// <summary>True when <paramref name="first"/> is less than <paramref name="second"/> or equal to it within the tolerance.</summary>
        public static bool IsLessOrEqual(this double first, double second, double tolerance = DoubleUtilities.DefaultTolerance)
        {
            return first < second || DoubleUtilities.IsDoublesEqual(first, second, tolerance);
        }

        /// <summary>True when <paramref name="first"/> is greater than <paramref name="second"/> and not equal to it within the tolerance.</summary>
        public static bool IsMoreAndNotEqual(this double first, double second, double tolerance = DoubleUtilities.DefaultTolerance)
        {
            return first > second && !DoubleUtilities.IsDoublesEqual(first, second, tolerance);
        }
    }
}
