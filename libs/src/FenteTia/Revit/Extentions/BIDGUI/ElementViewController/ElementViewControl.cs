using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.Global;

namespace FenteTia.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>Shows elements alone in the active view, and all of them again.</summary>
    public class ElementViewControl
    {
        private readonly DocumentContainer _docH;

        public ElementViewControl(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>How the window that uses this control is shown.</summary>
        public FormDialogType FormDialogType { get; set; }

        /// <summary>Shows only <paramref name="elements"/> in the active view, for now.</summary>
        public void InitIsolateElements(List<Element> elements) =>
            _docH.ActiveView?.IsolateElementsTemporary(elements.Select(e => e.Id).ToList());

        /// <summary>Ends the isolation: the active view shows every element again.</summary>
        public void UnhideHiddenElements() => _docH.ActiveView?.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
    }
}
