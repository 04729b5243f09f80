using System.IO;
using System.Xml.Serialization;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Builds a repository that keeps one <typeparamref name="T"/> as an XML file.
    /// </summary>
    public class RepositoryXmlBuilder<T>
    {
        private readonly string _path;
        private IFactory<T> _defaultProvider;
        private Func<T, T> _loadProcessing;

        private RepositoryXmlBuilder(string path)
        {
            _path = path;
        }

        /// <summary>Starts a repository kept in the XML file <paramref name="path"/>.</summary>
        public static RepositoryXmlBuilder<T> Create(string path) => new RepositoryXmlBuilder<T>(path);

        /// <summary>Makes the item loaded when the file is missing or cannot be read.</summary>
        public RepositoryXmlBuilder<T> SetDefaultProvider(IFactory<T> defaultProvider)
        {
            _defaultProvider = defaultProvider;
            return this;
        }

        /// <summary>Runs on every loaded item (null when there is neither a file nor a default) and gives the item returned.</summary>
        public RepositoryXmlBuilder<T> SetLoadProcessingFunc(Func<T, T> loadProcessing)
        {
            _loadProcessing = loadProcessing;
            return this;
        }

        public IRepository<T> Build() => new XmlFileRepository(_path, _defaultProvider, _loadProcessing);

        private sealed class XmlFileRepository : IRepository<T>
        {
            private readonly string _path;
            private readonly IFactory<T> _defaultProvider;
            private readonly Func<T, T> _loadProcessing;

            public XmlFileRepository(string path, IFactory<T> defaultProvider, Func<T, T> loadProcessing)
            {
                _path = path;
                _defaultProvider = defaultProvider;
                _loadProcessing = loadProcessing;
            }

            public T Load()
            {
                T item = Read();
                if (item == null && _defaultProvider != null)
                {
                    item = _defaultProvider.Construct();
                }

                return _loadProcessing != null ? _loadProcessing(item) : item;
            }

            public void Save(T item)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(_path));
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                using (var stream = File.Create(_path))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, item);
                }
            }

            private T Read()
            {
                if (string.IsNullOrEmpty(_path) || !File.Exists(_path))
                {
                    return default;
                }

                try
                {
                    using (var stream = File.OpenRead(_path))
                    {
                        return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                    }
                }
                catch (InvalidOperationException)
                {
                    return default;
                }
            }
        }
    }
}
