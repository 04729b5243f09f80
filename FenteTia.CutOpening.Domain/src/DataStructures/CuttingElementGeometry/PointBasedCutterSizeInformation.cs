/*
 * Extends the shared cutter size data with one settable Revit XYZ point, Lp.
 */
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry
{
    public class PointBasedCutterSizeInformation : CutterSizeInformationBase, IPointBasedCutterSizeInformation
    {
        public XYZ Lp { get; set; }
    }
}
