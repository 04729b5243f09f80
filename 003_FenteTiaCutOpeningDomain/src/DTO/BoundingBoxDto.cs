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
    }
}
