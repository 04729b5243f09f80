/*
 * Gathers the settings for element searches across several documents and turns them into one
 * ByDocumentInfoProvider per document. A caller starts with Create, sets categories through the
 * ISetCategories stage, can narrow documents, view and filters, and then calls Build. Every
 * setting is held in fields until Build passes the same values to each provider. Without a
 * SearchInDocuments call the search covers every document in the container.
 */
namespace FenteTia.CutOpening.BL.Infrastructure.ElementsProviders
{
    using System;
    using System.Linq;
    using BimCore.Services.ElementProviders;
    using BimCore.Services.ElementProviders.ByCategories;
    using Common.Filtering.Implementations;
    using Common.Filtering.Interfaces;
    using BimCore.Models.BimElement;
    using CollectionExtensions;
    using ElementExtentions;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using BimCore.Filtering.ElementFilters;
    using Domain.DataStructures.BimElements;
    using Domain.DataStructures.ParsingResults;
    using Utilities;
    using Utilities.Extensions;

    public class ElementsProvidersBuilder :
        ISetCategories<ElementsProvidersBuilder>
    {
        private readonly DocumentContainer _docH;
        private List<DocumentInfo> _analisysDocuments;
        /// <summary>
        /// Starts empty so AddCategory can append even when no ForCategories call came first.
        /// </summary>
        private List<BuiltInCategory> _categories = [];
        private View _view;
        private IFilter<Element> _multiElementsFilter = new EmptyFilter<Element>();
        /// <summary>
        /// Unlike _multiElementsFilter, this field and the next start as null, and they reach the
        /// providers as null unless their setter is called.
        /// </summary>
        private IFilter<IBimElement> _multiIbimElementsFilter;
        private IFilter<IBimElement> _linkediBimElementVisibilityFilter;

        private ElementsProvidersBuilder(DocumentContainer docH)
        {
            _docH = docH;
            // The default document set is every document known to the container, and only
            // SearchInDocuments replaces it.
            _analisysDocuments = docH.AllDocumentsInfo;
        }

        /// <summary>
        /// Only the members of the returned interface are reachable until one of them hands back
        /// the builder itself.
        /// </summary>
        public static ISetCategories<ElementsProvidersBuilder> Create(DocumentContainer docH)
        {
            return new ElementsProvidersBuilder(docH);
        }

        public ElementsProvidersBuilder ForCategories(List<Category> categories)
        {
            // A null list and an empty list are both rejected with ArgumentNullException.
            if (CollectionUtils.IsNullOrEmptyIList(categories))
            {
                throw new ArgumentNullException(nameof(categories));
            }

            // Each category id is cast to BuiltInCategory, which relies on built-in category ids
            // matching the enum values; the new list replaces any categories set before.
            _categories = categories.
                Select(c=> (BuiltInCategory)c.Id.IntOrLong()).ToList();
            return this;
        }

        public ElementsProvidersBuilder ForCategories(List<BuiltInCategory> categories)
        {
            if (CollectionUtils.IsNullOrEmptyIList(categories))
            {
                throw new ArgumentNullException(nameof(categories));
            }

            // The caller's list object is stored as is, so a later AddCategory also adds to that
            // same list.
            _categories = categories;
            return this;
        }

        public ElementsProvidersBuilder AddCategory(BuiltInCategory category)
        {
            // INVALID is refused with ArgumentNullException; duplicates are not checked and are
            // appended as given.
            if (category == BuiltInCategory.INVALID)
            {
                throw new ArgumentNullException(nameof(category));
            }

            _categories.Add(category);
            return this;
        }

        public ElementsProvidersBuilder SearchInDocuments(List<DocumentInfo> documents)
        {
            // Replaces the default of all container documents; it must not be null, because Build
            // loops over it.
            _analisysDocuments = documents;
            return this;
        }

        public ElementsProvidersBuilder InView(View view)
        {
            // A null view, which is the default, is passed on to ByView unchanged.
            _view = view;
            return this;
        }

        internal ElementsProvidersBuilder WithAdditionalFilter(IFilter<Element> multiElementsFilter)
        {
            // Null falls back to EmptyFilter, so the providers always get a filter object for this
            // setting.
            _multiElementsFilter = multiElementsFilter ?? new EmptyFilter<Element>();
            return this;
        }

        internal ElementsProvidersBuilder
            WithAdditionalIBimElementFilter(IFilter<IBimElement> multiElementsFilter)
        {
            _multiIbimElementsFilter = multiElementsFilter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        internal ElementsProvidersBuilder
            WithVisibilityFilterForLinkedIBimElements(IFilter<IBimElement> multiElementsFilter)
        {
            _linkediBimElementVisibilityFilter = multiElementsFilter ?? new EmptyFilter<IBimElement>();
            return this;
        }

        /// <summary>
        /// Each document gets its own provider over a one-element array, with the same categories,
        /// view and filters; an empty document list gives an empty result.
        /// </summary>
        public List<IIBimElementsProvider> Build()
        {
            List<IIBimElementsProvider> providers = new List<IIBimElementsProvider>();
            foreach (DocumentInfo analisysDocument in _analisysDocuments)
            {
                providers.Add(ByDocumentInfoProvider.Create(new[] {analisysDocument})
                    .ForCategories(_categories)
                    .ByView(_view)
                    .WithAdditionalElementFilter(_multiElementsFilter)
                    .WithAdditionalIBimElementFilter(_multiIbimElementsFilter)
                    .WithVisibilityFilterForLinkedIBimElements(_linkediBimElementVisibilityFilter));
            }

            return providers;
        }
    }
}
