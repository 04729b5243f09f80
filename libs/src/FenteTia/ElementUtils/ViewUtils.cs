using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    /// <summary>Showing elements to the user.</summary>
    public static class ViewUtils
    {
        /// <summary>Selects the elements (all of one document) and zooms the view to them.</summary>
        public static void ShowAndSelectElements(List<Element> elements)
        {
            if (elements == null || elements.Count == 0)
            {
                return;
            }

            var uiDocument = new UIDocument(elements[0].Document);
            List<ElementId> ids = elements.Select(e => e.Id).ToList();
            uiDocument.Selection.SetElementIds(ids);
            uiDocument.ShowElements(ids);
        }

        /// <summary>A direct shape of <paramref name="category"/> made of <paramref name="solid"/>; null without a solid.</summary>
        public static DirectShape CreateDirectShape(this Document document, Solid solid, BuiltInCategory category)
        {
            if (solid == null)
            {
                return null;
            }

            DirectShape shape = DirectShape.CreateElement(document, new ElementId(category));
            shape.SetShape(new List<GeometryObject> { solid });
            return shape;
        }
    }
}
