using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Forms
{
    /// <summary>What a family-type browser lists: the types of these categories (openings are generic models).</summary>
    public class CategoryBrowserController
    {
        public List<BuiltInCategory> Categories { get; } = new List<BuiltInCategory> { BuiltInCategory.OST_GenericModel };
    }
}
