/*
 * Common cutter size data: placement type, dimensions, size vectors and a Revit Outline, a min/max
 * box around the cutter.
 */
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public interface ICutterSizeInformation
    {
        PlacementType Placement { get; set; }
        DimensionsInfo Dimensions { get; set; }
        SizeVectors Vectors { get; set; }
        Outline BoundingOutline { get; set; }
    }
}
