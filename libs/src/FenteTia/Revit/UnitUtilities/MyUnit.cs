using Autodesk.Revit.DB;

namespace FenteTia.Revit.UnitUtilities
{
    /// <summary>Lengths as the user sees them.</summary>
    public static class MyUnit
    {
        /// <summary>
        /// A length in internal units (feet) as text in the document's units: whole millimetres in a metric model,
        /// inches to two decimals in an imperial one; with <paramref name="withUnit"/> followed by the unit.
        /// </summary>
        public static string ConvertLengthFromApiToVisibleStringValue(this double feet, Document document, bool withUnit = true)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            if (document?.DisplayUnitSystem == DisplayUnit.IMPERIAL)
            {
                string inches = UnitUtils.ConvertFromInternalUnits(feet, UnitTypeId.Inches).ToString("0.##", culture);
                return withUnit ? inches + "\"" : inches;
            }

            string mm = Math.Round(UnitUtils.ConvertFromInternalUnits(feet, UnitTypeId.Millimeters)).ToString("0", culture);
            return withUnit ? mm + " mm" : mm;
        }
    }
}
