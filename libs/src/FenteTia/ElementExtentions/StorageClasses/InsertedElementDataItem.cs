using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions.StorageClasses
{
    /// <summary>An inserted element and the element it was inserted for.</summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement { get; set; }
        public Element InsertedElement { get; set; }
    }
}
