using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Models.BimElement
{
    /// <summary>
    /// A model element together with the document it comes from: the main model, or a linked model seen through its
    /// link instance.
    /// </summary>
    public interface IBimElement : IEquatable<IBimElement>
    {
        /// <summary>Id of the collection (clash result) the element belongs to.</summary>
        string CollectionUid { get; set; }
        DocumentInfo DocInfo { get; set; }
        /// <summary>The link instance of a linked element; null in the main model.</summary>
        Instance DocInst { get; }
        Element E { get; }
        Document Doc { get; }
        /// <summary>Unique id of the element within the main model: the link's and the element's ids for a linked one.</summary>
        string UID { get; }
        bool IsLinkedElement { get; }
        object this[IParamInfo p] { get; set; }
        void SetElement(Element e);
    }
}
