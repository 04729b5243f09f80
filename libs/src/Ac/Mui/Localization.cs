using System.Collections.Concurrent;
using System.Reflection;
using System.Resources;

namespace Ac.Mui
{
    /// <summary>
    /// Translated texts of a module: each module embeds one string table whose manifest name ends in "MuiResource".
    /// </summary>
    public static class Localization
    {
        private static readonly ConcurrentDictionary<Assembly, ResourceManager> Managers = new ConcurrentDictionary<Assembly, ResourceManager>();

        /// <summary>
        /// Interface language (a culture name such as "en"); texts are read in this language. Null or empty reads the
        /// texts of the current UI culture.
        /// </summary>
        public static string Language { get; set; }

        /// <summary>When set, texts are given as their keys (to see which key a text comes from).</summary>
        public static bool DebugMode { get; set; }

        /// <summary>
        /// Reads the text of <paramref name="key"/> from the module's string table; a key the table lacks, or a module
        /// without one, gives <paramref name="defaultValue"/>.
        /// </summary>
        public static string GetString(Assembly assembly, string key, string defaultValue = "")
        {
            ResourceManager manager = Managers.GetOrAdd(assembly, FindManager);
            string value = null;
            try
            {
                value = manager?.GetString(key, GetCulture());
            }
            catch (MissingManifestResourceException)
            {
            }

            return value ?? defaultValue;
        }

        /// <summary>
        /// As <see cref="GetString(Assembly, string, string)"/>, in <paramref name="language"/> when one is given, with a
        /// colon or an ellipsis put after the text when asked.
        /// </summary>
        public static string GetString(Assembly assembly, string key, string defaultValue, string language, bool addColon, bool addEllipsis)
        {
            string interfaceLanguage = Language;
            try
            {
                Language = language ?? interfaceLanguage;
                return GetString(assembly, key, defaultValue) + (addColon ? ":" : string.Empty) + (addEllipsis ? "..." : string.Empty);
            }
            finally
            {
                Language = interfaceLanguage;
            }
        }

        /// <summary>
        /// Sets the text of <paramref name="container"/> and of every control in it, at any depth, to the text its name
        /// keys in the loaded modules' string tables; a control whose name no table holds keeps its text.
        /// </summary>
        public static void SetControlsText(System.Windows.Forms.Control container)
        {
            if (!string.IsNullOrEmpty(container.Name))
            {
                container.Text = GetString(container.Name, container.Text);
            }

            foreach (System.Windows.Forms.Control control in container.Controls)
            {
                SetControlsText(control);
            }
        }

        /// <summary>
        /// Reads the text of <paramref name="key"/> from the string tables of the loaded modules, the first table that holds
        /// the key answering; a key no table holds gives <paramref name="defaultValue"/>.
        /// </summary>
        public static string GetString(string key, string defaultValue = "")
        {
            if (DebugMode)
            {
                return key;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }

                string value = GetString(assembly, key, null);
                if (value != null)
                {
                    return value;
                }
            }

            return defaultValue;
        }

        private static System.Globalization.CultureInfo GetCulture()
        {
            if (string.IsNullOrEmpty(Language))
            {
                return null;
            }

            try
            {
                return System.Globalization.CultureInfo.GetCultureInfo(Language);
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                return null;
            }
        }

        private static ResourceManager FindManager(Assembly assembly)
        {
            const string suffix = ".resources";
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("MuiResource" + suffix));
            return name == null ? null : new ResourceManager(name.Substring(0, name.Length - suffix.Length), assembly);
        }
    }
}
