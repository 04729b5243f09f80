/*
 * Builds a one-link chain that sends a list to the unjoin processor only when every pair in it is
 * joined. That includes an empty list, because All holds when there are no elements. Any other
 * list falls to the default empty chain and comes back as an empty list, so nothing is joined.
 */
using System.Linq;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin;
using FenteTia.Repository.Data.Factory.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningUnjoinChainFactory : IFactory<IOpeningProcessorChain, CoBimCoreManager>
    {
        private IValueProvider<ElementPair, ElementPair> _elementPairRecalculationProvider;
        private IValueProvider<ElementPair, OpeningCreationResult> _openingInserter;

        public OpeningUnjoinChainFactory(IValueProvider<ElementPair, ElementPair> elementPairRecalculationProvider, IValueProvider<ElementPair, OpeningCreationResult> openingInserter)
        {
            _elementPairRecalculationProvider = elementPairRecalculationProvider;
            _openingInserter = openingInserter;
        }

        public IOpeningProcessorChain Construct(CoBimCoreManager docH)
        {
            // Same unjoiner setup as OpeningJoinUnjoinChainFactory, except that the first flag is
            // false.
            var openingsUnjoiner = new OpeningsUnjoiner(docH, _elementPairRecalculationProvider, _openingInserter, false, true);
            return
                //unjoin processor that unjoins all joined opened pairs
                new OpeningProcessorChain(pairs => pairs.All(p=>p.IsJoined)
                    , new OpeningProcessorUnjoiner(docH, openingsUnjoiner));
        }
    }
}
