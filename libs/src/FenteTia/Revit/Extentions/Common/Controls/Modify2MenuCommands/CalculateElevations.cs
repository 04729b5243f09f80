using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Elevations of elements, written to a parameter. A code names what is measured: its last letter the point of
    /// the element (B bottom, C centre, T top of its bounding box); what comes before it the height it is measured
    /// from: P the project's zero, S the survey (shared) zero, any other letter the given level.
    /// </summary>
    public static class CalculateElevations
    {
        /// <summary>
        /// Measures each element as <paramref name="code"/> says and, unless <paramref name="justCalculate"/>, writes the
        /// value to its parameter named <paramref name="parameterName"/>. With <paramref name="roundToMillimeters"/> the
        /// value is rounded to whole millimetres. Messages about elements that could not be measured or written go to
        /// <paramref name="messages"/>. Returns the last element's elevation (0 when none was measured).
        /// </summary>
        public static double CalculateElevationss(string code, List<Element> elements, string parameterName, UIApplication uiApp,
            bool roundToMillimeters, Level level, bool onlyEmpty = false, bool justCalculate = false, List<string> messages = null)
        {
            double result = 0;
            string position = string.IsNullOrEmpty(code) ? "C" : code.Substring(code.Length - 1).ToUpperInvariant();
            string system = string.IsNullOrEmpty(code) || code.Length < 2 ? "L" : code.Substring(0, code.Length - 1).ToUpperInvariant();
            foreach (Element element in elements ?? new List<Element>())
            {
                BoundingBoxXYZ box = element?.get_BoundingBox(null);
                if (box == null)
                {
                    messages?.Add($"{element?.Id}: no geometry to measure.");
                    continue;
                }

                double z = position == "B" ? box.Min.Z : position == "T" ? box.Max.Z : (box.Min.Z + box.Max.Z) / 2;
                double zero;
                switch (system)
                {
                    case "P":
                        zero = 0;
                        break;
                    case "S":
                        zero = -element.Document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Elevation;
                        break;
                    default:
                        zero = level?.Elevation ?? 0;
                        break;
                }

                double elevation = z - zero;
                if (roundToMillimeters)
                {
                    elevation = UnitUtils.ConvertToInternalUnits(Math.Round(UnitUtils.ConvertFromInternalUnits(elevation, UnitTypeId.Millimeters)), UnitTypeId.Millimeters);
                }

                result = elevation;
                if (justCalculate || string.IsNullOrEmpty(parameterName))
                {
                    continue;
                }

                Parameter parameter = element.LookupParameter(parameterName);
                if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.Double)
                {
                    messages?.Add($"{element.Id}: parameter '{parameterName}' cannot be written.");
                    continue;
                }

                if (!onlyEmpty || !parameter.HasValue)
                {
                    parameter.Set(elevation);
                }
            }

            return result;
        }
    }
}
