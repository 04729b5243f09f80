using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using Prism.Events;

namespace FenteTia.BimTreeCore.UI.Events
{
    /// <summary>The cells selected in the elements grid changed; the payload tells which elements and parameters.</summary>
    public class DataGridSelectionChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>A node of the navigation tree was expanded.</summary>
    public class TreeNodeExpandedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>A node of the navigation tree was selected; the payload is what the node holds.</summary>
    public class TreeNodeSelectedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>The elements to show in the grid changed, with the selected node or a new order.</summary>
    public class TreeNodeSelectedElementsChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>Sort the elements grid by the parameters of the payload, the first one first.</summary>
    public class SortDataGridEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>Show only these elements in the active view.</summary>
    public class IsolateElementsEvent : PubSubEvent<List<Element>>
    {
    }

    /// <summary>Show again the elements hidden in the active view.</summary>
    public class RevealHiddenElementsEvent : PubSubEvent
    {
    }

    /// <summary>Select and show these elements in the model.</summary>
    public class ShowElementsByIdEvent : PubSubEvent<List<IBimElement>>
    {
    }
}
