namespace FenteTia.Utilities
{
    /// <summary>
    /// Comparisons of doubles within a tolerance, so that rounding noise of computed lengths (in feet) does not count
    /// as a difference. Each can be called as a static method or as an extension of the first value.
    /// </summary>
    public static class DoubleUtilities
    {
        /// <summary>Tolerance used when the caller gives none.</summary>
        public const double DefaultTolerance = 1.0e-6;

        /// <summary>True when <paramref name="first"/> and <paramref name="second"/> differ by no more than <paramref name="tolerance"/>.</summary>
        public static bool IsDoublesEqual(this double first, double second, double tolerance = DefaultTolerance)
        {
            return Math.Abs(first - second) <= tolerance;
        }

        /// <summary>Same as <see cref="IsDoublesEqual"/>.</summary>
        public static bool IsDoubleEqual(this double first, double second, double tolerance = DefaultTolerance)
        {
            return IsDoublesEqual(first, second, tolerance);
        }

        /// <summary>True when <paramref name="first"/> is greater than <paramref name="second"/> or equal to it within <paramref name="tolerance"/>.</summary>
        public static bool IsMoreOrEqual(this double first, double second, double tolerance = DefaultTolerance)
        {
            return first > second || IsDoublesEqual(first, second, tolerance);
        }
    }
}
