/*
 * Returns a localized string for a code, resolved against this assembly's resources through
 * Ac.Mui.Localization.
 */
using System.Runtime.CompilerServices;
using System.Reflection;

namespace FenteTia.CutOpening.Mui
{
    public static class CutOpeningMui
    {
        /// <summary>
        /// Not inlined, so GetExecutingAssembly reports this assembly rather than a caller's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "")
        {
            return Ac.Mui.Localization.GetString(Assembly.GetExecutingAssembly(), mlCode, defaultValue);
        }
    }
}
