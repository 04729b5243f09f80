/*
 * Sorts a list of interference pairs into result lists for opening insertion. Each pair is first
 * filled with geometry and exclusion data by the shared pair info filler. Unless that marks it
 * excluded, its insertion data is then fetched from a cached provider. Valid pairs go to
 * ValidPairs with their full-intersection flag, and failures are routed by their insertion status.
 * Progress is reported only when a progress display is already shown.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.CutOpening.Structural.MepOpenings.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing {
    public class NewPairsParser : INewPairsParser, IValueProvider<List<ElementPair>, PairsParsingResult> {
        private CoBimCoreManager _coCore;
        public NewPairsParser(CoBimCoreManager coCore) {
            _coCore = coCore;
        }

        /// <summary>
        /// Pairs excluded during filling never reach the insertion provider. A pair whose insertion
        /// data comes back null ends up in none of the lists.
        /// </summary>
        public PairsParsingResult Provide(List<ElementPair> pairs) {
            var res = new PairsParsingResult();
   
            if (ProgressUtilities.IsShown()) {
                ProgressUtilities.InitCounter(pairs.Count, true);                
            }

            int count = 0;
            foreach (var p in pairs) {
                // The counter only advances while progress is shown, which keeps the "n/total"
                // text in step with the progress counter.
                if (ProgressUtilities.IsShown()) {
                    count++;
                    ProgressUtilities.IncrementProgressCounter(true);
                    ProgressUtilities.SetComment(string.Format(CutOpeningMui.GetString("messageAnalyzingInterferencePairs", "Analyzing interference check file pairs : {0}/{1}"), count, pairs.Count), true);
                }

                var filledPair = _coCore.BimParser.PairInfoFiller.Provide(p);
                if (filledPair.ExcludeCategory != ExcludeCategory.None ||
                    filledPair.ExcludeReason != ExcludeReason.NotExcluded) {
                    res.NotSupportedElements.Add(filledPair);
                    continue;
                }

                IOpeningInsertionData insertResult =
                    _coCore.BimParser.InsertionDataCachedProvider.Provide(filledPair);
                if (insertResult != null && insertResult.IsValid()) {
                    filledPair.FullIntersect = insertResult.FullIntersection;
                    res.ValidPairs.Add(filledPair);
                } else if (insertResult != null) {
                    filledPair.ExcludeCategory = insertResult.InsertionStatusCategory;
                    filledPair.ExcludeReason = insertResult.InsertionStatus;
                    if (insertResult.InsertionStatus ==
                        ExcludeReason.IntersectionNotFoundForLocationLine)
                        res.IntersectionNotFound.Add(filledPair);
                    else
                        res.NotSupportedIntersection.Add(filledPair);
                }
            }
            
            // Clears the progress comment once all pairs are processed.
            if (ProgressUtilities.IsShown()) {
                ProgressUtilities.SetComment("", false);
                ProgressUtilities.ProgressMargue(); 
            }
            return res;
        }
    }
}
