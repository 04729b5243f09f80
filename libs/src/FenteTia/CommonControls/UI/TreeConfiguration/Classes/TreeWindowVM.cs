using System.Collections.ObjectModel;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// View model of a configuration tree window: the configuration it edits and the tree's nodes. Save, save as and
    /// rename are handed to the derived window, which knows the configuration's type and repository; here they do
    /// nothing.
    /// </summary>
    public abstract class TreeWindowVM : BindableBase
    {
        protected TreeWindowVM(object configuration)
        {
            Configuration = configuration;
        }

        /// <summary>The configuration the window was opened on.</summary>
        public object Configuration { get; }

        public ObservableCollection<TreeViewNodeProvider> TreeNodes { get; } = new ObservableCollection<TreeViewNodeProvider>();

        public virtual void SaveConfig()
        {
        }

        public virtual void SaveAsConfig()
        {
        }

        public virtual void RenameConfig()
        {
        }
    }
}
