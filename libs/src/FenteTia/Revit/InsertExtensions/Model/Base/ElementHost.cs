using Autodesk.Revit.DB;

namespace FenteTia.Revit.InsertExtensions.Model.Base
{
    /// <summary>The element that inserts are placed on, with the transform of the document it is in.</summary>
    public class ElementHost
    {
        public ElementHost(Element element, Transform transform = null)
        {
            Element = element;
            Transform = transform ?? Transform.Identity;
        }

        public Element Element { get; }
        public Transform Transform { get; }
    }
}
