/*
 * Processing step that flags whether the cutter's E is a supported cutting element from a possible
 * IFC import, then classifies the pair's category and shape with the master controller's
 * CatAndShapeClassifier. A valid classification fills the pair through FillInfo, and its return
 * value becomes the result. An invalid one marks the pair Parsing / NotMatched.
 */
using System;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    public class CutterShapeAndCategoryFillRule : IInterferenceItemProcessing,
        ISetMasterElementParsingController<CutterShapeAndCategoryFillRule>
    {
        private MasterElementParsingController _masterParser;
        private CutterShapeAndCategoryFillRule() { }

        public static ISetMasterElementParsingController<CutterShapeAndCategoryFillRule> Create() => new CutterShapeAndCategoryFillRule();

        public CutterShapeAndCategoryFillRule Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                // Set before classification, so the flag stays on the pair even when
                // classification fails or throws.
                item.Cutter.IsIfc = SupportedCategoriesUtils.IsSupportedCuttingElementPossibleIfcImport(item.Cutter.E);

                var catAndShape = _masterParser.CatAndShapeClassifier.DefinePairCategory(item);
                if (!catAndShape.IsValid())
                {
                    item.AnalysisResult.Category = Domain.Enums.AnalysisCategory.Parsing;
                    item.AnalysisResult.Subgroup = Domain.Enums.AnalysisSubgroup.NotMatched;
                    return item;
                }

                // FillInfo's return value is kept, so it may hand back a different pair object
                // than the one passed in.
                item = catAndShape.FillInfo(item);
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                // An exception replaces the whole AnalysisResult rather than only its category and
                // subgroup.
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }
            return item;
        }
    }
}
