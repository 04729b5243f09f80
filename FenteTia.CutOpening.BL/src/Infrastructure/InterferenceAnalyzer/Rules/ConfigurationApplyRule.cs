/*
 * Processing step that attaches configuration values to an interference pair. It is built in a
 * fixed order: Create, then Set with the MasterElementParsingController, then Set with the
 * ConfigurationSet, and each step exposes only the next setter through the aliased interfaces.
 * Process uses both stored objects. When IsPro is set it first runs an availability check;
 * otherwise it goes straight to value assignment.
 */
using System;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Structural;
using FenteTia.Common.Infrastructure;
using FenteTia.LoggingUtility;
using ISetMasterCnfg = FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers.ISetMasterElementParsingController<
    FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers.ISetConfiguration<FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules.ConfigurationApplyRule>>;
using ISetCnfg = FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers.ISetConfiguration<FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules.ConfigurationApplyRule>;

namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    public class ConfigurationApplyRule : IInterferenceItemProcessing, ISetMasterCnfg, ISetCnfg
    {
        private MasterElementParsingController _masterParser;
        private ConfigurationSet _confgurationSet;
        private ConfigurationApplyRule() { }

        public static ISetMasterCnfg Create() => new ConfigurationApplyRule();

        public ISetCnfg Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public ConfigurationApplyRule Set(ConfigurationSet configurationSet)
        {
            _confgurationSet = configurationSet;
            return this;
        }

        /// <summary>
        /// Every path returns a pair: on success, the one produced by
        /// InitInsertAndAssignConfigurationValues; otherwise, the input with its analysis result
        /// changed.
        /// </summary>
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                if (GlobalParametersOpenings.IsPro)
                {
                    var result = _masterParser.ConfigAnalyzer.CheckConfigurationAvailabilityForPair(_confgurationSet.MainConfig, item);
                    // A null availability result also counts as a failure, and the Parsing and
                    // FamilyGeometryParsingError defaults fill in whatever it lacks.
                    if (result?.Valid() != true)
                    {
                        item.AnalysisResult.Category = result?.Category ?? Domain.Enums.AnalysisCategory.Parsing;
                        item.AnalysisResult.Subgroup = result?.Subgroup ?? Domain.Enums.AnalysisSubgroup.FamilyGeometryParsingError;
                        return item;
                    }
                }

                // Reached after a passing availability check, or directly when IsPro is false.
                item = _masterParser.ConfigAnalyzer.InitInsertAndAssignConfigurationValues(_confgurationSet, item);
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                // Any exception, including one from the availability check, replaces the whole
                // AnalysisResult with an unexpected-error result holding the exception text.
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }
            return item;
        }
    }
}
