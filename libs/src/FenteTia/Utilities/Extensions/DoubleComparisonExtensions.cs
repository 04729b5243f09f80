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

        /// <summary>Equal within the default tolerance.</summary>
        public static bool IsDoublesEqual(this double first, double second) => DoubleUtilities.IsDoublesEqual(first, second);

        /// <summary>Equal within the default tolerance.</summary>
        public static bool IsDoubleEqual(this double first, double second) => DoubleUtilities.IsDoublesEqual(first, second);

        /// <summary>Equal within <paramref name="tolerance"/>.</summary>
        public static bool IsDoublesEqualWithTolerance(this double first, double second, double tolerance) => DoubleUtilities.IsDoublesEqual(first, second, tolerance);

        /// <summary>Greater than or equal within the default tolerance.</summary>
        public static bool IsMoreOrEqual(this double first, double second) => DoubleUtilities.IsMoreOrEqual(first, second);

        /// <summary>The id number of the element's category; -1 for an element without one.</summary>
        public static long GetCategoryId(this Autodesk.Revit.DB.Element element) => element?.Category?.Id.Value ?? -1;
    }
}
