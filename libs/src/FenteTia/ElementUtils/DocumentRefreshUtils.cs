using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    public static class DocumentRefreshUtils
    {
        /// <summary>Regenerates the document so that the changes made so far show in its geometry.</summary>
        public static void RegenerateDocument(Document document) => document?.Regenerate();

        /// <summary>Regenerates the document and redraws its active view.</summary>
        public static void RegenerateWithRefreshActiveView(UIDocument uiDocument)
        {
            uiDocument?.Document?.Regenerate();
            uiDocument?.RefreshActiveView();
        }

        public static void RegenerateDocument(UIApplication uiApp) => RegenerateDocument(uiApp?.ActiveUIDocument?.Document);
    }
}
