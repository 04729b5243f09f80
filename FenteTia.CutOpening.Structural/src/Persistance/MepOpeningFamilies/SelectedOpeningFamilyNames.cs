using System.IO;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CutOpening.Structural.Persistance.MepOpeningFamilies
{
    /// <summary>
    /// The opening family names chosen for a unit system: "&lt;unit system&gt;_SelectedOpeningFamilyNames.xml" in the
    /// configurations folder, the file FenteTia.CutOpening.BL's opening-symbols repository reads.
    /// </summary>
    public static class SelectedOpeningFamilyNames
    {
        /// <summary>
        /// The names of <paramref name="folder"/> for <paramref name="unitSystem"/>; when the folder has none, the
        /// library's default names (the unit system's first letter and "_Rectangular Face Opening" or "_Round Face
        /// Opening") are written there first.
        /// </summary>
        public static OpeningSymbolsConfiguration OpenConfig(string folder, DisplayUnit unitSystem)
        {
            string dut = unitSystem.ToString();
            string path = Path.Combine(folder, dut + "_SelectedOpeningFamilyNames.xml");
            if (File.Exists(path) && ApplicationData.DeserializeXmlFromPath(typeof(OpeningSymbolsConfiguration), path, false) is OpeningSymbolsConfiguration saved)
            {
                return saved;
            }

            var names = new OpeningSymbolsConfiguration
            {
                GUID = System.Guid.NewGuid().ToString(),
                RectOpeningName = $"{dut[0]}_Rectangular Face Opening",
                RoundOpeningName = $"{dut[0]}_Round Face Opening"
            };
            ApplicationData.SerializeXmlWithPath(names, path);
            return names;
        }
    }
}
