using FenteTia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;

namespace FenteTia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the configuration tree window: its caption, key, tree image, the tabs shown when it is selected,
    /// the settings object it stands for and whether it shows the notification circle.
    /// </summary>
    public class TreeViewNodeProvider : BindableBase
    {
        private string _imageResourceName;
        private object _data;
        private bool _showNotificationCircle;

        public TreeViewNodeProvider(string displayName, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string key)
        {
            DisplayName = displayName;
            TabsProvider = tabsProvider ?? new ObservableCollectionEx<ITreeViewTabProvider>();
            Key = key;
        }

        public string DisplayName { get; }

        /// <summary>Key of the node, distinct among the nodes of the tree.</summary>
        public string Key { get; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; }

        /// <summary>Pack URI of the node's image in the tree.</summary>
        public string ImageResourceName
        {
            get => _imageResourceName;
            set => SetProperty(ref _imageResourceName, value);
        }

        public object Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set => SetProperty(ref _showNotificationCircle, value);
        }
    }
}
