using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using FenteTia.Repository.Common;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>How configurations are chosen: only the new default one, or any of those saved in the folder.</summary>
    public enum WorkMode
    {
        NEW,
        MULTIUSE
    }

    /// <summary>
    /// The configurations one may choose for a window and the chosen one; choosing one publishes it as the active
    /// configuration (<see cref="RepositoryChangedEvent{T}"/>) and, for saved ones, records it as current in the folder.
    /// </summary>
    public class ConfigurationSelectionViewModel<T> : BindableBase where T : class
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly RepositoryManager<T> _manager;
        private readonly IFactory<List<T>> _defaultFactory;
        private readonly IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _corrector;
        private List<T> _items = new List<T>();
        private T _selectedItem;

        internal ConfigurationSelectionViewModel(IEventAggregator eventAggregator, RepositoryManager<T> manager, IFactory<List<T>> defaultFactory,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> corrector)
        {
            _eventAggregator = eventAggregator;
            _manager = manager;
            _defaultFactory = defaultFactory;
            _corrector = corrector;
            LoadConfigurations();
        }

        public List<T> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        public T SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value) && value != null)
                {
                    _manager?.SetCurrent(value);
                    _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value);
                }
            }
        }

        /// <summary>
        /// Reads the configurations again (saved ones, corrected, else the defaults) and chooses the current one again:
        /// the one recorded in the folder, else the first.
        /// </summary>
        public void LoadConfigurations()
        {
            List<T> saved = _manager?.LoadAll() ?? new List<T>();
            var files = saved.Select(i => new DeserializedObjectFromFile<T>(i, null)).ToList();
            saved = (_corrector?.Provide(files) ?? files).Select(f => f.Item).ToList();
            Items = saved.Count > 0 ? saved : _defaultFactory?.Construct() ?? new List<T>();
            string guid = _manager?.GetCurrentGuid();
            _selectedItem = null;
            SelectedItem = Items.FirstOrDefault(i => guid != null && RepositoryManager<T>.GetGuid(i) == guid) ?? Items.FirstOrDefault();
        }
    }

    /// <summary>Chooses among the configurations saved in a folder.</summary>
    public class RepositorySelectionViewModelFactory<T> where T : class
    {
        /// <summary>With <see cref="WorkMode.NEW"/> only the defaults are offered, otherwise the folder's configurations.</summary>
        public ConfigurationSelectionViewModel<T> ConstructSelectionViewModel(WorkMode mode, IEventAggregator eventAggregator, string folderPath,
            string configurationName, IFactory<List<T>> defaultFactory,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> corrector) =>
            new ConfigurationSelectionViewModel<T>(eventAggregator, mode == WorkMode.NEW ? null : new RepositoryManager<T>(folderPath), defaultFactory, corrector);
    }

    /// <summary>Offers only the default configurations, with no folder (where configurations can't be chosen).</summary>
    public class DummyRepositorySelectionViewModelFactory<T> where T : class
    {
        public ConfigurationSelectionViewModel<T> ConstructSelectionViewModel(WorkMode mode, IEventAggregator eventAggregator, IFactory<List<T>> defaultFactory,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> corrector) =>
            new ConfigurationSelectionViewModel<T>(eventAggregator, null, defaultFactory, corrector);
    }
}
