/*
 * Processing step that marks a pair Parsing / InvalidCutter when the master controller's
 * SolidExtractor yields no cutting solid in host coordinates. Otherwise the pair is returned
 * untouched. Any exception is logged and replaces the AnalysisResult with an unexpected-error
 * result.
 */
using System;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    public class InvalidCutterRule : IInterferenceItemProcessing,
        ISetMasterElementParsingController<InvalidCutterRule>
    {
        private MasterElementParsingController _masterParser;

        private InvalidCutterRule() { }

        public static ISetMasterElementParsingController<InvalidCutterRule> Create() => new InvalidCutterRule();

        public InvalidCutterRule Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                // Only a null solid counts as invalid, and the solid itself is discarded. Category
                // and Subgroup are changed in place instead of replacing the AnalysisResult.
                if (_masterParser.SolidExtractor.GetCuttingSolidInHostCoordinates(item) == null)
                {
                    item.AnalysisResult.Category = Domain.Enums.AnalysisCategory.Parsing;
                    item.AnalysisResult.Subgroup = Domain.Enums.AnalysisSubgroup.InvalidCutter;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }
            return item;
        }
    }
}
