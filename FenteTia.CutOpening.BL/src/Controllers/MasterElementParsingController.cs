/*
 * Builds and holds, against a single DocumentContainer, the set of services used to parse clash
 * elements: classification, dimension reading and setting, solid extraction, insertion and
 * full-depth calculation, pair configuration, level, frame-vector and approval readers. Several
 * services receive this controller itself, so they can reach their sibling services through its
 * public properties. Every property has a public setter, so callers can replace a single service
 * after construction.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.CutOpening.BL.Infrastructure;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.BL.Controllers
{
    public class MasterElementParsingController
    {
        public DocumentContainer DocH { get; set; }
        public CategoryAndShapeClassifier CatAndShapeClassifier { get; set; }
        public CutterDimensionsParser CutterDimensionsParser { get; set; }
        public SolidExtractorController SolidExtractor { get; set; }
        public InsertionDataParser OpeningInsertionCalculationProvider { get; set; }
        public IInsertionDataParsingRule OpeningFullDepthCalculationProvider { get; set; }
        public PairsConfigurationManager ConfigAnalyzer { get; set; }
        public InterferenceResultLevelProvider LevelProvider { get; set; }
        public IValueProvider<Element, FrameVectorBase> HostObjectVectorsProvider { get; set; }
        public ItemDimensionsReader InsertDimensionsReader { get; set; }
        public ApprovalInformationReader AprovalInfoReader { get; set; }
        public FenteTia.CutOpening.BL.Infrastructure.Processing.DimensionsSetterController DimensionsSetter { get; set; }



        /// <summary>
        /// Assignment order matters for the services that receive this. At the moment each one is
        /// constructed, every property assigned later in the constructor is still null. For
        /// example, HostObjectVectorsProvider is still unset when CatAndShapeClassifier is created.
        /// </summary>
        public MasterElementParsingController(DocumentContainer docH)
        {
            DocH = docH;
            DimensionsSetter = DimensionsSetterController.Create(docH);
            CatAndShapeClassifier = new CategoryAndShapeClassifier(DocH, this);
            CutterDimensionsParser = new CutterDimensionsParser(docH, this);
            SolidExtractor = SolidExtractorController.Create(docH);
            OpeningInsertionCalculationProvider = new InsertionDataParser(docH, this);
            // The full-depth rule is an insertion-data rule built to check for a full intersection
            // and bound to this controller. It is distinct from the general InsertionDataParser
            // assigned just above.
            OpeningFullDepthCalculationProvider = AnyHostAnyElementInsertionDataRule.CreateToCheckForFullIntersection(this);
            ConfigAnalyzer = new PairsConfigurationManager(DocH);
            LevelProvider = InterferenceResultLevelProvider.Create(docH);
            // The frame-vector provider is built from a chained factory and, unlike most services
            // here, takes no document.
            HostObjectVectorsProvider = new HostObjectFrameVectorsProviderChainedFactory().Construct();
            InsertDimensionsReader = ItemDimensionsReader.CreateDefault(docH);
            AprovalInfoReader = ApprovalInformationReader.Create(docH);
        }
    }
}
