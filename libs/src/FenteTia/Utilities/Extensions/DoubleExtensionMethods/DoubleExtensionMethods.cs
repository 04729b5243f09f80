namespace FenteTia.Utilities.Extensions.DoubleExtensionMethods
{
    /// <summary>
    /// Tolerance comparison of doubles as an extension, for code that does not import FenteTia.Utilities; it is
    /// the comparison of <see cref="DoubleUtilities.IsDoubleEqual"/>.
    /// </summary>
    public static class DoubleExtensionMethods
    {
        /// <summary>Same as <see cref="DoubleUtilities.IsDoubleEqual"/>.</summary>
        public static bool IsDoubleEqual(this double first, double second, double tolerance = DoubleUtilities.DefaultTolerance)
        {
            return DoubleUtilities.IsDoubleEqual(first, second, tolerance);
        }
    }
}
