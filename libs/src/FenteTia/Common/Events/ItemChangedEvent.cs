using Prism.Events;

namespace FenteTia.Common.Events
{
    /// <summary>A value the user chooses changed; the payload is the new value.</summary>
    public class ItemChangedEvent<T> : PubSubEvent<T>
    {
    }
}
