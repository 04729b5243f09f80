using Prism.Events;

namespace FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>Published by the repository manager with the configuration the user made active.</summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }
}
