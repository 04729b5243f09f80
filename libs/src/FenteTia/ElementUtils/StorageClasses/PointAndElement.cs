using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.StorageClasses
{
    /// <summary>A point found on an element, with data of the caller's (such as the point it was found from).</summary>
    public class PointAndElement
    {
        public PointAndElement(XYZ point, Element element, object additionalData = null)
        {
            Point = point;
            Element = element;
            AdditionalData = additionalData;
        }

        public XYZ Point { get; set; }
        public Element Element { get; set; }
        public object AdditionalData { get; set; }
    }
}
