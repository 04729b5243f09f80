using System.IO;
using Prism.Events;
using System.Xml.Serialization;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using FenteTia.Repository.Configuration;
using FenteTia.Repository.Configuration.Interfaces;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The named configurations of one kind kept as XML files ("&lt;name&gt;.xml") in a folder, and which of them is
    /// the current one (its GUID recorded in the folder's "CurrentConfiguration.txt"). A configuration with
    /// <see cref="NonSavableConfigurationGuid"/> is a built-in default: it is never written to the folder.
    /// For a configuration window it is the list of its configurations: new, save, save as (a copy), rename, delete.
    /// </summary>
    public class RepositoryManager<T> : BindableBase where T : class
    {
        /// <summary>Name of the built-in default configuration.</summary>
        public const string DefaultConfigurationName = "Default Configuration";

        /// <summary>GUID of a built-in configuration that is never saved.</summary>
        public const string NonSavableConfigurationGuid = "00000000-0000-0000-0000-000000000000";

        internal const string CurrentConfigurationFileName = "CurrentConfiguration.txt";

        private readonly IFactory<List<T>> _defaultFactory;
        private IEventAggregator _eventAggregator;
        private List<T> _items = new List<T>();
        private T _current;

        public RepositoryManager(string folderPath, IFactory<List<T>> defaultFactory = null)
        {
            FolderPath = folderPath;
            _defaultFactory = defaultFactory;
        }

        public string FolderPath { get; }

        /// <summary>The configurations a window offers: those of the folder, else the defaults.</summary>
        public List<T> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// The configuration a window works on (see <see cref="RepositoryManagerFactory{T}.ConstructRepositoryManager"/>);
        /// once the manager serves a window, another one chosen is recorded as current and published
        /// (<see cref="RepositoryChangedEvent{T}"/>) for the window to show.
        /// </summary>
        public T Current
        {
            get => _current;
            set
            {
                if (SetProperty(ref _current, value) && value != null && _eventAggregator != null)
                {
                    SetCurrent(value);
                    _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value);
                }
            }
        }

        /// <summary>
        /// Saves what a configuration window publishes: save writes the configuration and records it as current;
        /// save as first gives it a GUID of its own and a name no other file has, so it is kept beside the one it was
        /// made from; rename writes it under its new name in place of its old file.
        /// </summary>
        internal void Subscribe(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(SaveAsCurrent);
            eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(item =>
            {
                SetIdentity(item, Guid.NewGuid().ToString(), GetName(item));
                SaveAsCurrent(item);
            });
            eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(item =>
            {
                DeleteFiles(GetGuid(item));
                SetIdentity(item, GetGuid(item), GetName(item));
                SaveAsCurrent(item);
            });
            Reload();
        }

        /// <summary>A new configuration made from the defaults under a name no file has, saved and made current.</summary>
        public T Add()
        {
            T item = _defaultFactory?.Construct()?.FirstOrDefault();
            if (item != null)
            {
                SetIdentity(item, Guid.NewGuid().ToString(), GetName(item));
                Save(item);
                Reload();
                Current = item;
            }

            return item;
        }

        /// <summary>Deletes the file of <paramref name="item"/>; when it was current, the first one left (else the default) becomes current.</summary>
        public void Delete(T item)
        {
            string guid = GetGuid(item);
            DeleteFiles(guid);
            Reload();
            if (Current == null || GetGuid(Current) == guid)
            {
                Current = Items.FirstOrDefault();
            }
        }

        private void SaveAsCurrent(T item)
        {
            Save(item);
            SetCurrent(item);
            Current = item;
            Reload();
        }

        /// <summary>The folder's configurations again, the current one kept as the same object.</summary>
        private void Reload()
        {
            List<T> items = LoadAll();
            if (items.Count == 0)
            {
                items = _defaultFactory?.Construct() ?? new List<T>();
            }

            int index = Current == null ? -1 : items.FindIndex(i => GetGuid(i) == GetGuid(Current));
            if (index >= 0)
            {
                items[index] = Current;
            }

            Items = items;
        }

        /// <summary>The configurations of the folder, read from its XML files; files of another kind are skipped.</summary>
        public List<T> LoadAll() => ReadFiles().Select(f => f.Value).ToList();

        private List<KeyValuePair<string, T>> ReadFiles()
        {
            var result = new List<KeyValuePair<string, T>>();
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
                            result.Add(new KeyValuePair<string, T>(file, item));
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }

            return result;
        }

        private void DeleteFiles(string guid)
        {
            foreach (KeyValuePair<string, T> file in ReadFiles().Where(f => GetGuid(f.Value) == guid))
            {
                File.Delete(file.Key);
            }
        }

        /// <summary>Gives <paramref name="item"/> the GUID and, made free of the folder's files, the name.</summary>
        private void SetIdentity(T item, string guid, string name)
        {
            string free = name;
            for (int i = 2; File.Exists(Path.Combine(FolderPath, free + ".xml")); i++)
            {
                free = $"{name} ({i})";
            }

            if (item is IXmlConfiguration xml)
            {
                xml.GUID = guid;
                xml.ConfigurationName = free;
                xml.IsPedefinedConfig = false;
            }
            else if (item is IConfiguration configuration)
            {
                configuration.GUID = guid;
                configuration.ConfigurationName = free;
            }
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
