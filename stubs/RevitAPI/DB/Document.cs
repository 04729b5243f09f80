// Stand-in for the Revit API (Autodesk.Revit.DB): an in-memory model, a table of elements by id.
namespace Autodesk.Revit.DB
{
    public partial class Document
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

        /// <summary>The element a reference points at: for a reference through a link, the link instance.</summary>
        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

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

        /// <summary>
        /// The elements of the model as they stand, for a transaction to restore when rolled back: the stand-in takes back
        /// the elements added and deleted since, not the changes of their values.
        /// </summary>
        internal List<KeyValuePair<ElementId, Element>> SnapshotElements() => _elements.ToList();

        internal void RestoreElements(List<KeyValuePair<ElementId, Element>> elements)
        {
            _elements.Clear();
            elements?.ForEach(e => _elements.Add(e.Key, e.Value));
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; set; }
        public bool IsFamilyDocument { get; set; }
        public bool IsModifiable { get; set; } = true;
        public bool IsReadOnly { get; set; }

        /// <summary>Metric or imperial: how the model shows lengths.</summary>
        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        private Units _units;

        /// <summary>The model's display units; those of its unit system until set.</summary>
        public Units GetUnits() => _units ?? new Units(DisplayUnitSystem);

        public void SetUnits(Units units) => _units = units;

        /// <summary>The id of the model's version, the same for the whole session.</summary>
        public Guid VersionGuid { get; } = Guid.NewGuid();

        public static DocumentVersion GetDocumentVersion(Document document) => new DocumentVersion(document.VersionGuid);

        /// <summary>The view the user works in; set by the host or the test.</summary>
        public View ActiveView { get; set; }

        /// <summary>How many times the model was regenerated: the stand-in keeps every change up to date.</summary>
        public int RegenerationCount { get; private set; }

        public void Regenerate() => RegenerationCount++;

        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => ids.ToList().SelectMany(Delete).ToList();

        internal ElementId NewParameterId() => new ElementId(_nextParameterId++);

        private long _nextParameterId = 500000;

        internal ElementId Register(Element element)
        {
            ElementId id;
            if (ReadingId.HasValue)
            {
                id = new ElementId(ReadingId.Value);
                _nextId = Math.Max(_nextId, ReadingId.Value + 1);
                ReadingId = null;
            }
            else
            {
                id = new ElementId(_nextId++);
            }

            _elements.Add(id, element);
            return id;
        }

        /// <summary>The id the next element made gets, as a model file read back gives it (ModelFile).</summary>
        internal long? ReadingId { get; set; }

        /// <summary>Element ids made from now on come after <paramref name="id"/> (ModelFile).</summary>
        internal void ReserveElementId(long id) => _nextId = Math.Max(_nextId, id + 1);

        /// <summary>Parameter ids made from now on come after <paramref name="id"/> (ModelFile).</summary>
        internal void ReserveParameterId(long id) => _nextParameterId = Math.Max(_nextParameterId, id + 1);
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

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private ProjectInfo _projectInformation;

        /// <summary>The project information element, made on first use.</summary>
        public ProjectInfo ProjectInformation => _projectInformation ??= new ProjectInfo(this);
    }

    /// <summary>The project information of a document: the project's name (Revit's default "Project Name").</summary>
    public class ProjectInfo : Element
    {
        public ProjectInfo(Document document) : base(document, null, "Project Name")
        {
        }
    }

    /// <summary>A model's version id.</summary>
    public class DocumentVersion
    {
        public DocumentVersion(Guid versionGuid) => VersionGUID = versionGuid;

        public Guid VersionGUID { get; }
    }
}
