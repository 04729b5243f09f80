/*
 * Finds pairs of host and cutting elements in a Revit model whose solids truly overlap, and
 * returns them as interference results. Create hands out the runner as ISetHostCategories, so host
 * categories must be set first and cutting categories second; only then are the optional fluent
 * setters reachable. Run first checks the current selection in both directions. It scans all host
 * elements from the providers only when the selection holds nothing of the available categories.
 * For each element, candidates are gathered per document with a category and bounding-box filter
 * and then confirmed by a solid boolean test. The progress counters and the outline cache are
 * shared state that Run resets.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Filtering;
using FenteTia.BimCore.Filtering.ElementFilters;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Categories;
using FenteTia.BimCore.Services.ElementProviders;
using FenteTia.BimCore.Services.ElementProviders.ByCategories;
using FenteTia.Common.Filtering.Implementations;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.Providers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.ExtensionMethods;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Infrastructure.ElementsProviders;
using FenteTia.Utilities.Extensions;
using FenteTia.CollectionExtensions;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    /// <summary>
    /// real hosts: walls, floors, beams, ducts, ceilings, 
    /// possible planes: 
    /// i, generic, planes (real hosts)
    /// ii showing intersections between walls in details (planes)
    /// iii plans for architecture, structure, etc (planes)
    /// </summary>
    public class InterferenceRunner : ISetCuttingCategories, ISetHostCategories
    {
        #region Fields and Constructors
        /// <summary>
        /// Supplies the selection and element providers, and the full list of documents used when
        /// no document list was set.
        /// </summary>
        private readonly DocumentContainer _docH;
        /// <summary>
        /// The available categories only decide whether the current selection counts as valid; the
        /// actual searches and collision filters use the selected lists below.
        /// </summary>
        private List<BuiltInCategory> _cuttingCategories;
        private List<BuiltInCategory> _hostCategories;
        private List<BuiltInCategory> _cuttingCategoriesSelected;
        private List<BuiltInCategory> _hostCategoriesSelected;

        /// <summary>
        /// The progress percentage is _counter divided by _totalCount; both are reset before each
        /// selection or host scan.
        /// </summary>
        private int _totalCount;
        private int _counter;

        /// <summary>
        /// When a list is null or empty, FindInterferingElements falls back to every document in
        /// _docH.
        /// </summary>
        private List<DocumentInfo> _hostDocuments;
        private List<DocumentInfo> _cuttersDocuments;
        
        /// <summary>
        /// When set, collectors are scoped to this view, except for linked documents that have a
        /// non-empty linked visibility filter.
        /// </summary>
        private View _view;
        /// <summary>
        /// Its SolidExtractor provides the solids used for the overlap test.
        /// </summary>
        private readonly MasterElementParsingController _masterParser;
        /// <summary>
        /// This is never null, because it starts as the empty reporter and ReportProgressWith
        /// rejects null; RunForElements relies on that when it calls it without a null check.
        /// </summary>
        private IProgressReportService _progressReportService = EmptyProgressReporter.Empty;
        /// <summary>
        /// Each PostProcessing call chains another step after this do-nothing start, so the steps
        /// run in the order they were added.
        /// </summary>
        private ICollectionProcessing _postProcessing = EmptyCollectionProcessor.DoNothing();
        /// <summary>
        /// Outlines are cached by element UID in the element's own document and are transformed per
        /// target document afterwards, so one entry serves every document; Run clears the cache.
        /// </summary>
        private Dictionary<string, Outline> _outlineCache = new Dictionary<string, Outline>();

        /// <summary>
        /// Both filters are applied to each candidate found in FindInterferingElements, and both
        /// must accept it.
        /// </summary>
        private IFilter<IBimElement> _iBimElementsFilter = new EmptyFilter<IBimElement>();
        private IFilter<IBimElement> _linkediBimElementVisibilityFilter = new EmptyFilter<IBimElement>();

        private InterferenceRunner(DocumentContainer docH,
            MasterElementParsingController masterParser)
        {
            _docH = docH;
            _masterParser = masterParser;

            // By default, candidates that are curtain walls or curtain-grid roofs are rejected;
            // SetIBimElementsFilter replaces this, and passing null there removes the exclusion
            // entirely.
            _iBimElementsFilter = new PredicateIBimElemFilter(
                host => host.IsNotACurtainWall() && host.IsNoACurtainGridRoof(), false);
        }

        /// <summary>
        /// Returning the host-category interface forces the call order: host categories, then
        /// cutting categories, then the other setters.
        /// </summary>
        internal static ISetHostCategories Create(DocumentContainer docH,
            MasterElementParsingController masterParser)
        {
            return new InterferenceRunner(docH, masterParser);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// set selection categories for host elements. if not set - will try to find current revit selection
        /// </summary>
        public ISetCuttingCategories SetHostCategories(CategoriesModel categories)
        {
            if (categories is null)
            {
                throw new System.ArgumentNullException("categories");
            }

            // Available categories feed the selection check, while selected categories drive the
            // searches and category filters.
            _hostCategories = categories.GetAvailable()
                .Select(x => x.GetBuiltInCategory()).ToList();
            _hostCategoriesSelected = categories.GetSelected()
                .Select(x => x.GetBuiltInCategory()).ToList();
            return this;
        }

        /// <summary>
        /// set selection categories for cutting elements. if not set - will try to find current revit selection
        /// </summary>
        public InterferenceRunner SetCuttingCategories(CategoriesModel categories)
        {
            if (categories is null)
            {
                throw new System.ArgumentNullException("categories");
            }

            _cuttingCategories =
                categories.GetAvailable().Select(x => x.GetBuiltInCategory()).ToList();
            _cuttingCategoriesSelected =
                categories.GetSelected().Select(x => x.GetBuiltInCategory()).ToList();
            return this;
        }

        /// <summary>
        /// add BuiltInCategories to the categories, which are used to find host elements, via a selection
        /// use to add generic structural columns too
        /// </summary>
        public InterferenceRunner SetSupplementaryHostCategories(List<BuiltInCategory> supplementaryHostCategories)
        {
            // A list with no items leaves both category lists unchanged.
            if (!supplementaryHostCategories.IsNotEmpty())
            {
                return this;
            }

            // The extra categories go into both lists, so they count toward selection detection
            // and also get searched; both lists already exist because SetHostCategories must run
            // before this method is reachable.
            _hostCategories.AddRange(supplementaryHostCategories);
            _hostCategoriesSelected.AddRange(supplementaryHostCategories);

            return this;
        }

        /// <summary>
        /// docs which will be searched for host elements. if not set - will use all open docs
        /// </summary>
        public InterferenceRunner SetHostDocuments(List<DocumentInfo> docs)
        {
            // Null or empty means all documents known to the container.
            _hostDocuments = docs;
            return this;
        }

        /// <summary>
        /// docs which will be searched for cutting elements. if not set - will use all open docs
        /// </summary>
        public InterferenceRunner SetCuttingDocuments(List<DocumentInfo> docs)
        {
            _cuttersDocuments = docs;
            return this;
        }

        /// <summary>
        /// Filter only elements which can be seen in the view
        /// NOTE: this could modify the result
        /// </summary>
        public InterferenceRunner ForView(View view)
        {
            _view = view;
            return this;
        }

        public InterferenceRunner SetIBimElementsFilter(IFilter<IBimElement> filter)
        {
            // Null becomes an empty filter rather than failing.
            _iBimElementsFilter = filter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        public InterferenceRunner SetVisibilityFilterForLinkedIBimElements(IFilter<IBimElement> filter)
        {
            _linkediBimElementVisibilityFilter = filter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        public InterferenceRunner ReportProgressWith(IProgressReportService progressReportService)
        {
            if (progressReportService is null)
            {
                throw new System.ArgumentNullException("progressReportService");
            }

            _progressReportService = progressReportService;
            return this;
        }

        public InterferenceRunner PostProcessing(ICollectionProcessing processing)
        {
            if (processing is null)
            {
                throw new System.ArgumentNullException($"{nameof(processing)}");
            }

            // Then appends the new step, so earlier post-processing steps run first.
            _postProcessing = _postProcessing.Then(processing);
            return this;
        }

        #endregion

        #region Run

        /// <summary>
        /// for each "host" element (elements from current selection),
        /// check to find if there is a "real" interference with any of the "cutting" elements
        /// </summary>
        public List<IInterferenceResult> Run()
        {
            try
            {
                _progressReportService?.Show("", "");
                    
                _progressReportService?.SetTitle(
                    CutOpeningMui.GetString("labelInterferenceCheckInProgress",
                        "Running Interference") + "...");
                _progressReportService?.SetComment(
                    CutOpeningMui.GetString("messageProcessingFormTitle",
                        ""));

                // Outlines from a previous run could belong to changed elements, so every run
                // starts with an empty cache.
                _outlineCache.Clear(); //clean cache

                bool validSelection;
                // validSelection is true when the selection held any host or cutter of the
                // available categories, even if no interference was found.
                var result = RunInterferenceForSelection(out validSelection);

                // A valid selection with no hits returns at once and skips the full host scan, so
                // selecting elements narrows the check to them.
                if (result.IsEmpty() && validSelection)
                {
                    return new List<IInterferenceResult>();
                }

                // When the user cancels, whatever was found is post-processed and returned, and
                // the host scan is not started.
                if (_progressReportService?.WasTerminatedByUser() ?? false)
                {
                    return _postProcessing.Process(result).ToList();
                }
                // Reached only when the selection was not valid, so every host element of the
                // selected categories in the host documents is checked.
                if (result.IsEmpty())
                {
                    result = RunByHosts();
                }

                _progressReportService?.HideCancelButton();
                _progressReportService?.ProgressMarque();

                // RunByHosts and RunForElements are iterators, so the search actually runs here
                // while ToList drives the enumeration, still inside the try; exceptions are logged
                // and the finally hides the progress.
                return _postProcessing.Process(result).ToList();
            }
            catch (System.Exception e)
            {
                // Any failure ends in an empty list instead of partial results.
                Logger.WriteLine(e);
            }
            finally
            {
                _progressReportService?.Hide();
            }

            return new List<IInterferenceResult>();
        }

        private IEnumerable<IInterferenceResult> RunInterferenceForSelection(out bool validSelection)
        {
            validSelection = false;
            _totalCount = 0;
            _counter = 0;
            
            // The same curtain-wall and curtain-grid-roof exclusion as the default candidate
            // filter, applied here to the selected hosts themselves.
            System.Predicate<Element> hostIsNotCurtain =
                host => host.IsNotACurtainWall() && host.IsNoACurtainGridRoof();
            
            // These first providers use the available categories only to test whether the
            // selection contains anything relevant.
            var hostSelectionProvider = BySelectionProvider.Create(_docH).ForCategories(_hostCategories)
                .WithAdditionalFilter(new ElementPredicateFilter(hostIsNotCurtain));
            
            var cuttersSelectionProvider = BySelectionProvider.Create(_docH)
                .ForCategories(_cuttingCategories);

            // If either side has selected elements, both directions run; an empty side simply adds
            // no results.
            if (hostSelectionProvider.Provide().IsNotEmpty() ||
                cuttersSelectionProvider.Provide().IsNotEmpty())
            {
                validSelection = true;

                // For example, 3 selected walls and 2 selected ducts give _totalCount 5, and the
                // comment then reads 20%, 40% and so on up to 100%.
                _totalCount = hostSelectionProvider.CountElements();
                _totalCount += cuttersSelectionProvider.CountElements();
                _progressReportService?.ShowCancelButton();
                _progressReportService?.ProgressInit(_totalCount);

                _progressReportService?.SetTitle(
                    CutOpeningMui.GetString("labelInterferenceCheckInProgressFromSelection",
                        "Running interference check"));

                // The providers are rebuilt with the selected categories, so a selected element
                // whose category is available but not selected is ignored here.
                hostSelectionProvider = BySelectionProvider.Create(_docH).ForCategories(_hostCategoriesSelected)
                    .WithAdditionalFilter(new ElementPredicateFilter(hostIsNotCurtain));

                // Direction one: each selected host is checked against the selected cutter
                // categories in the cutter documents.
                var result1 = RunForElements(hostSelectionProvider.Provide(),
                    new LogicalOrFilter(_cuttingCategoriesSelected.ToArray().GetCategoriesFilters()),
                    InterferenceFor.Cutters);

                cuttersSelectionProvider = BySelectionProvider.Create(_docH)
                    .ForCategories(_cuttingCategoriesSelected.ToList());

                // Direction two: each selected cutter is checked against the selected host
                // categories in the host documents, so cutters and hosts swap roles in the
                // results.
                var result2 = RunForElements(cuttersSelectionProvider.Provide(),
                    new LogicalOrFilter(_hostCategoriesSelected.ToArray().GetCategoriesFilters()),
                    InterferenceFor.Hosts);

                // Concat stays lazy, so neither direction is searched until the caller enumerates.
                return result1.Concat(result2);
            }

            return Enumerable.Empty<IInterferenceResult>();
        }

        private IEnumerable<IInterferenceResult> RunByHosts()
        {
            // One provider per category or document combination, honouring the host documents, the
            // view and both element filters; a null list or view means no restriction.
            var providers = ElementsProvidersBuilder.Create(_docH)
                .ForCategories(_hostCategoriesSelected)
                .SearchInDocuments(_hostDocuments)
                .InView(_view)
                .WithAdditionalIBimElementFilter(_iBimElementsFilter)
                .WithVisibilityFilterForLinkedIBimElements(_linkediBimElementVisibilityFilter)
                .Build();

            // The count covers every host from all providers, so the percentage spans the whole
            // scan.
            _totalCount = providers.CountElements();
            _counter = 0;
           
            _progressReportService?.ShowCancelButton();
            _progressReportService?.ProgressInit(_totalCount);
            foreach (var provider in providers)
            {
                var result = RunForElements(provider.Provide(),
                    new LogicalOrFilter(_cuttingCategoriesSelected.ToArray().GetCategoriesFilters()),
                    InterferenceFor.Cutters);

                foreach (var iInterferenceResult in result)
                {
                    yield return iInterferenceResult;
                }
                // Cancellation is also checked between providers, so the remaining providers are
                // skipped once the current one finishes.
                if (_progressReportService?.WasTerminatedByUser() ?? false)
                {
                    break;
                }
            }
        }

        #endregion

        #region Search for Intersections

        private IEnumerable<IInterferenceResult> RunForElements(
            IEnumerable<IBimElement> elements, ElementFilter categoryFilter,
            InterferenceFor interferenceFor)
        {
            foreach (var element in elements)
            {
                // Checked before each element, so a cancelled run stops without counting the next
                // one.
                if (_progressReportService?.WasTerminatedByUser() ?? false)
                {
                    break;
                }

                _counter++;

                // The "0%" format multiplies by 100, so for example 1 of 4 becomes "25%".
                _progressReportService.SetComment(((double)_counter / (double)_totalCount).ToString("0%"));
                _progressReportService.ProgressNext();

                // A stacked wall is split into its member walls so that each member is tested with
                // its own outline and solid.
                var subElements = GetSubElements(element);

                foreach (var subElement in subElements)
                {
                    foreach (var iInterferenceResult in
                        FindInterferingElements(subElement, categoryFilter, interferenceFor))
                    {
                        yield return iInterferenceResult;
                    }
                }
            }
        }

        private List<IBimElement> GetSubElements(IBimElement element)
        {
            // A stacked wall with no members falls through and is used as a single element.
            if (element.E is Wall wall && wall.IsStackedWall)
            {
                var members = element.GetStackedWallMembers();
                if (members.IsNotEmpty())
                {
                    return members;
                }
            }

            return new List<IBimElement> { element };
        }
        
        private IEnumerable<IInterferenceResult> FindInterferingElements(
            IBimElement forElement, ElementFilter collisionCategoriesFilter, InterferenceFor interferenceFor)
        {
            // Looking for cutters searches the cutter documents; looking for hosts searches the
            // host documents.
            var documents = interferenceFor == InterferenceFor.Cutters
                ? _cuttersDocuments
                : _hostDocuments;

            if (documents.IsEmpty())
            {
                documents = _docH.AllDocumentsInfo;
            }

            foreach (var docInfo in documents)
            {
                if (_progressReportService?.WasTerminatedByUser() ?? false)
                {
                    break;
                }

                var filter = ConstructSearchFilter(forElement, collisionCategoriesFilter, docInfo);
                if (filter is null)
                    continue;
                
                // For a linked document with a non-empty linked visibility filter, visibility is
                // judged by that filter, so the view-scoped collector and the document-for-view
                // check are bypassed.
                bool isViewApplicable = _view != null;
                if (isViewApplicable && docInfo.LinkDocInst != null && _linkediBimElementVisibilityFilter != null &&
                    !(_linkediBimElementVisibilityFilter is EmptyFilter<IBimElement>))
                {
                    isViewApplicable = false;
                }

                // Documents that are not valid for the view are skipped entirely when the view
                // applies.
                if (isViewApplicable && !docInfo.ValidForView(_view.Id))
                    continue;

                // A view-scoped collector returns only elements visible in that view.
                var collector = isViewApplicable
                    ? new FilteredElementCollector(docInfo.Doc, _view.Id)
                    : new FilteredElementCollector(docInfo.Doc);

                // Element types and view-specific elements are excluded, and the category and
                // outline filter is applied inside the collector.
                foreach (var cutType in collector.WhereElementIsNotElementType().WhereElementIsViewIndependent()
                             .WherePasses(filter))
                {
                    var iBimElement = ElementAndDocInstance.Create(cutType, docInfo);
                    // Both filters must accept the wrapped candidate; the default empty filters
                    // accept it.
                    if (!_linkediBimElementVisibilityFilter.Belongs(iBimElement) ||
                        !_iBimElementsFilter.Belongs(iBimElement))
                        continue;
                    
                    // A bounding-box overlap alone is not enough; the solids must really share
                    // volume.
                    if (!IsValidSolidIntersection(forElement, iBimElement, docInfo))
                        continue;
                    
                    // The element under test is the host when searching for cutters, and the
                    // cutter when searching for hosts.
                    switch (interferenceFor)
                    {
                        case InterferenceFor.Cutters:
                            // create cutters and analyze given hosts;
                            yield return InterferenceResult.CreateNewInterferenceResult(
                                HostElement.Create(forElement),
                                new Cutter(iBimElement));
                            break;
                        case InterferenceFor.Hosts:
                            // create hosts and analyze if it was cut by a given cutter
                            yield return 
                                InterferenceResult.CreateNewInterferenceResult(
                                    HostElement.Create(iBimElement),
                                    new Cutter(forElement));
                            break;
                    }
                }

                // The collector is disposed only after all of its matches have been yielded.
                collector.Dispose();
            }
        }

        private ElementFilter ConstructSearchFilter(IBimElement forElement,
            ElementFilter collisionCategoriesFilter, DocumentInfo docInfo, bool addSolidFilter = false)
        {
            try
            {
                // The element's cached outline is moved from its own document into the searched
                // document; a null result makes the caller skip this document.
                var transformedBbox = GetOutline(forElement).TransformOutlineToDocument(forElement.DocInfo, docInfo);
                if (transformedBbox is null)
                {
                    return null;
                }

                // Both the category filter and the outline filter must pass.
                var filters = new List<ElementFilter>
                {
                    collisionCategoriesFilter,
                    transformedBbox.GetComplexBoundingBoxOutlineFilter()
                };
                
                // In this class the method is called without addSolidFilter, so only the category
                // and outline filters are combined.
                if (addSolidFilter)
                {
                    var solid = _masterParser.SolidExtractor.GetSolid(forElement, docInfo);
                    if(solid != null)
                    {
                        filters.Add(new ElementIntersectsSolidFilter(solid));
                    }
                }

                return new LogicalAndFilter(filters);
            }
            catch (System.Exception e)
            {
                // A failure here is logged and returns null, so only this document is skipped for
                // this element.
                Logger.WriteLine(e);
            }

            return null;
        }

        private Outline GetOutline(IBimElement forElement)
        {
            if (_outlineCache.TryGetValue(forElement.UID, out Outline outline))
            {
                return outline;
            }
            else
            {
                // Computed only on a cache miss; later lookups for the same UID during the run
                // reuse it.
                var bbox = forElement.E.GetOutline();
                _outlineCache.Add(forElement.UID, bbox);
                return bbox;
            }
        }

        private bool IsValidSolidIntersection(IBimElement firstElement, IBimElement secondElement,
            DocumentInfo inDocInfo)
        {
            try
            {
                // Both solids are requested for the searched document; a missing solid on either
                // side counts as no interference.
                var solid1 = _masterParser.SolidExtractor.GetSolid(firstElement, inDocInfo);
                if (solid1 is null)
                {
                    return false;
                }

                var solid2 = _masterParser.SolidExtractor.GetSolid(secondElement, inDocInfo);
                if (solid2 is null)
                {
                    return false;
                }

                // The volume of solid1 minus solid2 equals solid1's volume within 1e-05 (Revit
                // internal units) when the solids share no volume. For example, 2.0 minus 2.0
                // returns false, while a result of 1.5 means an overlap of 0.5.
                var s1Minuss2 =
                    solid1.ExecuteBooleanOperation(solid2, BooleanOperationsType.Difference, true, true);
                if (solid1.Volume.IsDoublesEqualWithTolerance(s1Minuss2.Volume, 1e-05))
                {
                    return false;
                }

                var s2Minuss1 =
                    solid2.ExecuteBooleanOperation(solid1, BooleanOperationsType.Difference, true, true);

                // The reverse difference must also produce a solid for the pair to be accepted.
                return s1Minuss2 != null && s2Minuss1 != null;
            }
            catch (System.Exception e)
            {
                // Any exception while extracting solids or running the boolean steps is logged and
                // treated as no interference.
                Logger.WriteLine(e);
            }

            return false;
        }

        #endregion
    }

    #region NOTES

    //NOTE BBox intersection gives false information therefore solids  colliding check

    #endregion
}
