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
        /// Reads the text of <paramref name="key"/> from the string tables of the loaded modules, the first table that holds
        /// the key answering; a key no table holds gives <paramref name="defaultValue"/>.
        /// </summary>
        public static string GetString(string key, string defaultValue = "")
        {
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
