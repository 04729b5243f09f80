using Autodesk.Revit.DB;

namespace FenteTia.Geometry.Bounding
{
    public static class OutlineExtensions
    {
        /// <summary>The outline's diagonal from its minimum to its maximum point; null for a point outline.</summary>
        public static Line GetCurve(this Outline outline) =>
            outline == null || outline.MinimumPoint.IsAlmostEqualTo(outline.MaximumPoint) ? null : Line.CreateBound(outline.MinimumPoint, outline.MaximumPoint);
    }
}
