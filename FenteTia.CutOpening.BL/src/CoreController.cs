/*
 * Coordinates the whole cut-opening workflow for one DocumentContainer: it builds and links the
 * parser, DTO converters, existing-item extractor, builder, joiner, unjoiner, updater, importer,
 * exporter and rules provider, and passes them the same MasterElementParsingController, storage
 * schema and persist rule. Control usually runs from RunInterference to AnalyzeInterferenceResult,
 * which fills the shared InterferingItemsHub, and then to InsertOpenings. IdentifyChanges,
 * AgreeWithChanges, UndoChanges and DeleteItems revise openings that already exist.
 * RequestImportOpenings prepares the single importer instance that ImportOpenings then runs. Each
 * edit runs inside a transaction group, and progress goes through one reporter that
 * SetExternalProgressReportService passes to the components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using Autodesk.Revit.DB;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CommonControls.UI.RepositoriesUI.FileBased;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.Common.Filtering.Implementations;
using FenteTia.Common.Filtering.Interfaces;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.Infrastructure;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;
using FenteTia.CutOpening.BL.Infrastructure.ExistingItems;
using FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.Infrastructure.Processing.MultiProcessingRules.Filtering;
using FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.Import;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.LoggingUtility;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Utilities.Extensions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL
{
  /// <summary>
  /// Front-end controller that owns the opening components and the session collection of analysed
  /// pairs; its public methods are the operations the UI calls.
  /// </summary>
  public class CoreController
  {
    #region Members

    /// <summary>
    /// Document wrapper passed to every component created in the constructor; transactions and the
    /// active view are reached through it.
    /// </summary>
    private DocumentContainer _docH;
    private ParametersManager _parametersManagerCo;
    /// <summary>
    /// One parser instance shared by nearly every component; ClearAll and IdentifyChanges clear its
    /// dimension and solid caches.
    /// </summary>
    private MasterElementParsingController _masterParser;
    private OpeningsBuilder _builder;
    private OpeningsJoiner _openingJoiner;
    private OpeningsUnjoiner _openingUnjoiner;
    private OpeningsUpdater _updater;
    private OpeningExporter _openingExporter;
    private OpeningsImporter _openingImporter;
    private ClashProcessingRulesController _rulesProvider;
    private InterferenceResultAnalyzer _interferenceResultAnalyzer;
    private ClashCollectionController _clashController;
    private OpeningSymbolsLibraryController _openingSymbolController;
    /// <summary>
    /// Session collection of analysed pairs grouped by analysis category and subgroup; insert,
    /// update, delete and import operations remove their items from it.
    /// </summary>
    private InterferingItemsHub _openingsCollection;
    private ExistingItemsExtractor _existingItemsExtractor;
    /// <summary>
    /// Progress sink used by the operations here; it starts as the empty reporter, so calls made
    /// before a real one is set have no effect.
    /// </summary>
    private IProgressReportService _externalProgressReporter;

    /// <summary>
    /// Storage schema shared by the DTO-from converter, the existing-items extractor and the
    /// updater, so they all read and write the same persisted results.
    /// </summary>
    private readonly GeneralElementSchema<InterferenceResultDto> _externalStorageSchema;
    private ClashToDtoConverter _toDtoConverter;
    private ClashFromDtoConverter _fromDtoConverter;
    /// <summary>
    /// Repository for export and import files; a cancelled file selection returns
    /// CancelSelectionImportResultDto.CancelResult instead of data.
    /// </summary>
    private FileDialogXmlRepository<InsertedItemsExportDto> _exportImportFilesRepository;
    /// <summary>
    /// Rule that persists an item through the to-DTO converter; the importer and the updater use
    /// it, and so does ParameterValueChanged after an insert's parameter changes.
    /// </summary>
    private readonly IInterferenceItemProcessing _persistItemRule;
    /// <summary>
    /// Changes an opening's shape when its shape parameter is edited; it is built with the rules
    /// provider's elevation calculation rule.
    /// </summary>
    private readonly OpeningShapeChanger _openingShapeChanger;
    #endregion

    #region Properties

    public DocumentContainer DocH
    {
      get => _docH;
      set => _docH = value;
    }

    public ParametersManager ParametersManager
    {
      get => _parametersManagerCo;
      private set => _parametersManagerCo = value;
    }

    public ClashCollectionController ClashController
    {
      get => _clashController;
      set => _clashController = value;
    }

    public OpeningSymbolsLibraryController OpeningSymbolController
    {
      get => _openingSymbolController;
      set => _openingSymbolController = value;
    }

    public InterferingItemsHub OpeningsCollection
    {
      get => _openingsCollection;
      set => _openingsCollection = value;
    }
    #endregion

    /// <summary>
    /// Builds the components in dependency order: the parser and converters come first, the
    /// extractor follows the from-DTO converter, and the joiner, unjoiner and updaters come after
    /// the builder. Reordering these steps would hand unset fields to the fluent Set calls.
    /// </summary>
    public CoreController(DocumentContainer docH, IExecutor<Action> taskExecutor)
    {
      _docH = docH;

      _parametersManagerCo = new ParametersManager(_docH);

      _masterParser = new MasterElementParsingController(_docH);
      _externalProgressReporter = EmptyProgressReporter.Empty;

      _externalStorageSchema = new ClashResultSchemaProvider().Provide();

      _openingsCollection = new InterferingItemsHub();

      _toDtoConverter = ClashToDtoConverter.Create(_docH)
        .Set(_masterParser);

      _fromDtoConverter = ClashFromDtoConverter.Init(_docH)
        .Set(_externalStorageSchema)
        .Set(_masterParser);

      _interferenceResultAnalyzer = InterferenceResultAnalyzer.Init(_docH)
        .Set(_masterParser);

      _clashController = new ClashCollectionController(_docH);

      _openingSymbolController = new OpeningSymbolsLibraryController(_docH);

      _existingItemsExtractor = ExistingItemsExtractor.Init(_docH)
        .Set(_fromDtoConverter)
        .Set(_externalStorageSchema);

      _exportImportFilesRepository = FileDialogXmlRepository<InsertedItemsExportDto>.Create()
        .SetOnCancelSelectionReturnObject(CancelSelectionImportResultDto.CancelResult);

      _persistItemRule = new PersistItemRule(_docH, _toDtoConverter);

      _openingExporter =  OpeningExporter.Init(_docH)
        .Set(_parametersManagerCo)
        .Set(_masterParser)
        .Set(_toDtoConverter)
        .Set(_exportImportFilesRepository);

      _builder = new OpeningsBuilder(_docH, _masterParser);

      // One insertion-data rule instance is shared by the joiner, the unjoiner and the
      // complete-recalculation updater.
      var infoRule = AnyHostJoinedElementInsertionDataRule.Create( _masterParser);

      _openingJoiner = OpeningsJoiner.Init(_docH)
            .Set(_masterParser)
            .Set(_toDtoConverter)
            .Set(_openingSymbolController)
            .Set(infoRule);

      _openingUnjoiner = OpeningsUnjoiner.Init(_docH)
        .Set(_masterParser)
        .Set(_builder)
        .Set(_openingSymbolController)
        .Set(infoRule);

      // This updater is kept only as a local and handed to the rules provider through
      // SetCompleteItemUpdated; it is separate from the OpeningsUpdater stored in _updater.
      var updater = 
        new CompleteRecalculationUpdater(
                            _docH, _masterParser, _existingItemsExtractor, _builder,_openingJoiner, _openingUnjoiner, infoRule);

      _updater = OpeningsUpdater.Create(_docH)
        .Set(_masterParser)
        .Set(_externalStorageSchema)
        .Set(_persistItemRule);

      _openingImporter
        = OpeningsImporter.Init(_docH)
          .Set(_exportImportFilesRepository)
          .Set(_fromDtoConverter)
          .Set(_parametersManagerCo)
          .Set(_masterParser)
          .Set(_builder)
          .Set(_updater)
          .Set(_persistItemRule);

      _rulesProvider = ClashProcessingRulesController.Init(_docH)
        .Set(_masterParser)
        .Set(_parametersManagerCo)
        .Set(_openingSymbolController)
        .Set(_toDtoConverter)
        .Set(_fromDtoConverter)
        .Set(_existingItemsExtractor)
        .SetCompleteItemUpdated(updater);
      
      // Rules must be generated before any GetProcessingRule or Get...Rules call, including the
      // elevation rule taken just below for the shape changer.
      _rulesProvider.GenerateRules();

      _openingShapeChanger = OpeningShapeChanger.Init(_docH)
        .Set(_openingSymbolController)
        .Set(_masterParser)
        .Set(_rulesProvider.GetProcessingRule(nameof(ElevationCalculationRule)));
    }

    public MasterElementParsingController GetMasterParser()
    {
      return _masterParser;
    }

    public ExistingItemsExtractor GetExistingItemsExtractor()
    {
      return _existingItemsExtractor;
    }

    /// <summary>
    /// Sends one reporter to each component that reports progress during interference, insertion,
    /// update, join, export and import.
    /// </summary>
    public void SetExternalProgressReportService(IProgressReportService progressReporting)
    {
      _externalProgressReporter = progressReporting;
      _interferenceResultAnalyzer.ProgressReportService = progressReporting;
      _openingExporter.ProgressReportService = progressReporting;
      _builder.ProgressReportService = progressReporting;
      _updater.ProgressReportService = progressReporting;
      _openingJoiner.ProgressReportService = progressReporting;
      _openingUnjoiner.ProgressReportService = progressReporting;
      _exportImportFilesRepository.SetProgressReportService(progressReporting);
      _openingImporter.ProgressReportService = progressReporting;

      // The extractor's setter returns an instance, so the field is reassigned to keep whatever
      // object carries the reporter.
      _existingItemsExtractor = _existingItemsExtractor.SetProgressReportService(progressReporting);
    }

    /// <summary>
    /// True when the session hub holds inserted items or, failing that, when the extractor finds
    /// any persisted item in the documents.
    /// </summary>
    public bool AnyInserted() => _openingsCollection.AnyInserted() || _existingItemsExtractor.CollectAllItems().Any();

    public void InitInterferenceCategories() => _clashController.Init();

    /// <summary>
    /// The Set calls below write the selected categories back because SetSelected returns the
    /// updated category set rather than being relied on to change the stored one.
    /// </summary>
    public void SetSelectedCategories(List<Category> selectedCuttingCategories,
                                      List<Category> selectedHostCategories)
    {
      _clashController.SetCutting(_clashController.GetCutting()
                                                 .SetSelected(selectedCuttingCategories));
      _clashController.SetHost(_clashController.GetHost()
                                               .SetSelected(selectedHostCategories));
    }

    /// <summary>
    /// Clears the session hub and the parser's geometry caches, so the next run reads element
    /// dimensions and solids again.
    /// </summary>
    public void ClearAll()
    {
      _openingsCollection.ClearAll();
      _masterParser.CutterDimensionsParser.ClearCache();
      _masterParser.SolidExtractor.ClearCache();
    }

    /// <summary>
    /// Collects host/cutting interference pairs. When the search is limited to visible elements, it
    /// uses the active view, and if the custom exporter reports visible elements, linked elements
    /// are filtered by that set; otherwise the filter stays the EmptyFilter. The results then pass
    /// through the post-processing filters in the order shown, the last one receiving every
    /// existing persisted item.
    /// </summary>
    public IEnumerable<IInterferenceResult> RunInterference()
    {
      View view = null;
      IFilter<IBimElement> visibilityFilter = new EmptyFilter<IBimElement>();

      if (_clashController.SearchOnlyBetweenVisible())
      {
          view = _docH.ActiveView;
          var visibleByCustomExporter = _docH.GetVisibleElementsByCustomExporter();

          if (visibleByCustomExporter.IsNotEmpty())
          {
              visibilityFilter
                    = new BimCore.Filtering.ElementFilters.IBimElementsLinkedFilter(visibleByCustomExporter);
          }
      }

      // Host and cutting documents are narrowed by GetSelected with the IsPro flag before the
      // runner is built.
      return InterferenceRunner.Create(_docH, _masterParser)
        .SetHostCategories(_clashController.GetHost())
        .SetCuttingCategories(_clashController.GetCutting())
        .SetSupplementaryHostCategories(_clashController.GetSupplementaryHostCategories())
        .SetHostDocuments(_clashController.GetHostDocuments().GetSelected(GlobalParametersOpenings.IsPro).ToList())
        .SetCuttingDocuments(_clashController.GetCuttingDocuments().GetSelected(GlobalParametersOpenings.IsPro).ToList())
        .ForView(view)
        .SetVisibilityFilterForLinkedIBimElements(visibilityFilter)
        .ReportProgressWith(_externalProgressReporter)
        .PostProcessing(new DistinctInterferenceResultsFilter())
        .PostProcessing(new SameElementPairFilter())
        .PostProcessing(new BothStructuralElementsPairFilter())
        .PostProcessing(new AlreadyReadPairsFilter(GetExistingItems()))
        .Run();
    }

    /// <summary>
    /// Snapshot of all persisted items, taken when RunInterference builds its filter chain.
    /// </summary>
    private List<IInterferenceResult> GetExistingItems()
    {
      return _existingItemsExtractor.CollectAllItems().ToList();
    }

    /// <summary>
    /// Analyses the pairs with rules chosen by the configuration and adds the results to the hub.
    /// The return value reports whether the hub is non-empty, so items left from earlier runs can
    /// make it true even when this batch added nothing.
    /// </summary>
    public bool AnalyzeInterferenceResult(IEnumerable<IInterferenceResult> collectedPairs, ConfigurationSet configArgs)
    {
      var analyzedPairs = _interferenceResultAnalyzer
                            .Using(_rulesProvider.GetInterferenceAnalyzerRules(configArgs))
                            .AnalyzeInterferencePairs(collectedPairs);

      OpeningsCollection.Add(analyzedPairs);

      return OpeningsCollection.IsNotEmpty();
    }

    /// <summary>
    /// Removes the hub's recheckable categories, analyses those pairs again under the new
    /// configuration, and adds the results back; if nothing was removed, the hub is left as it is.
    /// </summary>
    public void RecheckValidPairsByConfiguration(ConfigurationSet configArgs)
    {
      var elementsForRecheck = OpeningsCollection.GetAndRemoveCategoryElements(OpeningsCollection.RecheckableParsingCategories);

      if (!CollectionUtils.IsNullOrEmptyIList(elementsForRecheck))
      {
        var rechecked = _interferenceResultAnalyzer.RecheckPairsByConfiguration(elementsForRecheck, configArgs);
          
        OpeningsCollection.Add(rechecked);
      }
    }

    /// <summary>
    /// Inserts openings for the given pairs inside a transaction group: one transaction loads the
    /// family types and a second builds the openings and, when flagged, auto-joins them. Exceptions
    /// are logged and not rethrown, and the progress window is hidden in every case.
    /// </summary>
    public List<IInterferenceResult> InsertOpenings(List<IInterferenceResult> items, ConfigurationSet configs)
    {
      try
      {
        _externalProgressReporter.Show("", "");
        _externalProgressReporter.SetTitle(CutOpeningMui.GetString("globalCaptionInsertingOpenings", "Inserting Openings") + @"...");
        _externalProgressReporter.SetComment(CutOpeningMui.GetString("messageLoadingFamilies", ""));

        var appliedConfig = configs.MainConfig.GetAppliedConfiguration();

        // The insert type and the main configuration's applied configuration are set on every pair
        // before the family load reads each Insert's family and type names.
        items.ForEachExt(pair => configs.AssignInsertType(pair.Insert));
        items.ForEachExt(pair => pair.AppliedConfig = appliedConfig);

        Logger.WriteLine("Insertion in progress. Loading family symbols for openings");

        DocH.StartTransactionGroup(CutOpeningMui.GetString("commandAddOpenings"));

        // StartTransaction returns whether a transaction was started here, and only in that case
        // is it committed.
        var tLoadId = _docH.StartTransaction(CutOpeningMui.GetString("messageLoadingFamilies"));
        // Distinct loads each family/type pair once; for example, ten pairs that use two types
        // cause two loads.
        _openingSymbolController.LoadCompleteFamilies(items.Select(pair => (pair.Insert.FamilyName, pair.Insert.TypeName))
                                                           .Distinct());

        if (tLoadId)
          _docH.CommitTransaction();

        _externalProgressReporter.SetComment(CutOpeningMui.GetString("commandAddOpenings"));
        // Progress is reset so the insertion phase counts from zero after the family-loading
        // phase.
        _externalProgressReporter.Reset();
        var tInsertId = _docH.StartTransaction(CutOpeningMui.GetString("commandAddOpenings"));

        Logger.WriteLine("Insertion in progress. Starting openings insertion");

        items = _builder
          .Using(_rulesProvider.GetOpeningInsertionRules(configs))
          .InsertOpenings(items);

        Logger.WriteLine("Opening insertion completed");

        Logger.WriteLine("Starting autojoin");

        // The joiner runs only if at least one insert is flagged for auto-join, and it receives
        // the current document's openings as extra candidates.
        if (items.Any(x => x.Insert.AutoJoin))
        {
          _openingJoiner.SetAdditionalItems(GetCurrentDocumentItemsList());

          items = _openingJoiner
            .Using(_rulesProvider.GetOpeningJoinerRules(configs))
            .AutoJoinByConfig(items);
        }

        if (tInsertId)
          _docH.CommitTransaction();

        DocH.CommitTransactionGroup();
      }
      catch (Exception e)
      {
        Logger.WriteLine("Unexpected error during openings insertion", e);
        
      }
      finally
      {
        _externalProgressReporter.Hide();
      }
      // Returns the builder's or joiner's list when those steps completed; after an early
      // exception it may still be the input list.
      return items;
    }

    /// <summary>
    /// Prefers the hub's undetermined openings; if there are none, it falls back to the extractor's
    /// items for the current document.
    /// </summary>
    private List<IInterferenceResult> GetCurrentDocumentItemsList()
    {
      var items = _openingsCollection[AnalysisCategory.Opening, AnalysisSubgroup.Undetermined];

      if (items.IsEmpty())
      {
        items = _existingItemsExtractor.CollectCurrentDocumentItems().ToList();
      }

      return items;
    }

    public void SaveSelectedInterferenceCategories()
    {
      _clashController.Save();
    }

    /// <summary>
    /// Awaits the symbol controller's scan of the given library location for available family and
    /// type names.
    /// </summary>
    public async Task<OpeningFamilySymbolNames> GetAvailableFamilySymbolNamesFromLibrary(string libraryLocation)
    {
      return await OpeningSymbolController.CollectAvailableTypesNames(libraryLocation);
    }

    /// <summary>
    /// Persisted items in the document that are gathered for revision, passed on to
    /// IdentifyChanges.
    /// </summary>
    public List<IInterferenceResult> CollectCurrentInterferenceResultItems()
    {
      return _existingItemsExtractor.CollectCurrentForRevision().ToList();
    }

    /// <summary>
    /// Clears the geometry caches, then sets each pair's AnalysisResult from the change-identifier
    /// rules and returns the same list, changed in place. If the user cancels, the loop stops and
    /// later pairs keep their previous result.
    /// </summary>
    public List<IInterferenceResult> IdentifyChanges(List<IInterferenceResult> items, ConfigurationSet configArgs)
    {
      _masterParser.CutterDimensionsParser.ClearCache();
      _masterParser.SolidExtractor.ClearCache();

      int collectionCount = items.Count();

      _externalProgressReporter.SetTitle(CutOpeningMui.GetString("globalCaptionIdentifyingChanges", "Identifying Changes") + @"...");
      _externalProgressReporter?.ProgressInit(collectionCount);
      _externalProgressReporter?.ShowCancelButton();

      int currentCountedPercentage = 0;
      var commentPattern = CutOpeningMui.GetString("messageAnalyzingInterferencePairs");

      foreach (IInterferenceResult pair in items)
      {
        if (_externalProgressReporter?.WasTerminatedByUser() ?? false)
        {
          break;
        }

        // The counter is the 1-based position; for the third of ten pairs the progress becomes
        // 3/10, and that comment is produced by the format pattern.
        currentCountedPercentage++;
        _externalProgressReporter?.SetPercentage(currentCountedPercentage, collectionCount);
        _externalProgressReporter?.ProgressNext();
        _externalProgressReporter?.SetComment(string.Format(commentPattern, currentCountedPercentage, collectionCount));

        // The rules set is fetched again for each pair, using the same configuration.
        var analysisSubgroups = _rulesProvider
                                  .GetChangesIdentifierRules(configArgs)
                                  .Provide(pair);

        pair.AnalysisResult = AnalysisResult.CreateByChanges(analysisSubgroups);
      }

      return items;
    }

    /// <summary>
    /// Removes the items from the hub, applies the updater's agree step in one transaction, and
    /// auto-joins inserted items when AutoJoinAfterUpdate is true; a null configuration at any
    /// level counts as false. After an exception it returns the original items, which have already
    /// been removed from the hub.
    /// </summary>
    public List<IInterferenceResult> AgreeWithChanges(List<IInterferenceResult> items, ConfigurationSet config)
    {
      try
      {
        _openingsCollection.Remove(items);

        DocH.StartTransactionGroup(CutOpeningMui.GetString("menuItemAgreeWithLastChanges"));

        var tId = _docH.StartTransaction(CutOpeningMui.GetString("menuItemAgreeWithLastChanges"));

        var updated = _updater
          .UsingRules(_rulesProvider.GetUpdaterRules(config))
          .AgreeWithChanges(items);

        if (config?.MainConfig?.MainSettings?.AutoJoinAfterUpdate == true)
        {
          updated = AutoJoinByConfigAfterUpdate(updated, config);
        }

        if (tId)
          _docH.CommitTransaction();

        DocH.CommitTransactionGroup();
        return updated;
      }
      catch (Exception e)
      {
        Logger.WriteLine("Unexpected error during agree with changes", e);
      }

      return items;
    }

    /// <summary>
    /// Same flow as AgreeWithChanges but calls the updater's undo step, skips auto-join, and always
    /// hides the progress window at the end.
    /// </summary>
    public List<IInterferenceResult> UndoChanges(List<IInterferenceResult> items, ConfigurationSet config)
    {
      try
      {
        _openingsCollection.Remove(items);

        DocH.StartTransactionGroup(CutOpeningMui.GetString("menuItemUndoLastChanges"));

        var tId = _docH.StartTransaction(CutOpeningMui.GetString("menuItemUndoLastChanges"));

        var undoed =  _updater
          .UsingRules(_rulesProvider.GetUpdaterRules(config))
          .UndoChanges(items);

        if (tId)
          _docH.CommitTransaction();

        DocH.CommitTransactionGroup();

        return undoed;
      }
      catch (Exception e)
      {
        Logger.WriteLine("Unexpected error during undo changes", e);
      }
      finally
      {
        _externalProgressReporter.Hide();
      }
      return items;
    }

    /// <summary>
    /// Re-runs auto-join only on pairs that are still inserted, after the configuration analyzer
    /// sets their AutoJoin flags. The joined pairs replace the originals in the list and are
    /// appended at the end, so list order can change and the count follows what the joiner returns.
    /// </summary>
    private List<IInterferenceResult> AutoJoinByConfigAfterUpdate(List<IInterferenceResult> updated, ConfigurationSet config)
    {
      if (updated.IsEmpty())
      {
        return updated;
      }

      var insertedPairs = updated.FindAll(x => x.IsInserted());

      if (insertedPairs.IsEmpty())
      {
        return updated;
      }

      _masterParser.ConfigAnalyzer.SetAutoJoin(insertedPairs, config);

      if (insertedPairs.Any(x => x.Insert.AutoJoin))
      {
        insertedPairs.ForEach(x => updated.Remove(x));

        _openingJoiner
          .Using(_rulesProvider.GetOpeningJoinerRules(config))
          .SetAdditionalItems(GetCurrentDocumentItemsList());

        insertedPairs = _openingJoiner.AutoJoinByConfig(insertedPairs);

        updated.AddRange(insertedPairs);
      }

      return updated;
    }

    /// <summary>
    /// Removes the items from the hub and deletes, in one transaction, the elements of those
    /// inserts that still have an element; items without one are skipped.
    /// </summary>
    public void DeleteItems(List<IInterferenceResult> items)
    {
      try
      {
        _openingsCollection.Remove(items);

        DocH.StartTransactionGroup(CutOpeningMui.GetString("menuItemDeleteInvalidOpening"));

        var tId = _docH.StartTransaction(CutOpeningMui.GetString("menuItemDeleteInvalidOpening"));

        DocumentUtils.DeleteElements(items.Where(x => x.Insert.HasElement()).Select(x => x.Insert.E.Id).ToList(), _docH.Doc);

        if (tId)
          _docH.CommitTransaction();

        DocH.CommitTransactionGroup();
      }
      catch (Exception e)
      {
        Logger.WriteLine("Unexpected error during agree with changes", e);
      }
    }

    /// <summary>
    /// Joins the selected openings using the joiner's rules for the configuration and the current
    /// document's openings as extra candidates.
    /// </summary>
    public void JoinManuallyOpenings(List<IInterferenceResult> selectedItems, ConfigurationSet config)
    {
      _openingJoiner.SetAdditionalItems(GetCurrentDocumentItemsList());
      _openingJoiner
        .Using(_rulesProvider.GetOpeningJoinerRules(config))
        .JoinManually(selectedItems);
    }

    /// <summary>
    /// Unjoins the selected openings, rebuilding them with the insertion rules; on error it logs
    /// and returns an empty list, not the input.
    /// </summary>
    public List<IInterferenceResult> UnjoinOpenings(List<IInterferenceResult> selectedItems, ConfigurationSet config)
    {
        try
        {
            return _openingUnjoiner
                .UsingBuilderRules(_rulesProvider.GetOpeningInsertionRules(config))
                .Unjoin(selectedItems);
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex);
        }

        return new List<IInterferenceResult>();
    }

    #region Export/Import

    /// <summary>
    /// Hands the items to the exporter, which holds the parameters manager, the parser, the DTO
    /// converter and the file repository.
    /// </summary>
    public void ExportOpenings(List<IInterferenceResult> items)
    {
      _openingExporter.Export(items);
    }

    /// <summary>
    /// Builds the set of existing items, including import items from the collection, and then
    /// clears the session collection.
    /// </summary>
    public ImportRequestResult RequestImportOpenings(ConfigurationSet configs)
    {
      // ToList gives a separate list, so adding the import items below does not change the list
      // returned by GetCurrentDocumentItemsList.
      List<IInterferenceResult> existingItems = GetCurrentDocumentItemsList().ToList();
      existingItems.AddRange(_openingsCollection[AnalysisCategory.Import]);

      _openingsCollection.ClearAll();

      // The importer's fluent calls return an instance that is stored back, so ImportOpenings
      // later uses this same set of difference rules, configuration and existing items.
      _openingImporter = _openingImporter
                              .UsingDifferenceIdentificationRules(_rulesProvider.GetImportChangesIdentifierRules(configs))
                              .UsingConfig(configs);


      _openingImporter = _openingImporter.WithExisting(existingItems);

      var importRequestResult = _openingImporter.RequestImport();

      // The null check and the emptiness check both guard the removal; the items the importer
      // marks for removal are taken out of the hub.
      if (importRequestResult?.CurrentItemsForRemove.IsNotEmpty() == true)
      {
        _openingsCollection.Remove(importRequestResult.CurrentItemsForRemove);
      }

      return importRequestResult;
    }
    
    /// <summary>
    /// Runs the import set up by RequestImportOpenings: families are loaded in one transaction,
    /// then the importer inserts and updates with import-specific rules while builder rules are set
    /// to DoNothing. The progress window opens before the try so the finally block can always hide
    /// it. On error it returns the input items.
    /// </summary>
    public List<IInterferenceResult> ImportOpenings(ConfigurationSet configs, List<IInterferenceResult> items)
    {

      _externalProgressReporter.Show("", CutOpeningMui.GetString("messageLoadingFamilies"));

      try
      {
        DocH.StartTransactionGroup(CutOpeningMui.GetString("commandImportOpenings"));

        var tLoadId = _docH.StartTransaction(CutOpeningMui.GetString("messageLoadingFamilies"));

        _openingSymbolController.LoadCompleteFamilies(items.Select(pair => (pair.Insert.FamilyName, pair.Insert.TypeName))
                                                           .Distinct());

        if (tLoadId)
          _docH.CommitTransaction();

        var tId = _docH.StartTransaction(CutOpeningMui.GetString("commandAddOpenings"));

        var openingRecalculationInfoCollection = _openingImporter
                                      .UsingInsertionRules(_rulesProvider.GetImportInsertionRules(configs))
                                      .UsingBuilderRules(DoNothing.Empty)
                                      .UsingUpdaterRulesRules(_rulesProvider.GetImportUpdaterRules(configs))
                                      .UsingConfig(configs)
                                      .Import(items);

        if (tId)
          _docH.CommitTransaction();

        DocH.CommitTransactionGroup();
        return openingRecalculationInfoCollection;
      }
      catch (Exception e)
      {
        Logger.WriteLine("Unexpected error during openings import", e);
        
      }
      finally
      {
        _externalProgressReporter.Hide();
      }
      return items;
    }

    public void RemoveItemsFromCollection(List<IInterferenceResult> items) => _openingsCollection.Remove(items);

    #endregion

    /// <summary>
    /// Runs before a parameter change applies. Only inserts whose master has a persisted result and
    /// whose element exists are processed; anything else is ignored, and exceptions are logged.
    /// </summary>
    public void ParameterOnBeginChanged(IBimElement bimElement, IParamInfo pi, object value)
    {
      try
      {
        if (bimElement is IInsert insert)
        {
          if (insert.GetMaster()?.PersistedResult == null)
            return;

          if (bimElement.HasElement())
          {
            ProcessInsertByParameter(bimElement, pi, value);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLine($"Unexpected error during value change begin for {bimElement.E?.Name} with ID - {bimElement.E.Id.IntOrLong()}", ex);
      }
    }

    private void ProcessInsertByParameter(IBimElement bimElement, IParamInfo pi, object value)
    {
      if (!bimElement.HasElement())
        return;

      // The shape parameter is matched by its own or an alternative Uid, and the new value is cast
      // to OpeningShape before the shape is changed.
      if (pi.SameOrAlternativeUid(OpeningShapeParamFactory.Uid))
      {
        _openingShapeChanger.ChangeShape(bimElement, (OpeningShape) value);
      }
    }

    /// <summary>
    /// After a parameter change on an insert whose master has a persisted result, that master is
    /// saved again through the persist rule; errors are logged.
    /// </summary>
    public void ParameterValueChanged(IBimElement bimElement, IParamInfo pi, object value)
    {
      try
      {
        if (bimElement is IInsert insert)
        {
          var master = insert.GetMaster();

          if (master?.PersistedResult == null)
            return;

          _persistItemRule.Process(master);
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLine($"Unexpected error during value change for {bimElement.E?.Name} with ID - {bimElement.E.Id.IntOrLong()}", ex);
      }
    }
  }
}
