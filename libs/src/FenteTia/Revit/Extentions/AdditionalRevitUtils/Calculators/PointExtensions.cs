using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.AdditionalRevitUtils.Calculators
{
    public static class PointExtensions
    {
        public static XYZ GetMiddlePoint(XYZ a, XYZ b) => (a + b) / 2;
    }
}
