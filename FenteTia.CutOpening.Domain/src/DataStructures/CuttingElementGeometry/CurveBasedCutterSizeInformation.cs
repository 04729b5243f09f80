/*
 * Extends the shared cutter size data with one settable Revit Curve, Lc.
 */
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public class CurveBasedCutterSizeInformation : CutterSizeInformationBase, ICurveBasedCutterSizeInformation
    {
        public Curve Lc { get; set; }
    }
}
