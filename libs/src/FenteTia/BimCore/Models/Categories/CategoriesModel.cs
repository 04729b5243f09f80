using Autodesk.Revit.DB;

namespace FenteTia.BimCore.Models.Categories
{
    /// <summary>
    /// A choice of categories: those that can be chosen and those chosen. Each setter keeps the given list.
    /// </summary>
    public class CategoriesModel
    {
        private List<Category> _available = new List<Category>();
        private List<Category> _selected = new List<Category>();

        public CategoriesModel SetAvailable(List<Category> categories)
        {
            _available = categories ?? new List<Category>();
            return this;
        }

        public CategoriesModel SetSelected(List<Category> categories)
        {
            _selected = categories ?? new List<Category>();
            return this;
        }

        public List<Category> GetAvailable() => _available;

        public List<Category> GetSelected() => _selected;
    }
}
