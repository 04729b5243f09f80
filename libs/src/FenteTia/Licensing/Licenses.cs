// Stand-in for the licence server: no licence is ever granted, so no protected tool starts (the check says so).
using Autodesk.Revit.UI;

namespace FenteTia.Licensing
{
    /// <summary>The licence checks of the tools. The stand-in refuses every one.</summary>
    public static class Licenses
    {
        public const string RefusedMessage = "No valid licence was found: the tool does not start.";

        /// <summary>Starts <paramref name="protectedTool"/> when the product's licence is valid; the stand-in refuses and says so.</summary>
        public static void LaunchProtectedTool(Action protectedTool)
        {
            TaskDialog.Show("Licence", RefusedMessage);
        }

        /// <summary>Whether a Pro licence of the tool is valid; the stand-in refuses.</summary>
        public static bool CheckForCutOpeningProLicense() => false;
    }

    public static class LicencingValidation
    {
        /// <summary>Starts <paramref name="start"/> when <paramref name="licenceCheck"/> passes; otherwise says so.</summary>
        public static void StartIfValid(Action start, Func<bool> licenceCheck)
        {
            if (licenceCheck())
            {
                start();
                return;
            }

            TaskDialog.Show("Licence", Licenses.RefusedMessage);
        }
    }
}
