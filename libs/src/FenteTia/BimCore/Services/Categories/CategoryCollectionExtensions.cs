using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Services.Categories
{
    public static class CategoryCollectionExtensions
    {
        /// <summary>The current project's categories whose ids are <paramref name="categoryIds"/>, in that order.</summary>
        public static List<Category> CollectCategories(this DocumentContainer docH, IEnumerable<long> categoryIds) =>
            categoryIds.Select(id => docH.Doc.Settings.Categories.get_Item((BuiltInCategory)id)).Where(c => c != null).ToList();
    }
}
