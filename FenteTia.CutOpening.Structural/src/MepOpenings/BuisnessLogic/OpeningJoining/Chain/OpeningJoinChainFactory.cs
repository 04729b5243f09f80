/*
 * Assembles the processor chain for host-only joining; it matches the offset-based factory except
 * that the join processor groups openings just by host GUID, without splitting those groups by
 * offset tolerance.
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
    public class OpeningJoinChainFactory : IFactory<IOpeningProcessorChain, CoBimCoreManager>
    {
        public IOpeningProcessorChain Construct(CoBimCoreManager docH)
        {
            // The grouper and the outline, boundary and width/height providers are new objects on
            // each Construct call; docH is the only argument passed to them from outside.
            return new OpeningProcessorChain((List<ElementPair> pairs) => pairs.Any(), new OpeningJoinProcessor(docH, new OpeningGroupingByHostProvider(), new PreJoinOutlineProvider(new OpeningBoundaryPointsProvider(docH, new OpeningWhProvider(docH))), new OpeningsJoinerFactory(docH).Construct()));
        }
    }
}
