/*
 * Runs a per-pair processing step over collected interference pairs, and separately rechecks pairs
 * against a configuration set. Init takes the DocumentContainer but exposes only Set, so a
 * MasterElementParsingController is supplied before the analyzer is reachable; Using then swaps
 * the processing step. AnalyzeInterferencePairs sends each pair through that step, while
 * RecheckPairsByConfiguration calls the master controller's ConfigAnalyzer directly. Both drive
 * the progress service through the same init, per-item comment, step and marquee sequence, and
 * both stop early on user cancellation.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer
{
    public class InterferenceResultAnalyzer : ISetMasterElementParsingController<InterferenceResultAnalyzer>
    {
        private DocumentContainer _docH;
        private IProgressReportService _progressReportService;
        /// <summary>
        /// Read only by RecheckPairsByConfiguration; it is filled by Set.
        /// </summary>
        private MasterElementParsingController _masterParser { get; set; }

        public IProgressReportService ProgressReportService
        {
            get => _progressReportService;
            set => _progressReportService = value;
        }

        /// <summary>
        /// Starts as DoNothing.Empty, and Using falls back to the same value for a null argument,
        /// so AnalyzeNewPair can call it without a check.
        /// </summary>
        private IInterferenceItemProcessing _processing = DoNothing.Empty;

        private InterferenceResultAnalyzer(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returning the narrower interface makes callers chain Set before they can reach Using or
        /// the analysis methods.
        /// </summary>
        public static ISetMasterElementParsingController<InterferenceResultAnalyzer> Init(DocumentContainer docH) => new InterferenceResultAnalyzer(docH);

        public InterferenceResultAnalyzer Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public InterferenceResultAnalyzer Using(IInterferenceItemProcessing processing)
        {
            _processing = processing ?? DoNothing.Empty;
            return this;
        }

        public List<IInterferenceResult> AnalyzeInterferencePairs(IEnumerable<IInterferenceResult> collectedPairs)
        {
            var analyzedPairs = new List<IInterferenceResult>();
            // The count is taken once before the loop, so the sequence is enumerated twice; the
            // count feeds ProgressInit and the "current of total" comment.
            int total = collectedPairs.Count();
            _progressReportService?.SetTitle(CutOpeningMui.GetString("globalCaptionAnalyzingInterferences", "Analyzing Interferences") + "...");
            _progressReportService?.ProgressInit(total);
            _progressReportService?.ShowCancelButton();
            string commentFormat = CutOpeningMui.GetString("messageAnalyzingInterferencePairs", "");
            int current = 0;
            foreach (IInterferenceResult pair in collectedPairs)
            {
                // Cancellation is checked before each pair, and pairs already analyzed are still
                // returned: with three pairs and a cancel after the first, the list holds one
                // result.
                if (_progressReportService?.WasTerminatedByUser() ?? false) break;
                current++;
                _progressReportService?.SetComment(string.Format(commentFormat, current, total));
                analyzedPairs.Add(AnalyzeNewPair(pair));
                _progressReportService?.ProgressNext();
            }
            _progressReportService?.HideCancelButton();
            // Leaves the progress service in marquee mode for whatever work follows; nothing here
            // closes it.
            _progressReportService?.ProgressMarque();
            return analyzedPairs;
        }

        /// <summary>
        /// The processing result is returned, and the caller adds it to the results, so a new or
        /// replaced pair returned by the step is kept.
        /// </summary>
        private IInterferenceResult AnalyzeNewPair(IInterferenceResult pair)
        {
            return _processing.Process(pair);
        }

        /// <summary>
        /// For each pair, checks configuration availability against configArgs.MainConfig. Where
        /// the check passes, it keeps the pair returned by ConfigAnalyzer's insert-and-assign call.
        /// Unlike AnalyzeInterferencePairs, it sets no progress title.
        /// </summary>
        public List<IInterferenceResult> RecheckPairsByConfiguration(IEnumerable<IInterferenceResult> pairs, ConfigurationSet configArgs)
        {
            var checkedPairs = new List<IInterferenceResult>();
            int total = pairs.Count();
            _progressReportService.ProgressInit(total);
            _progressReportService.ShowCancelButton();
            string commentFormat = CutOpeningMui.GetString("messageAnalyzingInterferencePairs", "");
            for (int i = 0; i < total; i++)
            {
                // The pair is fetched by index before cancellation is checked, but no work is done
                // on it if the user has cancelled.
                IInterferenceResult pair = pairs.ElementAt(i);
                if (_progressReportService.WasTerminatedByUser()) break;
                _progressReportService.SetComment(string.Format(commentFormat, i + 1, total));
                AnalysisResult result = _masterParser.ConfigAnalyzer.CheckConfigurationAvailabilityForPair(configArgs.MainConfig, pair);
                if (result?.Valid() == true)
                {
                    pair = _masterParser.ConfigAnalyzer.InitInsertAndAssignConfigurationValues(configArgs, pair);
                }
                else
                {
                    // Failed pairs stay in the output with only Category and Subgroup overwritten;
                    // a null result yields Parsing and FamilyGeometryParsingError.
                    pair.AnalysisResult.Category = result?.Category ?? Domain.Enums.AnalysisCategory.Parsing;
                    pair.AnalysisResult.Subgroup = result?.Subgroup ?? Domain.Enums.AnalysisSubgroup.FamilyGeometryParsingError;
                }
                checkedPairs.Add(pair);
                _progressReportService.ProgressNext();
            }
            _progressReportService.HideCancelButton();
            _progressReportService.ProgressMarque();
            return checkedPairs;
        }
    }
}
