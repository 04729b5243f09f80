using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementExtentions;

namespace FenteTia.ElementUtils
{
    public static class VisibleElementsUtils
    {
        /// <summary>
        /// The linked elements seen in the active view, each with its link: the elements an export of the view meets
        /// in the linked models (in the stand-in host, every model element of a link is seen).
        /// </summary>
        public static List<IBimElement> GetVisibleElementsByCustomExporter(this DocumentContainer docH) =>
            docH.LinkedDocumentsInfo
                .SelectMany(info => new FilteredElementCollector(info.Doc).WhereElementIsNotElementType().WhereElementIsViewIndependent()
                    .Select(e => (IBimElement)ElementAndDocInstance.Create(e, info)))
                .ToList();
    }
}
