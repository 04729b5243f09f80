using FenteTia.Repository.Data.Factory.Interfaces;
using Prism.Events;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Reads the configurations of one kind from their folder (see <see cref="RepositoryManager{T}"/>).
    /// </summary>
    public class RepositoryManagerFactory<T> where T : class
    {
        /// <summary>
        /// The current configuration of <paramref name="folderPath"/>: the one named <paramref name="configurationName"/>
        /// when given, else the one whose GUID the folder records as current, else the first one of the folder; when
        /// the folder holds none, the first of the defaults of <paramref name="defaultFactory"/>.
        /// </summary>
        /// <summary>
        /// The repository manager of <paramref name="folderPath"/> with its current configuration (as
        /// <see cref="GetCurrentConfig"/>); when <paramref name="subscribeToEvents"/>, it saves what the window publishes
        /// through <paramref name="eventAggregator"/>.
        /// </summary>
        public RepositoryManager<T> ConstructRepositoryManager(IEventAggregator eventAggregator, string folderPath, string configurationName,
            IFactory<List<T>> defaultFactory, bool subscribeToEvents)
        {
            var manager = new RepositoryManager<T>(folderPath, defaultFactory) { Current = GetCurrentConfig(folderPath, configurationName, defaultFactory) };
            if (subscribeToEvents)
            {
                manager.Subscribe(eventAggregator);
            }

            return manager;
        }

        public T GetCurrentConfig(string folderPath, string configurationName, IFactory<List<T>> defaultFactory)
        {
            var manager = new RepositoryManager<T>(folderPath);
            List<T> configurations = manager.LoadAll();
            T current = null;
            if (!string.IsNullOrEmpty(configurationName))
            {
                current = configurations.FirstOrDefault(c => RepositoryManager<T>.GetName(c) == configurationName);
            }

            if (current == null)
            {
                string guid = manager.GetCurrentGuid();
                if (guid != null)
                {
                    current = configurations.FirstOrDefault(c => RepositoryManager<T>.GetGuid(c) == guid);
                }
            }

            current = current ?? configurations.FirstOrDefault();
            return current ?? defaultFactory?.Construct()?.FirstOrDefault();
        }
    }
}
