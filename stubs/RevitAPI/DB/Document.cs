// Stand-in for the Revit API (Autodesk.Revit.DB): an in-memory model, a table of elements by id.
namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1000;

        public Document(string title = "Project")
        {
            Title = title;
        }

        public Settings Settings { get; } = new Settings();
        public string Title { get; set; }
        public string PathName { get; set; } = string.Empty;
        public bool IsLinked { get; set; }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out Element e) ? e : null;

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        /// <summary>All elements of the model, in the order they were added.</summary>
        public IEnumerable<Element> Elements => _elements.Values;

        public ICollection<ElementId> Delete(ElementId id)
        {
            var deleted = new List<ElementId>();
            if (_elements.Remove(id))
            {
                deleted.Add(id);
            }

            return deleted;
        }

        internal ElementId Register(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements.Add(id, element);
            return id;
        }
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    /// <summary>The model's categories, made on first use, named after the built-in category.</summary>
    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> _categories = new Dictionary<BuiltInCategory, Category>();

        public Category get_Item(BuiltInCategory category)
        {
            if (!_categories.TryGetValue(category, out Category result))
            {
                result = new Category(category, category.ToString().Replace("OST_", string.Empty));
                _categories.Add(category, result);
            }

            return result;
        }
    }
}
