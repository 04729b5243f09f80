using Autodesk.Revit.DB;
using FenteTia.ElementUtils.StorageClasses;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// The corners of an element's bounding box, kept as plain points.
    /// </summary>
    public class BoundingBoxDto
    {
        /// <summary>
        /// Kept for serializers that need a parameterless constructor.
        /// </summary>
        public BoundingBoxDto()
        {
        }

        public BoundingBoxDto(Outline outline)
        {
            Min = new XYZPoint(outline.MinimumPoint);
            Max = new XYZPoint(outline.MaximumPoint);
        }

        public XYZPoint Min { get; set; }
        public XYZPoint Max { get; set; }

        /// <summary>The box's diagonal from its minimum to its maximum corner; null when either is missing or they meet.</summary>
        public Line GetGeometryLine() => Min == null || Max == null || Min.XYZ.IsAlmostEqualTo(Max.XYZ) ? null : Line.CreateBound(Min.XYZ, Max.XYZ);
    }
}
