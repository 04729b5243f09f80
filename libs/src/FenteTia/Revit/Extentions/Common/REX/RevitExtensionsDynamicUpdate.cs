using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Common.REX
{
    /// <summary>
    /// The dynamic update of the host's structural extensions (REX), which would rework elements an add-in changes.
    /// </summary>
    public static class RevitExtensionsDynamicUpdate
    {
        /// <summary>
        /// Turns the extensions' dynamic update off for <paramref name="document"/>. The stand-in host has no such
        /// extensions, so there is nothing to turn off.
        /// </summary>
        public static void TurnOffRevitExtensionsDynamicUpdate(Document document)
        {
        }
    }
}
