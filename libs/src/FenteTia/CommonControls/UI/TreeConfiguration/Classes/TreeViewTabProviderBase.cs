using FenteTia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// Base of the tabs of the configuration tree window; each property raises PropertyChanged so the bound view
    /// follows it.
    /// </summary>
    public abstract class TreeViewTabProviderBase : BindableBase, ITreeViewTabProvider
    {
        private string _tag;
        private string _displayName;
        private string _tabOutterImage;
        private string _tabOutterToolTipImage;
        private object _data;
        private bool _showNotificationCircle;

        /// <summary>Key of the tab among the tabs of the window.</summary>
        public string TAG
        {
            get => _tag;
            set => SetProperty(ref _tag, value);
        }

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        /// <summary>Pack URI of the image shown on the side tab.</summary>
        public string TabOutterImage
        {
            get => _tabOutterImage;
            set => SetProperty(ref _tabOutterImage, value);
        }

        /// <summary>Pack URI of the image shown in the side tab's tooltip.</summary>
        public string TabOutterToolTipImage
        {
            get => _tabOutterToolTipImage;
            set => SetProperty(ref _tabOutterToolTipImage, value);
        }

        /// <summary>The settings object the tab edits (its data context).</summary>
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
