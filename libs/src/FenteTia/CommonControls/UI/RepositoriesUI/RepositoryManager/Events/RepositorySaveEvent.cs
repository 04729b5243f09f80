using Prism.Events;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// Published by a configuration window with the configuration to save in the repository; the repository manager
    /// subscribes to it.
    /// </summary>
    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {
    }
}
