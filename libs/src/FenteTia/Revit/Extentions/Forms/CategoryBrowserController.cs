using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Forms
{
    /// <summary>
    /// What a family-type browser lists: the types of these categories. Its one caller asks for the opening of a door or
    /// window, which the structural-openings code keeps as a door or window (it finds stored openings among the doors and
    /// windows and inserts only a type of the door's or window's own category).
    /// </summary>
    public class CategoryBrowserController
    {
        public List<BuiltInCategory> Categories { get; } = new List<BuiltInCategory> { BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors };
    }
}
