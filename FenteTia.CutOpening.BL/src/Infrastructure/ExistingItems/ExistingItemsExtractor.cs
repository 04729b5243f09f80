/*
 * Finds openings that carry stored interference data and turns them into interference results. The
 * class is wired in a fixed order: Init, then Set with the converter, then Set with the storage
 * schema, which also builds the filter that every search uses, so the collecting methods need both
 * stages done. Create does this with one schema shared by the converter and the extractor.
 * Searches read the current project document, the active view, the selection or, in
 * CollectAllItems, every container document. Most collecting methods are iterators, so nothing is
 * searched until the result is enumerated.
 */
namespace FenteTia.CutOpening.BL.Infrastructure.ExistingItems
{
    using Autodesk.Revit.DB;
    using Domain.DTO;
    using ElementExtentions;
    using BimCore.ExtensionMethods;
    using BimCore.Filtering.ElementFilters;
    using BimCore.Models.BimElement;
    using BimCore.Services.ElementProviders;
    using BimCore.Services.ElementProviders.ByCategories;
    using CollectionExtensions;
    using Common.Filtering.Interfaces;
    using Common.Infrastructure;
    using CommonControls.UI.Progress;
    using Controllers;
    using Domain.DataStructures.BimElements;
    using Domain.Enums;
    using ElementUtils.PersistanceUtils;
    using ExtensionMethods;
    using ExtensibleStorageSchema;
    using HelperClasses.InterfaceWrappers;
    using Mui;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure.ElementsProviders;

