/*
 * Maps three English property group names to localized labels when the interface language is not
 * English; in English, or for any other name, the input comes back unchanged.
 */
using System.Text;

namespace FenteTia.Revit.Extentions.Common.Controls
{
    public class ListViewFieldsTranslation
    {
        public static string TranslateGroupField(string value)
        {
            // The language code must be exactly "en", so a code like "en-US" goes on to the
            // lookups.
            if (Ac.Mui.Localization.Language == "en")
                return value;

            if (value == "Identity Data")
                return Ac.Mui.Localization.GetString("labelIdentityData", "Identity Data.");
            if (value == "Other")
                return Ac.Mui.Localization.GetString("labelOther", "Other.");
            if (value == "Graphics")
                return Ac.Mui.Localization.GetString("labelGraphics", "Graphics.");
            return value;
        }
    }
}
