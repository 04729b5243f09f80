/*
 * Runs the unjoining factory over the selected pairs. It removes from allPairs every pair whose
 * GUID matches a result entry marked Delete, then strips those Delete entries from the returned
 * list. If no factory was supplied, the result is null and is returned unchanged.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin
{
    public class OpeningProcessorUnjoiner : IOpeningProcessor
    {
        private CoBimCoreManager _docH;
        private IFactory<List<ElementPair>, List<ElementPair>> _openingsUnjoiner;

        public OpeningProcessorUnjoiner(CoBimCoreManager docH, IFactory<List<ElementPair>, List<ElementPair>> openingsUnjoiner)
        {
            _docH = docH;
            _openingsUnjoiner = openingsUnjoiner;
        }
        public List<ElementPair> ProcessPairs(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            List<ElementPair> result = _openingsUnjoiner?.Construct(pairs);
            if (!result.IsNullOrEmptyIList())
            {
                List<ElementPair> unjoinedPairsForDelete =
                     result.FindAll(x =>
                     x.PairStateType == Enums.ElementChangeType.Delete);
                // The match uses GUID rather than object identity, so a copy of a deleted pair in
                // allPairs is also removed.
                allPairs?.RemoveAll(x => unjoinedPairsForDelete.Any(p => p.GUID == x.GUID));
                result.RemoveAll(x => x.PairStateType == Enums.ElementChangeType.Delete);
            }
            return result;
        }
    }
}