    /// <summary>
    /// Extractor for existing openings that carry stored interference information
    /// </summary>
    public class ExistingItemsExtractor :
        ISetFromDtoConverter<ISetExternalStorageSchema<ExistingItemsExtractor>>,
        IRequiredFieldSetter<ClashFromDtoConverter, ISetExternalStorageSchema<ExistingItemsExtractor>>,
        ISetExternalStorageSchema<ExistingItemsExtractor>,
        IRequiredFieldSetter<GeneralElementSchema<InterferenceResultDto>, ExistingItemsExtractor>
    {
        private readonly DocumentContainer _docH;
        private GeneralElementSchema<InterferenceResultDto> _externalStorageSchema;
        /// <summary>
        /// Built from the schema's HasInfo in the schema setter and null until that call.
        /// </summary>
        private IFilter<Element> _hasCutoutInsertionInformationFilter;
        private ClashFromDtoConverter _fromDtoConverter;
        
        /// <summary>
        /// Optional; every call on it is null-conditional, so a null service just means no progress
        /// is shown.
        /// </summary>
        public IProgressReportService ProgressReportService { get; set; }

        private ExistingItemsExtractor(DocumentContainer docH)
        {
            _docH = docH;
        }

        public static ISetFromDtoConverter<ISetExternalStorageSchema<ExistingItemsExtractor>> Init(DocumentContainer docH)
        {
            return new ExistingItemsExtractor(docH);
        }
        public static ExistingItemsExtractor Create(DocumentContainer docH)
        {
           // One schema instance goes to both the converter and the extractor, so both read the
           // same stored data.
           GeneralElementSchema<InterferenceResultDto> externalStorageSchemaHandler =
               new ClashResultSchemaProvider().Provide();
            return Init(docH)
                .Set(ClashFromDtoConverter.Init(docH)
                    .Set(externalStorageSchemaHandler)
                    .Set(new MasterElementParsingController(docH)))
                    .Set(externalStorageSchemaHandler);
        }

        public ISetExternalStorageSchema<ExistingItemsExtractor> Set(ClashFromDtoConverter fromDtoConverter)
        {
            _fromDtoConverter = fromDtoConverter;
            return this;
        }

        public ExistingItemsExtractor Set(GeneralElementSchema<InterferenceResultDto> externalStorageSchema)
        {
            _externalStorageSchema = externalStorageSchema;
            // This setter is the only place the filter is built, so every search method depends on
            // this call.
            _hasCutoutInsertionInformationFilter =
                new ElementPredicateFilter(_externalStorageSchema.HasInfo);
            return this;
        }

        public ExistingItemsExtractor SetProgressReportService(IProgressReportService progressReportService)
        {
            ProgressReportService = progressReportService;
            return this;
        }

        public IEnumerable<IInterferenceResult> CollectCurrentForRevision()
        {
            // These calls run only once enumeration starts, because the method is an iterator.
            ProgressReportService?.Show(true);
            ProgressReportService?.SetTitle(CutOpeningMui.GetString("globalCaptionExtractingOpenings",
                                                @"Extracting Openings") + @"...");
            ProgressReportService?.SetComment(CutOpeningMui
                .GetString("messageExtractingCurrentOpenings"));

            // Distinct drops openings reached more than once, for example one opening found both
            // directly and through its selected host.
            List<IBimElement> existingItemsSelection =
                CollectFromSelection()
                    .Distinct()
                    .ToList();

            // When nothing usable comes from the selection, the search falls back to openings with
            // stored data in the active view.
            if (existingItemsSelection.IsEmpty())
            {
                existingItemsSelection = CollectCurrentDocumentInserts(_docH.ActiveView).ToList();
            }

            int totalCount = existingItemsSelection.Count();
            int counter = 0;
            // Example: with 12 openings, the third step reports 3 of 12 before that opening is
            // converted and yielded.
            ProgressReportService?.ProgressInit(totalCount);
            foreach (var item in existingItemsSelection)
            {
                counter++;
                ProgressReportService?.SetPercentage(
                    counter,
                    totalCount);
                ProgressReportService?.ProgressNext();
                yield return _fromDtoConverter.Convert(item);
            }

            // Reached only when the caller enumerates to the end; stopping early leaves the
            // progress display as it is.
            ProgressReportService?.Reset();
            ProgressReportService?.Hide();
        }


        private IEnumerable<IBimElement> CollectFromSelection()
        {
            // Besides openings, the selection search accepts host and cutting categories, so
            // selecting a host or cutting element can lead to the openings tied to it.
            BySelectionProvider selectedProvider =
                BySelectionProvider.Create(_docH)
                    .ForCategories(SupportedCategoriesUtils.SupportedMepOpeningCategories);
            SupportedCategoriesUtils.SupportedHostCategories.ForEachExt(hostCategory =>
            {
                selectedProvider.AddCategory((BuiltInCategory) hostCategory);
            });
            SupportedCategoriesUtils.SupportedSupplementaryHostCategories.ForEachExt(hostCategory =>
            {
                selectedProvider.AddCategory(hostCategory);
            });
            SupportedCategoriesUtils.SupportedCuttingCategories.ForEachExt(cuttingCategory =>
            {
                selectedProvider.AddCategory((BuiltInCategory) cuttingCategory);
            });
            SupportedCategoriesUtils.SupportedMepFabricationCurvesCuttingCategories.ForEachExt(cuttingCategory =>
            {
                selectedProvider.AddCategory((BuiltInCategory) cuttingCategory);
            });

            List<IBimElement> refreshedSelectedElements = selectedProvider.Provide().ToList();

            List<IInterferenceResult> allCurrentExistingItems = new List<IInterferenceResult>();
            // The whole current document is converted only when some selected element lacks stored
            // data and so needs matching. An empty selection, or one made only of openings, skips
            // it. Example: selecting one opening and one wall loads the list because of the wall.
            if(!refreshedSelectedElements.All(item => _hasCutoutInsertionInformationFilter.Belongs(item.E)))
            {
                allCurrentExistingItems = CollectCurrentDocumentItems().ToList();
            }
            
            foreach (IBimElement selected in refreshedSelectedElements)
            {
                // An element can pass more than one of these checks, so the same opening can be
                // yielded by several branches.
                if (_hasCutoutInsertionInformationFilter.Belongs(selected.E))
                {
                    yield return selected;
                }

                if (SupportedCategoriesUtils.IsSupportedCuttingElementCo(selected.E))
                {
                    // Results without an insert element are skipped before they are matched
                    // against the selected cutting element.
                    foreach (IInterferenceResult item in allCurrentExistingItems.FindAll(item =>
                                 item.Insert.HasElement() && selected.BelongsToCuttingElement(item)))
                    {
                        yield return item.Insert;
                    }
                }

                if (SupportedCategoriesUtils.IsSupportedHostElementCo(selected.E))
                {
                    // Same matching for hosts: selecting a host yields every stored opening whose
                    // host is that element.
                    foreach (IInterferenceResult item in allCurrentExistingItems.FindAll(item =>
                                 item.Insert.HasElement() && selected.BelongsToHost(item)))
                    {
                        yield return item.Insert;
                    }
                }
            }
        }

        /// <summary>
        /// Extract existing items in current document.
        /// </summary>
        /// <returns>IEnumerable with existing items</returns>
        public IEnumerable<IInterferenceResult> CollectCurrentDocumentItems()
        {
            // Each opening with stored data in the whole current document is converted with the
            // class's shared converter.
            foreach (IBimElement item in CollectCurrentDocumentInserts())
            {
                yield return _fromDtoConverter.Convert(item);
            }
        }

        public IEnumerable<IInterferenceResult> CollectCurrentDocumentItemsForHostAndInsertElements()
        {
            foreach (IBimElement item in CollectCurrentDocumentInserts())
            {
                // Same search as CollectCurrentDocumentItems, but each element goes through
                // ConvertToGetHostAndInsertJustIBim instead of Convert.
                yield return _fromDtoConverter.ConvertToGetHostAndInsertJustIBim(item);
            }
        }

        public IEnumerable<IBimElement> CollectCurrentDocumentInserts(View searchInView = null)
        {
            // Only the current project document and only opening categories are searched; a null
            // view is passed to ByView as given.
            ByDocumentInfoProvider elementsProvider = ByDocumentInfoProvider
                .Create(new[] {_docH.CurrentProjectDocumentInfo})
                .ForCategories(SupportedCategoriesUtils.SupportedMepOpeningCategories)
                .ByView(searchInView)
                .WithAdditionalElementFilter(_hasCutoutInsertionInformationFilter);

            foreach (IBimElement item in elementsProvider.Provide())
            {
                // Besides the HasInfo filter, elements whose stored entry reads back empty are
                // skipped.
                if (!_externalStorageSchema.GetInfo(item.E).IsEmpty())
                {
                    yield return item;
                }
            }
        }

        public IEnumerable<IBimElement> CollectInserts(InsertCollectionFrom collectInsertsFrom)
        {
            // The Selection case returns openings without the Distinct step used in
            // CollectCurrentForRevision, so repeats can occur; any unlisted value behaves like
            // CurrentDocument.
            switch (collectInsertsFrom)
            {
                case InsertCollectionFrom.CurrentDocumentInView:
                    return CollectCurrentDocumentInserts(_docH.ActiveView);
                case InsertCollectionFrom.Selection:
                    return CollectFromSelection();
                case InsertCollectionFrom.CurrentDocument:
                    return CollectCurrentDocumentInserts();
                default:
                    return CollectCurrentDocumentInserts();
            }
        }

        public IEnumerable<IInterferenceResult> CollectAllItems()
        {
            // Without SearchInDocuments or InView, the builder covers every container document
            // with no view limit, one provider per document.
            List<IIBimElementsProvider> docInfoProviders = ElementsProvidersBuilder
                .Create(_docH)
                .ForCategories(SupportedCategoriesUtils.SupportedMepOpeningCategories)
                .WithAdditionalFilter(_hasCutoutInsertionInformationFilter)
                .Build();
            foreach (IIBimElementsProvider docInfoProvider in docInfoProviders)
            {
                foreach (IBimElement item in docInfoProvider.Provide())
                {
                    // Same empty-entry check as CollectCurrentDocumentInserts, applied in every
                    // searched document.
                    if (!_externalStorageSchema.GetInfo(item.E).IsEmpty())
                    {
                        yield return _fromDtoConverter.Convert(item);
                    }
                }
            }
        }

        public GeneralElementSchema<InterferenceResultDto> GetExternalStorageSchema()
        {
            // Returns the schema set in the wiring stage, or null if that stage was skipped.
            return _externalStorageSchema;
        }

        public IInterferenceResult ConvertFromDto(IBimElement bim)
        {
            // Converts a single element; unlike the collecting methods, it does not check first
            // whether the element has stored data.
            return _fromDtoConverter.Convert(bim);
        }
    }
}
