using System.Diagnostics;

namespace FenteTia.Utilities.AppDomainUtils
{
    /// <summary>
    /// Settings of the running add-in kept as named data of the current application domain, so every module loaded in
    /// it reads the same language, product, component and help address.
    /// </summary>
    public static class ConfigAppDomain
    {
        private const string Prefix = "FenteTia.ConfigAppDomain.";
        private const string LanguageKey = Prefix + "Language";
        private const string ProductKey = Prefix + "Product";
        private const string SubProductKey = Prefix + "SubProduct";
        private const string HelpUrlKey = Prefix + "HelpUrl";
        private const string ComponentDisplayNameKey = Prefix + "ComponentDisplayName";
        private const string ComponentNameKey = Prefix + "ComponentName";
        private const string ComponentLibraryPathKey = Prefix + "ComponentLibraryPath";

        /// <summary>
        /// Records the interface language, the product and sub-product names, the help address and, when given, the
        /// display name of the component.
        /// </summary>
        public static void InitAppDomain(string language, string product, string subProduct, string helpUrl, string componentDisplayName = null)
        {
            SetValue(LanguageKey, language);
            SetValue(ProductKey, product);
            SetValue(SubProductKey, subProduct);
            SetValue(HelpUrlKey, helpUrl);
            if (componentDisplayName != null)
            {
                SetValue(ComponentDisplayNameKey, componentDisplayName);
            }
        }

        /// <summary>The language recorded by <see cref="InitAppDomain"/>, or <paramref name="defaultLanguage"/> when none is.</summary>
        public static string GetDesiredLanguage(string defaultLanguage)
        {
            string language = GetValue(LanguageKey);
            return string.IsNullOrEmpty(language) ? defaultLanguage : language;
        }

        public static void SetComponentName(string name) => SetValue(ComponentNameKey, name);

        /// <summary>Name of the component; the display name when no name was set.</summary>
        public static string GetComponentName() => GetValue(ComponentNameKey) ?? GetValue(ComponentDisplayNameKey);

        /// <summary>Display name of the component; the name when no display name was set.</summary>
        public static string GetComponentDisplayName() => GetValue(ComponentDisplayNameKey) ?? GetValue(ComponentNameKey);

        public static void SetComponentLibaryPath(string path) => SetValue(ComponentLibraryPathKey, path);

        public static string GetComponentLibaryPath() => GetValue(ComponentLibraryPathKey);

        /// <summary>Stores <paramref name="value"/> under <paramref name="key"/> in the current application domain.</summary>
        public static void SetValue(string key, string value)
        {
            AppDomain.CurrentDomain.SetData(key, value);
        }

        /// <summary>The value stored under <paramref name="key"/>, or null.</summary>
        public static string GetValue(string key)
        {
            return AppDomain.CurrentDomain.GetData(key) as string;
        }

        /// <summary>Opens the help address recorded by <see cref="InitAppDomain"/>; does nothing when none is recorded.</summary>
        public static void ShowHelp()
        {
            string url = GetValue(HelpUrlKey);
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
