/*
 * Cutter size information that adds a curve, Lc, for curve-based cutters.
 */
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public interface ICurveBasedCutterSizeInformation : ICutterSizeInformation
    {
        Curve Lc { get; set; }
    }
}
