using Prism.Events;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// Published by a configuration window with the configuration to save under a new name in the repository; the repository manager
    /// subscribes to it.
    /// </summary>
    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {
    }
}
