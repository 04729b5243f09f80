/*
 * Holds placement type, dimensions, size vectors and bounding outline as plain settable properties
 * with no validation; the curve, point and invalid variants extend it.
 */
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public class CutterSizeInformationBase : ICutterSizeInformation
    {
        public PlacementType Placement { get; set; }
        public DimensionsInfo Dimensions { get; set; }
        public SizeVectors Vectors { get; set; }
        public Outline BoundingOutline { get; set; }
    }
}
