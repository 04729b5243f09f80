using System.Globalization;

namespace FenteTia.Utilities
{
    /// <summary>
    /// Texts in the formats of the current culture.
    /// </summary>
    public static class RegionUtils
    {
        /// <summary><paramref name="date"/> in the short date format of the current culture.</summary>
        public static string GetDateInCurrentShortDateFormate(DateTime date)
        {
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }
    }
}
