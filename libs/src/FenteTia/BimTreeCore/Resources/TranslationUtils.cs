using System.Runtime.CompilerServices;

namespace FenteTia.BimTreeCore.Resources
{
    /// <summary>Texts of the element tree library.</summary>
    public static class TranslationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "") =>
            Ac.Mui.Localization.GetString(System.Reflection.Assembly.GetExecutingAssembly(), mlCode, defaultValue);
    }
}
