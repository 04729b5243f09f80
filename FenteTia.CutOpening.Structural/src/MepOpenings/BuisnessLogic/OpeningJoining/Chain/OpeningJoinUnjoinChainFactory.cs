/*
 * Builds a two-link processor chain. A list in which every pair is joined goes to the unjoin
 * processor. Otherwise, a list holding any pair goes to the join processor, which groups openings
 * by host, builds a pre-join outline from opening boundary points, and joins them with the joiner
 * from OpeningsJoinerFactory. Because All is true for an empty list, an empty list reaches the
 * unjoiner, so the second link only sees non-empty lists with at least one unjoined pair.
 */
using System.Linq;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.PreJoinOutlineSearch;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin;
using FenteTia.Repository.Data.Factory.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningJoinUnjoinChainFactory : IFactory<IOpeningProcessorChain, CoBimCoreManager>
    {
        private IValueProvider<ElementPair, ElementPair> _elementPairRecalculationProvider;
        private IValueProvider<ElementPair, OpeningCreationResult> _openingInserter;

        public OpeningJoinUnjoinChainFactory(IValueProvider<ElementPair, ElementPair> elementPairRecalculationProvider, IValueProvider<ElementPair, OpeningCreationResult> openingInserter)
        {
            _elementPairRecalculationProvider = elementPairRecalculationProvider;
            _openingInserter = openingInserter;
        }

        public IOpeningProcessorChain Construct(CoBimCoreManager docH)
        {
            // One unjoiner is built per Construct call from the injected recalculation provider
            // and inserter. Both flags are true here, while OpeningUnjoinChainFactory passes false
            // for the first.
            var openingsUnjoiner = new OpeningsUnjoiner(docH, _elementPairRecalculationProvider, _openingInserter, true, true);
            return
                //unjoin processor that unjoins all joined opened pairs
                new OpeningProcessorChain(pairs => pairs.All(p=>p.IsJoined)
                    , new OpeningProcessorUnjoiner(docH, openingsUnjoiner))
                {
                    //join processors that join pairs 
                    Next = new OpeningProcessorChain(pairs => pairs.Any()
                        , new OpeningJoinProcessor(docH, new OpeningGroupingByHostProvider()
                            , new PreJoinOutlineProvider(new OpeningBoundaryPointsProvider(docH, new OpeningWhProvider(docH))),
                            new OpeningsJoinerFactory(docH).Construct())),
                };
        }

    }
}
