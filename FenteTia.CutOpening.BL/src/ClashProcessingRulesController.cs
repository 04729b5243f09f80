/*
 * Builds the rule objects used to analyse clashes, place and update openings, and detect changes,
 * then assembles them into ordered chains for each operation. Callers start with Init, supply
 * dependencies through the fluent Set calls, run GenerateRules once to fill the name-keyed
 * dictionaries, and then ask the Get methods for pipelines. The dependencies must be set before
 * GenerateRules, because rule constructors receive whatever the fields hold at that moment, and a
 * missing master parser throws there. Most Get methods reuse the same registered rule instances,
 * so every pipeline built from this controller shares them, and GetUpdaterRules also reconfigures
 * the one complete-recalculation updater each time it is called.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;
using FenteTia.CutOpening.BL.Infrastructure.ExistingItems;
using FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL
{
    /// <summary>
    /// Acts as a registry and factory: rules are created once, stored under fixed string names, and
    /// picked by name in a set order to form each pipeline.
    /// </summary>
    public class ClashProcessingRulesController
    {
        /// <summary>
        /// The document every document-bound rule, updater and identifier is created against; it is
        /// fixed at construction.
        /// </summary>
        private readonly DocumentContainer _docH;
        private ParametersManager _parameterManager;
        private MasterElementParsingController _masterParser;
        private OpeningSymbolsLibraryController _openingSymbolController;
        private ClashToDtoConverter _toDtoConverter;
        private ClashFromDtoConverter _fromDtoConverter;
        private ExistingItemsExtractor _existingItemsExtractor;
        /// <summary>
        /// Registries filled by GenerateRules; the Get methods read them with the indexer, so
        /// asking for a pipeline before GenerateRules, or under a misspelled key, throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, ICollectionProcessing> _collectionProcessingRules = new Dictionary<string, ICollectionProcessing>();
        private Dictionary<string, IInterferencePairChangeProvider> _differenceRules = new Dictionary<string, IInterferencePairChangeProvider>();
        private Dictionary<string, IInterferenceItemProcessing> _processingRules = new Dictionary<string, IInterferenceItemProcessing>();
        private Dictionary<string, global::FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters.ItemUpdater> _updaterRules = new Dictionary<string, FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters.ItemUpdater>();
        /// <summary>
        /// Supplied from outside and reconfigured by every GetUpdaterRules call, so chains returned
        /// earlier hold this same object and see the latest configuration.
        /// </summary>
        private CompleteRecalculationUpdater _completeItemUpdater;

        /// <summary>
        /// Created once in the constructor; its Belongs method selects which parameters
        /// CollectIdentityDataParameters returns.
        /// </summary>
        private readonly ImportExcludedParametersInverseFilter _importedParametersFilter;
        /// <summary>
        /// Stays null until Set(MasterElementParsingController) runs; both position-change
        /// identifiers built here are given this parser.
        /// </summary>
        private SolidSolidIntersectionParser _intersectionParsing;

        /// <summary>
        /// Private, so instances come only from Init.
        /// </summary>
        private ClashProcessingRulesController(DocumentContainer docH)
        {
            _docH = docH;
            _importedParametersFilter = ImportExcludedParametersInverseFilter.Create();
        }

        public static ClashProcessingRulesController Init(DocumentContainer docH)
        {
            return new ClashProcessingRulesController(docH);
        }

        /// <summary>
        /// Each Set overload stores one dependency and returns this, so configuration reads as one
        /// chained expression.
        /// </summary>
        public ClashProcessingRulesController Set(ParametersManager parameterManager)
        {
            _parameterManager = parameterManager;
            return this;
        }

        /// <summary>
        /// Also builds a new intersection parser bound to the same document and this master parser;
        /// calling it again replaces both, but rules already generated keep the parser they were
        /// given.
        /// </summary>
        public ClashProcessingRulesController Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            _intersectionParsing = SolidSolidIntersectionParser.Create(_docH).Set(_masterParser);
            return this;
        }

        public ClashProcessingRulesController Set(OpeningSymbolsLibraryController openingSymbolController)
        {
            _openingSymbolController = openingSymbolController;
            return this;
        }

        public ClashProcessingRulesController Set(ClashToDtoConverter converter)
        {
            _toDtoConverter = converter;
            return this;
        }

        public ClashProcessingRulesController Set(ClashFromDtoConverter converter)
        {
            _fromDtoConverter = converter;
            return this;
        }

        public ClashProcessingRulesController Set(ExistingItemsExtractor collector)
        {
            _existingItemsExtractor = collector;
            return this;
        }

        public ClashProcessingRulesController SetCompleteItemUpdated(CompleteRecalculationUpdater updater)
        {
            _completeItemUpdater = updater;
            return this;
        }

        /// <summary>
        /// Must run after the Set calls: it reads _masterParser.LevelProvider and so throws if no
        /// master parser was set, and it passes the current converter, parameter manager and symbol
        /// controller references into constructors, so a later Set does not reach rules built here.
        /// Running it again replaces every entry with a fresh instance.
        /// </summary>
        public void GenerateRules()
        {
            _processingRules["InvalidHostRule"] = new InvalidHostRule();
            _processingRules["InvalidCutterRule"] = InvalidCutterRule.Create().Set(_masterParser);
            _processingRules["CutterShapeAndCategoryFillRule"] = CutterShapeAndCategoryFillRule.Create().Set(_masterParser);
            _processingRules["CutterInitialDimensionsFillRule"] = CutterInitialDimensionsFillRule.Create().Set(_masterParser);
            _processingRules["InsertionDataCheckRule"] = InsertionDataCheckRule.Create().Set(_masterParser);
            _processingRules["MepSystemInfoReadRule"] = new MepSystemInfoReadRule();

            // This registered elevation rule is used by the insertion and joiner pipelines; the
            // elevation updater and identifier below get their own separate instances.
            _processingRules["ElevationCalculationRule"] = new ElevationCalculationRule(_docH, _masterParser.LevelProvider);
            _processingRules["PersistItemRule"] = new PersistItemRule(_docH, _toDtoConverter);
            
            _processingRules["MepSystemInfoSetRule"] = new MepSystemInfoSetRule(_docH);
            _processingRules["OffsetSetRule"] = new OffsetSetRule(_docH);
            _processingRules["BottomOffsetSetRule"] = new BottomOffsetSetRule(_docH);
            _processingRules["TopOffsetSetRule"] = new TopOffsetSetRule(_docH);
            _processingRules["LeftOffsetSetRule"] = new LeftOffsetSetRule(_docH);
            _processingRules["RightOffsetSetRule"] = new RightOffsetSetRule(_docH);
            _processingRules["RadiusOffsetSetRule"] = new RadiusOffsetSetRule(_docH);
            _processingRules["DepthOffsetSetRule"] = new DepthOffsetSetRule(_docH);
            _processingRules["ShapeSetRule"] = new ShapeSetRule(_docH);
            _processingRules["ScheduleLevelSetRule"] = new ScheduleLevelSetRule(_docH, _masterParser.LevelProvider);
            _processingRules["FireRatingSetRule"] = new FireRatingSetRule(_docH);
            _processingRules["HostCategorySetRule"] = new HostCategorySetRule(_docH);
            _processingRules["RegenerateDocumentRule"] = new RegenerateDocumentRule(_docH);
            _processingRules["MarkSetRule"] = new MarkSetRule(_docH);
            _processingRules["DateCreatedSetRule"] = new DateCreatedSetRule(_docH);
            _processingRules["UserNameSetRule"] = new UserNameSetRule(_docH);
            _processingRules["ConfigurationNameSetRule"] = new ConfigurationNameSetRule(_docH);
            _processingRules["HostNameSetRule"] = new HostNameSetRule(_docH);
            _processingRules["CopyCuttingParametersRule"] = new CopyCuttingParametersRule();
            _processingRules["CopyHostParametersRule"] = new CopyHostParametersRule();
            _processingRules["ApprovalParametersSetRule"] = new ApprovalParametersSetRule(_docH);
            _processingRules["ResetApprovalParametersRule"] = new ResetApprovalParametersRule(_docH);
            // Receives the parameter manager as it stands now; if none was set yet, the rule is
            // constructed with null.
            _processingRules["ExportedParametersSetRule"] = new ExportedParametersSetRule(_docH, _parameterManager);

            _updaterRules["DeleteInvalidInsertUpdater"] = new DeleteInvalidInsertUpdater(_docH);
            _updaterRules["PositionChangeUpdater"] = new PositionChangeUpdater(_docH);
            // The opening symbol controller is passed here and nowhere else in this class.
            _updaterRules["TypeAndShapeChangeUpdater"] = new TypeAndShapeChangeUpdater(_docH, _openingSymbolController);
            _updaterRules["DimensionChangeUpdater"] = new DimensionChangeUpdater(_docH);
            _updaterRules["DepthChangeUpdater"] = new DepthChangeUpdater(_docH);
            _updaterRules["OffsetsChangeUpdater"] = new OffsetsChangeUpdater(_docH);
            _updaterRules["HostChangeUpdater"] = new HostChangeUpdater(_docH, _toDtoConverter);
            // Given a new MepSystemInfoSetRule rather than the registered one, so it shares no
            // state with the insertion pipelines.
            _updaterRules["MepSystemChangeUpdater"] = new MepSystemChangeUpdater(_docH, new MepSystemInfoSetRule(_docH));
            _updaterRules["ElevationChangeUpdater"] = new ElevationChangeUpdater(_docH, new ElevationCalculationRule(_docH, _masterParser.LevelProvider));

            // Keys in _differenceRules are read by both change-identifier builders below; an
            // identifier used in both providers is the same object.
            _differenceRules["OpeningMissingCutterIdentifier"] = OpeningMissingCutterIdentifier.Create(_docH);
            _differenceRules["CutterPositionChangeIdentifier"] = CutterPositionChangeIdentifier.Create(_docH).Set(_masterParser).Set(_intersectionParsing);
            _differenceRules["CutterDimensionChangeIdentifier"] = CutterDimensionChangeIdentifier.Create(_docH).Set(_masterParser);
            _differenceRules["DtoIdentifier"] = DtoIdentifier.Create(_docH);
            _differenceRules["PositionChangeIdentifier"] = PositionChangeIdentifier.Create(_docH);
            _differenceRules["DimensionChangeIdentifier"] = DimensionChangeIdentifier.Create(_docH);
            _differenceRules["DepthChangeIdentifier"] = DepthChangeIdentifier.Create(_docH);
            _differenceRules["ShapeChangeIdentifier"] = ShapeChangeIdentifier.Create(_docH);
            _differenceRules["TypeChangeIdentifier"] = TypeChangeIdentifier.Create(_docH);
            _differenceRules["OffsetsChangeIdentifier"] = OffsetsChangeIdentifier.Create(_docH);
            _differenceRules["InsulationChangeIdentifier"] = InsulationChangeIdentifier.Create(_docH);
            _differenceRules["MepSystemChangeIdentifier"] = MepSystemChangeIdentifier.Create(_docH);
            _differenceRules["ElevationChangeIdentifier"] = ElevationChangeIdentifier.Create(_docH, new ElevationCalculationRule(_docH, _masterParser.LevelProvider));
            _differenceRules["HostChangeIdentifier"] = HostChangeIdentifier.Create(_docH);
        }

        /// <summary>
        /// TryGetValue leaves the out variable at its default, so an unknown name, or a call before
        /// GenerateRules, yields null rather than an exception.
        /// </summary>
        public IInterferenceItemProcessing GetProcessingRule(string name)
        {
            _processingRules.TryGetValue(name, out var processing);
            return processing;
        }

        /// <summary>
        /// Validation and fill rules come first, followed by a ConfigurationApplyRule built fresh
        /// on each call for the given configuration. This is the only pipeline here built with
        /// addNullProcessor set to true.
        /// </summary>
        public IInterferenceItemProcessing GetInterferenceAnalyzerRules(ConfigurationSet config)
        {
            return new List<IInterferenceItemProcessing>()
            {
                _processingRules["InvalidHostRule"],
                _processingRules["InvalidCutterRule"],
                _processingRules["CutterShapeAndCategoryFillRule"],
                _processingRules["CutterInitialDimensionsFillRule"],
                _processingRules["InsertionDataCheckRule"],
                _processingRules["MepSystemInfoReadRule"],
                ConfigurationApplyRule.Create().Set(_masterParser).Set(config)
            }.ToProcessingPipeline(addNullProcessor: true);
        }

        /// <summary>
        /// Returns 22 rules: offset and shape setters, then RegenerateDocumentRule, then elevation,
        /// level, descriptive, parameter-copy and MEP rules, with PersistItemRule last. The list
        /// order is the order handed to ToProcessingPipeline, so moving entries changes the
        /// sequence the pipeline is built from.
        /// </summary>
        public IInterferenceItemProcessing GetOpeningInsertionRules(ConfigurationSet config)
        {
            return new List<IInterferenceItemProcessing>()
            {
                _processingRules["OffsetSetRule"],
                _processingRules["BottomOffsetSetRule"],
                _processingRules["TopOffsetSetRule"],
                _processingRules["LeftOffsetSetRule"],
                _processingRules["RightOffsetSetRule"],
                _processingRules["RadiusOffsetSetRule"],
                _processingRules["DepthOffsetSetRule"],
                _processingRules["ShapeSetRule"],
                _processingRules["RegenerateDocumentRule"],
                _processingRules["ElevationCalculationRule"],
                _processingRules["ScheduleLevelSetRule"],
                _processingRules["FireRatingSetRule"],
                _processingRules["HostCategorySetRule"],
                _processingRules["MarkSetRule"],
                _processingRules["DateCreatedSetRule"],
                _processingRules["UserNameSetRule"],
                _processingRules["ConfigurationNameSetRule"],
                _processingRules["HostNameSetRule"],
                _processingRules["MepSystemInfoSetRule"],
                _processingRules["CopyCuttingParametersRule"],
                _processingRules["CopyHostParametersRule"],
                _processingRules["PersistItemRule"]
            }.ToProcessingPipeline(addNullProcessor: false);
        }

        /// <summary>
        /// Returns 21 rules. Compared with the insertion chain it leaves out
        /// CopyCuttingParametersRule and places CopyHostParametersRule before MepSystemInfoSetRule;
        /// PersistItemRule is still last.
        /// </summary>
        public IInterferenceItemProcessing GetOpeningJoinerRules(ConfigurationSet config)
        {
            return new List<IInterferenceItemProcessing>()
            {
                _processingRules["OffsetSetRule"],
                _processingRules["BottomOffsetSetRule"],
                _processingRules["TopOffsetSetRule"],
                _processingRules["LeftOffsetSetRule"],
                _processingRules["RightOffsetSetRule"],
                _processingRules["RadiusOffsetSetRule"],
                _processingRules["DepthOffsetSetRule"],
                _processingRules["ShapeSetRule"],
                _processingRules["RegenerateDocumentRule"],
                _processingRules["ElevationCalculationRule"],
                _processingRules["ScheduleLevelSetRule"],
                _processingRules["FireRatingSetRule"],
                _processingRules["HostCategorySetRule"],
                _processingRules["MarkSetRule"],
                _processingRules["DateCreatedSetRule"],
                _processingRules["UserNameSetRule"],
                _processingRules["ConfigurationNameSetRule"],
                _processingRules["HostNameSetRule"],
                _processingRules["CopyHostParametersRule"],
                _processingRules["MepSystemInfoSetRule"],
                _processingRules["PersistItemRule"]
            }.ToProcessingPipeline(addNullProcessor: false);
        }

        /// <summary>
        /// Requires SetCompleteItemUpdated and GenerateRules first. It clears the shared updater's
        /// cache, gives it the config plus newly built insertion and joiner pipelines, and then
        /// chains it right after DeleteInvalidInsertUpdater. The targeted change updaters follow,
        /// starting from DoNothingUpdater.Empty.
        /// </summary>
        public global::FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters.ItemUpdater GetUpdaterRules(ConfigurationSet config)
        {
            _completeItemUpdater.ClearCash();
            _completeItemUpdater.UsingConfig(config);
            _completeItemUpdater.UsingBuilderRules(GetOpeningInsertionRules(config));
            _completeItemUpdater.UsingJoinerRules(GetOpeningJoinerRules(config));

            return DoNothingUpdater.Empty
                .Then(_updaterRules["DeleteInvalidInsertUpdater"])
                .Then(_completeItemUpdater)
                .Then(_updaterRules["PositionChangeUpdater"])
                .Then(_updaterRules["TypeAndShapeChangeUpdater"])
                .Then(_updaterRules["DimensionChangeUpdater"])
                .Then(_updaterRules["DepthChangeUpdater"])
                .Then(_updaterRules["OffsetsChangeUpdater"])
                .Then(_updaterRules["HostChangeUpdater"])
                .Then(_updaterRules["MepSystemChangeUpdater"])
                .Then(_updaterRules["ElevationChangeUpdater"]);
        }

        /// <summary>
        /// Assembles the change detectors for a regular update, starting with a host position
        /// identifier built on each call from the current main settings, which may be null here.
        /// </summary>
        public IInterferencePairChangeProvider GetChangesIdentifierRules(ConfigurationSet config)
        {
            var provider = ChangesProviderBuilder.Create(_docH)
                .Using(HostPositionChangeIdentifier.Create(_docH, config.MainConfig?.MainSettings).Set(_masterParser).Set(_intersectionParsing));

            // The comparison with true treats a null MainConfig or MainSettings as false. In that
            // case the five cutter-related identifiers are skipped and only the host identifier
            // and the common list below are used.
            if (config.MainConfig?.MainSettings?.CheckCuttingElementsPresence == true)
            {
                provider.Using(_differenceRules["OpeningMissingCutterIdentifier"]);
                provider.Using(_differenceRules["CutterPositionChangeIdentifier"]);
                provider.Using(_differenceRules["CutterDimensionChangeIdentifier"]);
                provider.Using(_differenceRules["InsulationChangeIdentifier"]);
                provider.Using(_differenceRules["MepSystemChangeIdentifier"]);
            }

            provider.Using(_differenceRules["DtoIdentifier"])
                .Using(_differenceRules["PositionChangeIdentifier"])
                .Using(_differenceRules["DimensionChangeIdentifier"])
                .Using(_differenceRules["DepthChangeIdentifier"])
                .Using(_differenceRules["ShapeChangeIdentifier"])
                .Using(_differenceRules["TypeChangeIdentifier"])
                .Using(_differenceRules["OffsetsChangeIdentifier"])
                .Using(_differenceRules["ElevationChangeIdentifier"])
                .Using(_differenceRules["HostChangeIdentifier"]);

            // The provider is told to stop processing on these three subgroups: no host,
            // category-filter match, and invalid cutting element.
            provider.SetStopProcessingOn(new List<AnalysisSubgroup>()
            {
                AnalysisSubgroup.NoHostForOpening,
                AnalysisSubgroup.OpeningEqualsCategoryFilter,
                AnalysisSubgroup.InvalidCuttingElement
            });
            return provider.Build();
        }

        /// <summary>
        /// Unlike GetChangesIdentifierRules, this dereferences config.MainConfig.MainSettings
        /// directly, so both must be non-null. The import provider has no host, cutter, DTO,
        /// elevation or host-change identifiers; instead it adds a parameter-value identifier over
        /// the identity-data parameters.
        /// </summary>
        public IInterferencePairChangeProvider GetImportChangesIdentifierRules(ConfigurationSet config)
        {
            var provider = ChangesProviderBuilder.Create(_docH)
                .Using(_differenceRules["PositionChangeIdentifier"])
                .Using(_differenceRules["DimensionChangeIdentifier"])
                .Using(_differenceRules["DepthChangeIdentifier"])
                .Using(_differenceRules["ShapeChangeIdentifier"])
                .Using(_differenceRules["TypeChangeIdentifier"])
                .Using(_differenceRules["OffsetsChangeIdentifier"])
                .Using(ImportParameterValuesChangeIdentifier.Create(_docH,
                    CollectIdentityDataParameters(),
                    AnalysisSubgroup.ImportIdentityDataParameterChangeIdentifier));

            // Approval values are compared only while ClearApprovalParameters is false. When it is
            // true, GetImportInsertionRules resets them instead, so there is nothing to compare.
            if (!config.MainConfig.MainSettings.ClearApprovalParameters)
            {
                provider.Using(ImportParameterValuesChangeIdentifier.Create(_docH,
                    _parameterManager.ApprovalParameters,
                    AnalysisSubgroup.ImportApprovalDataParameterChangeIdentifier));
            }

            // Adds the excluded-parameter subgroup to the provider's stop list instead of passing
            // a whole list as the regular provider does.
            provider.AddStopProcessingOn(AnalysisSubgroup.ExcludedParameterValueFilter);
            return provider.Build();
        }

        /// <summary>
        /// Returns null when no parameter manager was set. Otherwise FindAll returns a new list of
        /// every parameter the filter accepts, which is empty if none match.
        /// </summary>
        private List<IParamInfo> CollectIdentityDataParameters()
        {
            return _parameterManager?.AllParameters.FindAll(_importedParametersFilter.Belongs);
        }

        /// <summary>
        /// Starts from the same 21 setters and copy rules as the insertion chain, but has no
        /// PersistItemRule. It then appends exactly one approval rule: with ClearApprovalParameters
        /// false the 22nd entry is ApprovalParametersSetRule, and with true it is
        /// ResetApprovalParametersRule.
        /// </summary>
        public IInterferenceItemProcessing GetImportInsertionRules(ConfigurationSet config)
        {
            var list = new List<IInterferenceItemProcessing>()
            {
                _processingRules["OffsetSetRule"],
                _processingRules["BottomOffsetSetRule"],
                _processingRules["TopOffsetSetRule"],
                _processingRules["LeftOffsetSetRule"],
                _processingRules["RightOffsetSetRule"],
                _processingRules["RadiusOffsetSetRule"],
                _processingRules["DepthOffsetSetRule"],
                _processingRules["ShapeSetRule"],
                _processingRules["RegenerateDocumentRule"],
                _processingRules["ElevationCalculationRule"],
                _processingRules["ScheduleLevelSetRule"],
                _processingRules["FireRatingSetRule"],
                _processingRules["HostCategorySetRule"],
                _processingRules["MarkSetRule"],
                _processingRules["DateCreatedSetRule"],
                _processingRules["UserNameSetRule"],
                _processingRules["ConfigurationNameSetRule"],
                _processingRules["HostNameSetRule"],
                _processingRules["MepSystemInfoSetRule"],
                _processingRules["CopyCuttingParametersRule"],
                _processingRules["CopyHostParametersRule"]
            };

            if (!config.MainConfig.MainSettings.ClearApprovalParameters)
            {
                list.Add(_processingRules["ApprovalParametersSetRule"]);
            }
            else
            {
                list.Add(_processingRules["ResetApprovalParametersRule"]);
            }

            return list.ToProcessingPipeline(addNullProcessor: false);
        }

        /// <summary>
        /// Builds on GetUpdaterRules, so it also reconfigures the shared complete updater, and then
        /// appends the import parameter-value updater as the last link in the chain.
        /// </summary>
        public global::FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters.ItemUpdater GetImportUpdaterRules(ConfigurationSet config)
        {
            return GetUpdaterRules(config)
                .Then(ImportParameterValuesChangeUpdater.Create(_docH));
        }
    }
}
