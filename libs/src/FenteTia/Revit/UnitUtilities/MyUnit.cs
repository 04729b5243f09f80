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

        /// <summary>
        /// A length typed by the user in the document's units (millimetres in a metric model, inches in an imperial
        /// one; a trailing unit "mm", "cm", "m", "in", "\"", "ft" or "'" overrides it) in internal units (feet).
        /// <paramref name="parsed"/> tells whether the text is a number; 0 when it is not.
        /// </summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string value, Document document, ref bool parsed)
        {
            parsed = false;
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            string text = value.Trim();
            ForgeTypeId unit = document?.DisplayUnitSystem == DisplayUnit.IMPERIAL ? UnitTypeId.Inches : UnitTypeId.Millimeters;
            var suffixes = new List<Tuple<string, ForgeTypeId>>
            {
                Tuple.Create("mm", UnitTypeId.Millimeters),
                Tuple.Create("cm", UnitTypeId.Centimeters),
                Tuple.Create("in", UnitTypeId.Inches),
                Tuple.Create("\"", UnitTypeId.Inches),
                Tuple.Create("ft", UnitTypeId.Feet),
                Tuple.Create("'", UnitTypeId.Feet),
                Tuple.Create("m", UnitTypeId.Meters),
            };
            foreach (Tuple<string, ForgeTypeId> suffix in suffixes)
            {
                if (text.EndsWith(suffix.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    text = text.Substring(0, text.Length - suffix.Item1.Length).Trim();
                    unit = suffix.Item2;
                    break;
                }
            }

            // Both a decimal point and a decimal comma are taken.
            text = text.Replace(',', '.');
            if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number))
            {
                return 0;
            }

            parsed = true;
            return UnitUtils.ConvertToInternalUnits(number, unit);
        }

        /// <summary>A length typed by the user in the document's units in internal units (feet); 0 when it is not a number.</summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string value, Document document)
        {
            bool parsed = false;
            return ConvertLengthToApiFromVisibleStringValue(value, document, ref parsed);
        }

        /// <summary>Whether values of the spec <paramref name="spec"/> are shown in display units: lengths here.</summary>
        public static bool HasDisplayUnitType(ForgeTypeId spec) => spec != null && spec.Equals(SpecTypeId.Length);

        /// <summary>A value of the parameter in internal units as the user sees it: a length in the document's units, else as a number.</summary>
        public static string ConvertFromApiToVisibleStringValue(double value, Document document, Parameter parameter) =>
            HasDisplayUnitType(parameter?.Definition.GetDataType()) ? value.ConvertLengthFromApiToVisibleStringValue(document)
                : value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
    }
}
