/*
 * Assembles the processor chain used for offset-based automatic joining: a join processor that
 * groups openings by host and then by intersection offset tolerance, builds pre-join outlines from
 * boundary points and width/height data, and joins through the joiner from OpeningsJoinerFactory,
 * with every part sharing the same docH.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Grouping;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.PreJoinOutlineSearch;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join;
using FenteTia.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningAutoJoinChainFactoryByOffset : IFactory<IOpeningProcessorChain, CoBimCoreManager>
    {
        public IOpeningProcessorChain Construct(CoBimCoreManager docH)
        {
            // The lambda is true only when the pair list holds at least one pair, so an empty list
            // yields false.
            return new OpeningProcessorChain((List<ElementPair> pairs) => pairs.Any(), new OpeningJoinProcessor(docH, new OpeningGroupingByHostAndOffsetProvider(), new PreJoinOutlineProvider(new OpeningBoundaryPointsProvider(docH, new OpeningWhProvider(docH))), new OpeningsJoinerFactory(docH).Construct()));
        }
    }
}
