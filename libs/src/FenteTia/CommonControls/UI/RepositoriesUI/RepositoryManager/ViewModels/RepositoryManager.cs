using System.IO;
using Prism.Events;
using System.Xml.Serialization;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using FenteTia.Repository.Configuration;
using FenteTia.Repository.Configuration.Interfaces;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The named configurations of one kind kept as XML files ("&lt;name&gt;.xml") in a folder, and which of them is
    /// the current one (its GUID recorded in the folder's "CurrentConfiguration.txt"). A configuration with
    /// <see cref="NonSavableConfigurationGuid"/> is a built-in default: it is never written to the folder.
    /// </summary>
    public class RepositoryManager<T> where T : class
    {
        /// <summary>Name of the built-in default configuration.</summary>
        public const string DefaultConfigurationName = "Default Configuration";

        /// <summary>GUID of a built-in configuration that is never saved.</summary>
        public const string NonSavableConfigurationGuid = "00000000-0000-0000-0000-000000000000";

        internal const string CurrentConfigurationFileName = "CurrentConfiguration.txt";

        public RepositoryManager(string folderPath)
        {
            FolderPath = folderPath;
        }

        public string FolderPath { get; }

        /// <summary>The configuration a window works on (see <see cref="RepositoryManagerFactory{T}.ConstructRepositoryManager"/>).</summary>
        public T Current { get; set; }

        /// <summary>
        /// Saves what a configuration window publishes: save writes the configuration and records it as current;
        /// save as first gives it a GUID of its own, so it is kept beside the one it was made from.
        /// </summary>
        internal void Subscribe(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(SaveAsCurrent);
            eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(item =>
            {
                if (item is IXmlConfiguration xml)
                {
                    xml.GUID = Guid.NewGuid().ToString();
                    xml.IsPedefinedConfig = false;
                }
                else if (item is IConfiguration configuration)
                {
                    configuration.GUID = Guid.NewGuid().ToString();
                }

                SaveAsCurrent(item);
            });
        }

        private void SaveAsCurrent(T item)
        {
            Save(item);
            SetCurrent(item);
            Current = item;
        }

        /// <summary>The configurations of the folder, read from its XML files; files of another kind are skipped.</summary>
        public List<T> LoadAll()
        {
            var result = new List<T>();
            if (string.IsNullOrEmpty(FolderPath) || !Directory.Exists(FolderPath))
            {
                return result;
            }

            var serializer = new XmlSerializer(typeof(T));
            foreach (string file in Directory.GetFiles(FolderPath, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        if (serializer.Deserialize(stream) is T item)
                        {
                            result.Add(item);
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }

            return result;
        }

        /// <summary>GUID of the current configuration recorded in the folder; null when none is recorded.</summary>
        public string GetCurrentGuid()
        {
            string file = string.IsNullOrEmpty(FolderPath) ? null : Path.Combine(FolderPath, CurrentConfigurationFileName);
            if (file == null || !File.Exists(file))
            {
                return null;
            }

            string guid = File.ReadAllText(file).Trim();
            return guid.Length == 0 ? null : guid;
        }

        /// <summary>Records <paramref name="item"/> as the current configuration.</summary>
        public void SetCurrent(T item)
        {
            Directory.CreateDirectory(FolderPath);
            File.WriteAllText(Path.Combine(FolderPath, CurrentConfigurationFileName), GetGuid(item) ?? string.Empty);
        }

        /// <summary>Writes <paramref name="item"/> as "&lt;name&gt;.xml"; a built-in (non-savable) configuration is not written.</summary>
        public void Save(T item)
        {
            if (item == null || GetGuid(item) == NonSavableConfigurationGuid)
            {
                return;
            }

            Directory.CreateDirectory(FolderPath);
            using (var stream = File.Create(Path.Combine(FolderPath, GetName(item) + ".xml")))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }

        internal static string GetGuid(T item) => (item as IXmlConfiguration)?.GUID ?? (item as IConfiguration)?.GUID;

        internal static string GetName(T item) => (item as IXmlConfiguration)?.ConfigurationName ?? (item as IConfiguration)?.ConfigurationName;
    }
}
