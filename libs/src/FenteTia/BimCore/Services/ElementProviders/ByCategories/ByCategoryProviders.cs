using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Filtering.Implementations;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Services.ElementProviders.ByCategories
{
    /// <summary>The elements of some categories that the user has selected in the current project.</summary>
    public class BySelectionProvider : IIBimElementsProvider
    {
        private readonly DocumentContainer _docH;
        private readonly List<BuiltInCategory> _categories = new List<BuiltInCategory>();
        private IFilter<Element> _filter = new EmptyFilter<Element>();

        private BySelectionProvider(DocumentContainer docH) => _docH = docH;

        public static BySelectionProvider Create(DocumentContainer docH) => new BySelectionProvider(docH);

        public BySelectionProvider ForCategories(IEnumerable<BuiltInCategory> categories)
        {
            _categories.AddRange(categories ?? Enumerable.Empty<BuiltInCategory>());
            return this;
        }

        public BySelectionProvider AddCategory(BuiltInCategory category)
        {
            _categories.Add(category);
            return this;
        }

        public BySelectionProvider WithAdditionalFilter(IFilter<Element> filter)
        {
            _filter = filter ?? new EmptyFilter<Element>();
            return this;
        }

        public IEnumerable<IBimElement> Provide()
        {
            var doc = _docH.Doc;
            var selected = _docH.UiDoc?.Selection.GetElementIds() ?? new List<ElementId>();
            return selected.Select(doc.GetElement)
                .Where(e => e?.Category != null && _categories.Contains(e.Category.BuiltInCategory) && _filter.Belongs(e))
                .Select(e => (IBimElement)ElementAndDocInstance.Create(e, _docH.CurrentProjectDocumentInfo))
                .ToList();
        }
    }

    /// <summary>
    /// The elements (not types) of some categories in some documents, those visible in a view when one is given;
    /// each passes the element filter and the element-with-document filters set.
    /// </summary>
    public class ByDocumentInfoProvider : IIBimElementsProvider, ISetCategories<ByDocumentInfoProvider>
    {
        private readonly List<DocumentInfo> _documents;
        private List<BuiltInCategory> _categories = new List<BuiltInCategory>();
        private View _view;
        private IFilter<Element> _filter = new EmptyFilter<Element>();
        private IFilter<IBimElement> _bimFilter = new EmptyFilter<IBimElement>();
        private IFilter<IBimElement> _linkedVisibilityFilter = new EmptyFilter<IBimElement>();

        private ByDocumentInfoProvider(IEnumerable<DocumentInfo> documents) => _documents = documents.ToList();

        public static ByDocumentInfoProvider Create(IEnumerable<DocumentInfo> documents) => new ByDocumentInfoProvider(documents);

        public ByDocumentInfoProvider ForCategories(List<BuiltInCategory> categories)
        {
            _categories = categories ?? new List<BuiltInCategory>();
            return this;
        }

        /// <summary>The categories given as the categories themselves (as the elements carry them).</summary>
        public ByDocumentInfoProvider ForCategories(List<Category> categories) =>
            ForCategories(categories?.Where(c => c != null).Select(c => c.BuiltInCategory).Distinct().ToList());

        public ByDocumentInfoProvider ByView(View view)
        {
            _view = view;
            return this;
        }

        public ByDocumentInfoProvider WithAdditionalElementFilter(IFilter<Element> filter)
        {
            _filter = filter ?? new EmptyFilter<Element>();
            return this;
        }

        public ByDocumentInfoProvider WithAdditionalIBimElementFilter(IFilter<IBimElement> filter)
        {
            _bimFilter = filter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        public ByDocumentInfoProvider WithVisibilityFilterForLinkedIBimElements(IFilter<IBimElement> filter)
        {
            _linkedVisibilityFilter = filter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        public IEnumerable<IBimElement> Provide()
        {
            foreach (DocumentInfo docInfo in _documents)
            {
                if (_categories.Count == 0)
                {
                    continue;
                }

                // A view of the main model limits only the main model's elements; linked ones go through the
                // visibility filter.
                var collector = _view != null && docInfo.LinkDocInst == null
                    ? new FilteredElementCollector(docInfo.Doc, _view.Id)
                    : new FilteredElementCollector(docInfo.Doc);
                foreach (Element e in collector.WhereElementIsNotElementType().WherePasses(new ElementMulticategoryFilter(_categories)))
                {
                    IBimElement item = ElementAndDocInstance.Create(e, docInfo);
                    if (_filter.Belongs(e) && _bimFilter.Belongs(item) && (docInfo.LinkDocInst == null || _linkedVisibilityFilter.Belongs(item)))
                    {
                        yield return item;
                    }
                }
            }
        }
    }
}
