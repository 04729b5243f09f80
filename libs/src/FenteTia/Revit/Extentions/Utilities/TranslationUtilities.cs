using FenteTia.Revit.Extentions.Common.Enums;

namespace FenteTia.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        /// <summary>The text of <paramref name="key"/> in the current language, from the loaded modules' string tables.</summary>
        public static string GetText(string key, string defaultValue) => Ac.Mui.Localization.GetString(key, defaultValue);

        /// <summary>The localized text of <paramref name="key"/>; the key itself when it has none.</summary>
        public static string GetMessageText(string key) => Ac.Mui.Localization.GetString(key, key);

        /// <summary>The text to show for a value in the current language: an enum value's description, else the value's text.</summary>
        public static string GetMultilanguageString(object value) =>
            value is Enum e ? e.GetDescription() : value?.ToString() ?? string.Empty;

        /// <summary>The text to show for an enum value in the current language: its description, else its name.</summary>
        public static string GetMultilanguageString(this Enum value) => GetMultilanguageString((object)value);
    }
}
