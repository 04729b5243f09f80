/*
 * Cutter size information that adds a point, Lp, for point-based cutters.
 */
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public interface IPointBasedCutterSizeInformation : ICutterSizeInformation
    {
        XYZ Lp { get; set; }
    }
}
