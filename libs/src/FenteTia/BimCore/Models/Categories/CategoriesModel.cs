using Autodesk.Revit.DB;

namespace FenteTia.BimCore.Models.Categories
{
    /// <summary>The categories one may choose from, and those chosen.</summary>
    public class CategoriesModel
    {
        private List<Category> _available = new List<Category>();
        private List<Category> _selected = new List<Category>();

        public CategoriesModel SetAvailable(IEnumerable<Category> categories)
        {
            _available = categories?.ToList() ?? new List<Category>();
            return this;
        }

        public CategoriesModel SetSelected(IEnumerable<Category> categories)
        {
            _selected = categories?.ToList() ?? new List<Category>();
            return this;
        }

        public List<Category> GetAvailable() => _available;

        public List<Category> GetSelected() => _selected;
    }
}
