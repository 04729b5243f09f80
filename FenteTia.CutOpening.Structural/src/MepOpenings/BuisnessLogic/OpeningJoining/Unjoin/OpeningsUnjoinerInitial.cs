/*
 * Another unjoining factory that delegates to JoineryUtils.UnjoinOpenings, one joined pair at a
 * time. After each non-empty result it regenerates the document and keeps the pairs that have an
 * element, recalculating their elevation if asked. Those pairs are added only when more than one
 * survives.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.OpeningUtils;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Utilities;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin
{
    public class OpeningsUnjoinerInitial : IFactory<List<ElementPair>, List<ElementPair>>
    {
        private CoBimCoreManager _docH;
        private bool _recalculateElevation;

        public OpeningsUnjoinerInitial(CoBimCoreManager docH, bool recalculateElevation)
        {
            _docH = docH;
            _recalculateElevation = recalculateElevation;
        }

        public List<ElementPair> Construct(List<ElementPair> selectedOpeningPairs)
        {
            return UnjoinOpeningsWithElevationReaclaculation(selectedOpeningPairs, _docH, _recalculateElevation);
        }


        /// <summary>
        /// Static so it can run without a factory instance; selectedOpeningPairs must not be null
        /// because the foreach does not check it.
        /// </summary>
        public static List<ElementPair> UnjoinOpeningsWithElevationReaclaculation(List<ElementPair> selectedOpeningPairs, CoBimCoreManager docManager, bool recalculateElevation)
        {
            List<ElementPair> pairs = new List<ElementPair>();
            foreach (ElementPair openingPair in selectedOpeningPairs)
            {
                // Each joined pair is unjoined in its own list, so the count check below applies
                // per joined opening.
                List<ElementPair> unjoinedOpeningPairs = JoineryUtils.UnjoinOpenings(docManager, new List<ElementPair> { openingPair });
                if (!unjoinedOpeningPairs.IsNullOrEmpty())
                {
                    docManager.DocH.RegenerateDocument();
                    if (!unjoinedOpeningPairs.IsNullOrEmpty<ElementPair>())
                    {
                        List<ElementPair> newOpenings = new List<ElementPair>();
                        foreach (ElementPair pair in unjoinedOpeningPairs)
                        {
                            // Pairs without an element are skipped and neither recalculated nor
                            // counted.
                            if (pair?.oElement != null)
                            {
                                if (recalculateElevation)
                                {
                                    pair.CalculateElevation(docManager.DocH.UiApp, false);
                                }
                                newOpenings.Add(pair);
                            }
                        }
                        // Three unjoined pairs with one lacking an element leave two, which are
                        // added; two with one lacking an element leave one, and that joined
                        // opening contributes nothing.
                        if (!newOpenings.IsNullOrEmpty<ElementPair>() && newOpenings.Count > 1)
                        {
                            pairs.AddRange(newOpenings);
                        }
                    }
                }
            }
            return pairs;
        }
    }
}
