using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.ExtensionMethods
{
    public static class CategoryExtensions
    {
        /// <summary>The built-in category whose id the category has.</summary>
        public static BuiltInCategory GetBuiltInCategory(this Category category) => (BuiltInCategory)category.Id.Value;

        /// <summary>The id's number as an int.</summary>
        public static int GetInt(this ElementId id) => (int)id.Value;
    }
}
