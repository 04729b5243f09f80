using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Reading an element's location.</summary>
    public static class LocationUtils
    {
        public static LocationCurve GetLocationCurve(this Element element) => element?.Location as LocationCurve;

        public static Curve GetLocationCurveCurve(this Element element) => GetLocationCurve(element)?.Curve;

        /// <summary>A copy of the location curve, safe to change.</summary>
        public static Curve GetLocationCurveCurveAsCopy(this Element element) => GetLocationCurveCurve(element)?.Clone();

        public static Line GetLocationCurveLine(this Element element) => GetLocationCurveCurve(element) as Line;

        public static XYZ GetLocationPointPoint(this Element element) => (element?.Location as LocationPoint)?.Point;

        public static bool IsElementCurveBased(Element element) => element?.Location is LocationCurve;

        /// <summary>
        /// The survey position of a model point: its east/west and north/south offsets and its elevation, in the document's active location.
        /// </summary>
        public static ProjectPosition GetProjectPositionForPoint(Document document, XYZ point) =>
            document.ActiveProjectLocation.GetProjectPosition(point);
    }
}
