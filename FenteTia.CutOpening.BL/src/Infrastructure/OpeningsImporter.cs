/*
 * Loads a saved set of interference results and classifies each one against the project's existing
 * items, then inserts, updates or deletes openings to match. Callers start with Init, supply
 * collaborators through the fluent Set and Using methods, pass the current items to WithExisting,
 * and then call RequestImport. RequestImport stores its classification in a shared last-result
 * field, which the private Process methods fill as they match items. Import later takes the chosen
 * items and reads that stored result, so RequestImport must have run first. It deletes the project
 * elements queued for deletion, then sends each item to the builder or the updater by its analysis
 * category and runs the insertion and persistence rules on whatever comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CommonControls.UI.RepositoriesUI.FileBased;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.Import;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.ElementUtils;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    /// <summary>
    /// Will import last request as possible per items sequence.
    /// Primary manly to import items from database.
    /// </summary>
    public partial class OpeningsImporter
    {
        private DocumentContainer _docH;
        private MasterElementParsingController _masterParser;
        private IRepository<InsertedItemsExportDto> _repository;
        /// <summary>
        /// Snapshot every import is matched against. RequestImport queries it with All, Find and
        /// FindAll without a null check, so WithExisting must be called before RequestImport.
        /// </summary>
        private List<IInterferenceResult> _existingItems; 
        private ClashFromDtoConverter _fromDtoConverter;
        private ParametersManager _parameterManager;
        private ConfigurationSet _configs;
        private IInterferencePairChangeProvider _changesProvider;
        /// <summary>
        /// Replaced on each RequestImport that finds items. It is filled by the Process methods and
        /// later read by DeleteExistingItemsFromImportRequestIfAny during Import.
        /// </summary>
        private ImportRequestResult _lastImportResult;
        private OpeningsBuilder _openingsBuilder;
        private OpeningsUpdater _openingsUpdater;
        /// <summary>
        /// Defaults to a do-nothing processor, so Import can call it unconditionally. The persist
        /// rule below has no default and is called with a null-conditional instead.
        /// </summary>
        private IInterferenceItemProcessing _insertedItemProcessing = DoNothing.Empty;
        private IInterferenceItemProcessing _persistItemRule;

        /// <summary>
        /// Service for UI of long processing.
        /// </summary>
        private IProgressReportService _progressReportService = EmptyProgressReporter.Empty;

        /// <summary>
        /// The setter accepts null, which is why Import calls every reporting method with the
        /// null-conditional operator.
        /// </summary>
        public IProgressReportService ProgressReportService
        {
            get => _progressReportService;
            set => _progressReportService = value;
        }

        /// <summary>
        /// The constructor is private, so Init is the only entry point. It installs a default
        /// change provider built from the document, which UsingDifferenceIdentificationRules can
        /// replace.
        /// </summary>
        private OpeningsImporter(DocumentContainer docH)
        {
            _docH = docH;
            _changesProvider = ChangesProviderBuilder.Create(_docH).Build();
        }

        public static OpeningsImporter Init(DocumentContainer docH)
        {
            return new OpeningsImporter(docH);
        }

        public OpeningsImporter Set(FileDialogXmlRepository<InsertedItemsExportDto> exportImportFilesRepository)
        {
            _repository = exportImportFilesRepository;
            return this;
        }

        public OpeningsImporter Set(ClashFromDtoConverter fromDtoConverter)
        {
            _fromDtoConverter = fromDtoConverter;
            return this;
        }

        public OpeningsImporter Set(ParametersManager parameterManager)
        {
            _parameterManager = parameterManager;
            return this;
        }

        public OpeningsImporter Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public OpeningsImporter Set(OpeningsBuilder openingsBuilder)
        {
            _openingsBuilder = openingsBuilder;
            return this;
        }

        public OpeningsImporter Set(OpeningsUpdater openingsUpdater)
        {
            _openingsUpdater = openingsUpdater;
            return this;
        }

        public OpeningsImporter UsingDifferenceIdentificationRules(IInterferencePairChangeProvider changesProvider)
        {
            _changesProvider = changesProvider;
            return this;
        }

        public OpeningsImporter UsingInsertionRules(IInterferenceItemProcessing insertedItemProcessing)
        {
            _insertedItemProcessing = insertedItemProcessing;
            return this;
        }

        /// <summary>
        /// Forwards the rules to the builder, so Set(OpeningsBuilder) has to be called before this
        /// method or the call dereferences null.
        /// </summary>
        public OpeningsImporter UsingBuilderRules(IInterferenceItemProcessing builderRules)
        {
            _openingsBuilder.Using(builderRules);

            return this;
        }

        /// <summary>
        /// Forwards the rules to the updater, so Set(OpeningsUpdater) must come first.
        /// </summary>
        public OpeningsImporter UsingUpdaterRulesRules(ItemUpdater updaterRules)
        {
            _openingsUpdater.UsingRules(updaterRules);
            return this;
        }
        
        /// <summary>
        /// Optional rule. Import applies it after the insertion rules, and only when it has been
        /// set.
        /// </summary>
        public OpeningsImporter Set(IInterferenceItemProcessing persistItemRule)
        {
            _persistItemRule = persistItemRule;
            return this;
        }

        /// <summary>
        /// Creates snapshot of items that can be used for any comparison.
        /// </summary>
        public OpeningsImporter WithExisting(List<IInterferenceResult> existingItems)
        {
            _existingItems = existingItems;
            return this;
        }

        /// <summary>
        /// Project settings and symbols that can be used for different cases.
        /// Ex.: do not check symbols then import.
        /// </summary>
        public OpeningsImporter UsingConfig(ConfigurationSet configs)
        {
            _configs = configs;
            return this;
        }

        /// <summary>
        /// Will ask for database, distribute what changes should be done,
        /// like changes comparison, create, delete, update, move, etc.
        /// </summary>
        public ImportRequestResult RequestImport()
        {
            // There are three outcomes. A cancelled dialog returns the shared cancel result, an
            // empty or null load returns null, and anything else produces a fresh result, so
            // callers must tell cancel apart from nothing to import.
            var importRequest = _repository.Load();
            // Cancel box is selected.
            if (importRequest is CancelSelectionImportResultDto)
            {
                return CancelSelectionImportResult.CancelResult;
            }
            // If there is nothing in database.
            if (importRequest?.Items?.IsEmpty() ?? true)
            {
                // Returning here leaves _lastImportResult holding the previous request's data.
                return null;
            }

            // Runs before any conversion, so every converted item already carries the insert type
            // taken from the configuration.
            ApplySymbolsIfRequired(importRequest);

            // Creation.
            _lastImportResult = new ImportRequestResult(importRequest);

            // Each import goes through the checks in a fixed order, and the first check that
            // matches wins. An import unrelated to every existing item is new. Otherwise the
            // checks look for a same id, then the same sub-elements, then parent items, then a sub
            // item, then any sub-element overlap. If none of these match, the import adds nothing
            // to the result.
            foreach (var import in importRequest.Items)
            {
                // Skips an import that the result already holds, so duplicates in the loaded file
                // are not processed twice.
                if (_lastImportResult.Contains(import))
                {
                    continue; 
                }

                // Any changes including both ways
                // sub inside sub 
                // exact sub inside done.

                // No existing items 
                if (_existingItems.All(existing => existing
                    .IsNotSameOrSubItem(import)))
                {
                    // On a failed conversion, TryCreateRequestForNew gives null, and that null is
                    // what gets added.
                    _lastImportResult.AddImport(TryCreateRequestForNew(import));
                } // Yes existing item 
                else 
                {
                    // Id matching is checked before sub-element matching, so an existing item that
                    // matches both ways is always treated through its id.
                    var sameItem = _existingItems.Find(x => x.IsMatchById(import)); // Same ids
                    if (sameItem != null)
                    {
                        ProcessSameItem(import, sameItem);
                    }
                    else
                    {
                        var sameBySubs = _existingItems.Find(x => x.IsSameBySubElements(import));  
                        if (sameBySubs != null)
                        {
                            ProcessSameItem(import, sameBySubs);
                        }
                        else // Different items.
                        {
                            // Uses FindAll because one import can merge several existing openings.
                            // The number of parents found decides between the reuse and rebuild
                            // paths in ProcessIsParent.
                            var isParent = _existingItems.FindAll(x => x.IsParentItem(import));
                            if (isParent.IsNotEmpty()) // Changed the opening
                            {
                                ProcessIsParent(import, isParent);
                            }
                            else
                            {
                                var isSubItem = _existingItems.Find(x => x.IsSubItem(import)); // Changed the opening
                                if (isSubItem != null)
                                {
                                    ProcessIsSubItem(import, isSubItem);
                                }
                                else
                                {
                                    // Parent some sub items are the same instead of one same sub element.
                                    var anySubInsideSub = _existingItems
                                        .Find(x => x.IsAnySubItemInside(import));

                                    if (anySubInsideSub != null)
                                    {
                                        ProcessIsAnySubBothWays(import, anySubInsideSub);
                                    }
                                } 
                            }
                        }
                    }
                }
            }

            return _lastImportResult;
        }

        /// <summary>
        /// Insert types are reassigned only when a configuration exists and family-symbol checking
        /// is off. Otherwise each item keeps the type stored in the file.
        /// </summary>
        private void ApplySymbolsIfRequired(InsertedItemsExportDto importRequest)
        {
            if (_configs == null)
            {
                return;
            }
            if (_configs.MainConfig.MainSettings.CheckOpeningFamilySymbol)
            {
                return;
            }
            
            importRequest.Items.ForEach(insertDto =>
            {
                _configs.AssignInsertType(insertDto.Insert.Item);
                return;
            });
        }

        /// <summary>
        /// Converts the record and asks the calculation provider to construct an opening from it. A
        /// non-null construction marks the item as a new import and null marks it invalid. Any
        /// exception is logged and the method returns null.
        /// </summary>
        private InterferenceImport? TryCreateRequestForNew(InterferenceResultExportDto item)
        {
            try
            {
                // this is a new OK
                var newItem = _fromDtoConverter.ConvertExportInterferenceResultDto(item);
                var construct = _masterParser.OpeningInsertionCalculationProvider.Construct(newItem);
                newItem.AnalysisResult = construct is not null
                    ? AnalysisResult.CreateNewImport()
                    : AnalysisResult.CreateInvalidImport();

                return newItem;
            }
            catch (Exception executionException)
            {
                Logger.WriteLine("Unexpected error for creating new IInterferenceResult by item.", executionException);
            }

            return null;
        }

        /// <summary>
        /// An existing item that was never processed is dropped from the current list and the
        /// import is rebuilt as new. Otherwise the existing element's id and unique id are copied
        /// into the record so the import targets that same instance. If the change provider reports
        /// no differences, nothing is added and the existing item stays as it is.
        /// </summary>
        private void ProcessSameItem(InterferenceResultExportDto import, IInterferenceResult sameItem)
        {
            if (sameItem.AnalysisResult.Category == AnalysisCategory.NotProcessed)
            {
                // This type of insert can already be added if it was deleted by user from view.
                _lastImportResult.AddCurrentItemForRemove(sameItem);
                _lastImportResult.AddImport(TryCreateRequestForNew(import));
                return; 
            }
            // This item will be removed and deleted and created again.
            // or parameters need to be updated if instance will be the same.
            
            // WARNING This instance will be deleted later. Process should be done by ID instead of instance.
            
            if (sameItem.Insert.HasElement())
            {
                import.Insert.Item.Element.Id = sameItem.Insert.E.Id.IntOrLong();
                import.Insert.Item.Element.Uid = sameItem.Insert.E.UniqueId;
            }
            
            // Conversion happens after the id copy, so the new item carries the existing element's
            // id. That lets Existing-category handling update in place instead of creating a new
            // element.
            var newItem = _fromDtoConverter.ConvertExportInterferenceResultDto(import);
            newItem.Existing.Add(sameItem);
            // The comparison runs against the existing item that was just added to Existing. A
            // non-empty result becomes the altered import's sub-categories.
            var subsDifference = _changesProvider.Provide(newItem);
            if (subsDifference.IsNotEmpty())
            {
                // the same item exists, but require parameters update.
                _lastImportResult.AddCurrentItemForRemove(sameItem);

                newItem.AnalysisResult = AnalysisResult.CreateAlteredImport(subsDifference);
                _lastImportResult.AddImport(newItem);
            }
        }

        /// <summary>
        /// Every parent is removed from the current list. With exactly one parent, that parent's
        /// element id is reused and the differences are recorded. With several parents, all of them
        /// are queued for deletion and the joined opening is built fresh. Import reads
        /// Existing.Count to pick the updater or the builder.
        /// </summary>
        private void ProcessIsParent(InterferenceResultExportDto import, 
            List<IInterferenceResult> parentFor)
        {
            // Existing to be search by parent id.
            // Current will be removed.
            // requested will be created.
            parentFor.ForEach(existing =>
            {
                _lastImportResult.AddCurrentItemForRemove(existing);
            });
            
            if (parentFor.Count == 1) // copy element id to new
            {
                import.Insert.Item.Element.Id = parentFor[0].Insert.E.Id.IntOrLong();
                import.Insert.Item.Element.Uid = parentFor[0].Insert.E.UniqueId;
            }
            var newItem = _fromDtoConverter.ConvertExportInterferenceResultDto(import);
            newItem.AnalysisResult = AnalysisResult.CreateJoinedImport();
            newItem.Existing = parentFor;
            _lastImportResult.AddImport(newItem);
            if (parentFor.Count == 1)
            {
                // A null difference list becomes empty. Import then reads an empty list as nothing
                // left to flag and relabels the item Inserted.
                newItem.AnalysisResult.AllSubCategories = _changesProvider.Provide(newItem) ?? new();
                return;
            }

            // Will be deleted and should be done by IDs.
            parentFor.ForEach(_lastImportResult.AddItemForDeletion);
        }

        /// <summary>
        /// Splits the existing item's sub-elements into two groups. Those whose Uid also occurs in
        /// the import become Existing of the new item. Those absent from the import are re-imported
        /// on their own as should-be-modified. For example, existing subs A, B and C with import
        /// subs B, C and D put B and C into Existing and re-import A.
        /// </summary>
        private void ProcessIsAnySubBothWays(InterferenceResultExportDto import,
            IInterferenceResult anySubInsideSub)
        {
            var subsWhichAreNotInParent = anySubInsideSub.SubElements.FindAll(x =>
                import.SubElements.Any(importSub => importSub.Uid == x.Uid)); // Existence will be removed, new will be created.
            

            // The import becomes a sub-item import that owns the shared sub-elements found above.
            var newItem = _fromDtoConverter.ConvertExportInterferenceResultDto(import);
            newItem.AnalysisResult = AnalysisResult.CreateSubItemImport();
            newItem.Existing.AddRange(subsWhichAreNotInParent);
            _lastImportResult.AddImport(newItem);

            // Existing items, assign existing instance.
            foreach (var matched in anySubInsideSub.SubElements.FindAll(x =>
                         import.SubElements.All(importSub => importSub.Uid != x.Uid)))
            {
                // Each leftover sub-element keeps its own instance but is flagged as modified, so
                // Import can process it alongside the new item.
                matched.RequiredAction = ItemAction.ImportWasModified;
                matched.AnalysisResult = AnalysisResult.CreateSubItemImport();
                matched.AnalysisResult.Subgroup = AnalysisSubgroup.ShouldBeModified;

                _lastImportResult.AddImport(matched);
            }

            // The whole existing parent is queued for deletion and also dropped from the current
            // list, because its sub-elements are now carried by the new item and the re-imported
            // entries.
            _lastImportResult.AddItemForDeletion(anySubInsideSub);
            _lastImportResult.AddCurrentItemForRemove(anySubInsideSub);
        }

        /// <summary>
        /// Will load data with option to choose and perform built.
        /// </summary>
        public List<IInterferenceResult> Import(List<IInterferenceResult> items)
        {
            // Deletion runs before any building, so elements queued for deletion are gone from the
            // document before the replacements are inserted.
            DeleteExistingItemsFromImportRequestIfAny(items);

            var output = new List<IInterferenceResult>();
            // The loop runs over a copy of the list. The returned output holds the result items
            // produced by the builder and updater, not the inputs.
            var importRequest = items.ToList();
            var count = importRequest.Count();
            
            // The bar is sized to one step per requested item, and the cancel button is shown
            // before any work starts.
            _progressReportService?.ProgressInit(count); 
            _progressReportService?.ShowCancelButton();
            var messageProcessingElements = CutOpeningMui.GetString("messageProcessingElements");
            var messageInsertProgressCount = 0;
            foreach (var item in importRequest)
            {
                // After a cancel, the items processed so far are returned. Openings already built
                // or updated stay in the document.
                if(_progressReportService?.WasTerminatedByUser() == true)  return output;
                messageInsertProgressCount++;
                var analyzeParameters = new List<IInterferenceResult>();
                // Only four categories produce work. Items in any other category yield nothing and
                // do not appear in the output.
                switch (item.AnalysisResult.Category)
                {
                    case AnalysisCategory.Created:
                    {
                        var resultItemForInsert = _openingsBuilder.InsertOpening(item);
                        analyzeParameters.Add(resultItemForInsert);
                        break;
                    }
                    // This item was altered So instance will be the same but changes need to be updated.
                    case AnalysisCategory.Existing:
                    {
                        var resultItemForUpdate = _openingsUpdater.UpdateExistingInsertByImport(item);
                        analyzeParameters.Add(resultItemForUpdate);
                        break;
                    }
                    case AnalysisCategory.ReplacingImport:
                    {
                        var resultItemForReplacing = _openingsBuilder.InsertOpening(item);
                        analyzeParameters.Add(resultItemForReplacing);
                        break;
                    }
                    case AnalysisCategory.JoiningImport:
                    {
                        // A joined import with a single parent reuses that parent's element id,
                        // which ProcessIsParent copied, so it is updated in place. Otherwise a new
                        // opening is built.
                        if ((item as InterferenceImport)?.Existing.Count == 1)
                        {
                            // This logic is for new element and for existing that should be joint.
                            var resultItemForJoin = _openingsUpdater.UpdateExistingInsertByImport(item);
                            analyzeParameters.Add(resultItemForJoin);
                        }
                        else
                        {
                            // Not existing should be joint and build.
                            var joinAndBuild = _openingsBuilder.InsertOpening(item);
                            analyzeParameters.Add(joinAndBuild);
                        }
                        
                        break;
                    }
                }
                
                foreach (var resultItem in analyzeParameters)
                {
                    // Insertion and persistence rules run only on results that ended up with a
                    // document element.
                    if (resultItem.Insert.HasElement())
                    {
                        _insertedItemProcessing.Process(resultItem);
                        _persistItemRule?.Process(resultItem);
                    }

                    // Results that are not deleted and carry no recorded differences are
                    // relabelled Inserted. Results with differences keep their altered or joined
                    // analysis so those differences can still be shown.
                    if (resultItem.AnalysisResult.IsDeleted() == false
                        && resultItem.AnalysisResult.AllSubCategories.IsEmpty())
                    {
                        resultItem.AnalysisResult = AnalysisResult.CreateInserted();
                    }
                    
                    output.Add(resultItem);
                }
                // The comment is filled from the localized pattern with the running position and
                // the total, such as 3 and 10.
                _progressReportService?.SetComment(string.Format(messageProcessingElements, messageInsertProgressCount, count));
                _progressReportService?.ProgressNext();
            }

            return output;
        }

        /// <summary>
        /// This is something that have same id, but will be modified or deleted.
        /// So we do not need duplicate existing items.
        /// </summary>
        private void DeleteExistingItemsFromImportRequestIfAny(List<IInterferenceResult> items)
        {
            // Returns early when nothing is queued for deletion or when no queued entry shares an
            // id with the passed items.
            if (_lastImportResult.DeleteFromProject.IsEmpty())
            {
                return;
            }

            // Matching is by Id, so only queued entries that correspond to requested items are
            // deleted from the project.
            var forRemove =_lastImportResult.DeleteFromProject.FindAll(x => items.Any(y => y.Id == x.Id));
            if (forRemove.IsEmpty())
            {
                return;
            }

            // Remove old sub elements.
            foreach (var existing in items)
            {
                // Clears the element reference on the sub-elements of every passed item, not only
                // the matched ones, before the deletion below runs.
                if (!existing.SubElements.IsEmpty())
                {
                    foreach (var subElement in existing.SubElements)
                    {
                        if (subElement.Insert.HasElement())
                        {
                            subElement.Insert.SetElement(null);
                        }
                    }
                }
            }
            
            // Only entries that still hold an element are deleted. The document is then
            // regenerated so the insertions that follow see the updated model.
            DocumentUtils.DeleteElements(forRemove.Where(x => x.Insert.HasElement()).Select(x => x.Insert.E.Id).ToList(), _docH.Doc);
            _docH.RegenerateDocument();
        }
    }
}
