// Stand-in for the Revit API (Autodesk.Revit.DB): references to elements and to their faces, also through links.
namespace Autodesk.Revit.DB
{
    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE = 0,
        REFERENCE_TYPE_LINEAR = 1,
        REFERENCE_TYPE_SURFACE = 2,
        REFERENCE_TYPE_FOREIGN = 3,
        REFERENCE_TYPE_INSTANCE = 4,
        REFERENCE_TYPE_CUT_EDGE = 5,
        REFERENCE_TYPE_MESH = 6,
        REFERENCE_TYPE_SUBELEMENT = 7
    }

    /// <summary>
    /// Points at an element, or at a face or edge of its geometry. A reference into a linked model names the link
    /// instance as its element and the linked element by <see cref="LinkedElementId"/>.
    /// </summary>
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element?.Id ?? ElementId.InvalidElementId;
            ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_NONE;
        }

        internal Reference(ElementId elementId, ElementReferenceType type, GeometryObject geometryObject)
        {
            ElementId = elementId;
            ElementReferenceType = type;
            GeometryObject = geometryObject;
        }

        public ElementId ElementId { get; private set; }
        public ElementId LinkedElementId { get; private set; } = ElementId.InvalidElementId;
        public ElementReferenceType ElementReferenceType { get; private set; }
        public XYZ GlobalPoint { get; set; }

        /// <summary>The face or edge referred to; null for a reference to a whole element.</summary>
        public GeometryObject GeometryObject { get; }

        /// <summary>The same reference seen from the main model through <paramref name="linkInstance"/>.</summary>
        public Reference CreateLinkReference(RevitLinkInstance linkInstance)
        {
            if (linkInstance == null)
            {
                throw new Exceptions.ArgumentNullException(nameof(linkInstance));
            }

            return new Reference(linkInstance.Id, ElementReferenceType.REFERENCE_TYPE_FOREIGN, GeometryObject)
            {
                LinkedElementId = ElementId,
                GlobalPoint = GlobalPoint == null ? null : linkInstance.GetTotalTransform().OfPoint(GlobalPoint)
            };
        }

        /// <summary>The reference inside the linked model that a link reference points through.</summary>
        public Reference CreateReferenceInLink() =>
            LinkedElementId == ElementId.InvalidElementId
                ? throw new Exceptions.InvalidOperationException("The reference is not a reference in a link.")
                : new Reference(LinkedElementId, GeometryObject == null ? ElementReferenceType.REFERENCE_TYPE_NONE : ElementReferenceType.REFERENCE_TYPE_SURFACE, GeometryObject);

        public string ConvertToStableRepresentation(Document document) =>
            LinkedElementId == ElementId.InvalidElementId
                ? $"{document?.GetElement(ElementId)?.UniqueId}:{ElementReferenceType}"
                : $"{document?.GetElement(ElementId)?.UniqueId}:RVTLINK:{LinkedElementId}:{ElementReferenceType}";

        public bool EqualTo(Reference other) =>
            other != null && other.ElementId == ElementId && other.LinkedElementId == LinkedElementId && ReferenceEquals(other.GeometryObject, GeometryObject);
    }
}
