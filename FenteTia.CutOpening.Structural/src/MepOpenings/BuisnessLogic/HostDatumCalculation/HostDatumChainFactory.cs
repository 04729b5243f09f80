/*
 * Assembles a chain of host datum providers for one document manager, all sharing the same docH.
 * Each link tests the pair with an insertion provider's static predicate. On a match, the link
 * hands the pair to the datum provider for that host kind; otherwise it passes the pair on. The
 * links are checked in order: simple wall, arc wall, simple floor/ceiling/roof, structural
 * framing, then EmptyDatumProvider.
 */
using System;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation
{
    public class HostDatumChainFactory : IFactory<IHostDatumProvider, CoBimCoreManager>
    {
        public IHostDatumProvider Construct(CoBimCoreManager docH)
        {
            // The first predicate that accepts the pair decides, so a pair accepted by two
            // predicates gets the earlier link's datum. EmptyDatumProvider ends the chain, so
            // pairs that no predicate accepts get its result rather than reaching a link with no
            // successor.
            return new HostDatumChainProvider()
            {
                Predicate = SimpleWallInsertionDataProvider.IsSimpleWall,
                ValueProvider = new SimpleWallDatumProvider(docH),
                NextValueProvider = new HostDatumChainProvider()
                {
                    Predicate = ArcWallInsertionDataProvider.IsArcWall,
                    ValueProvider = new ArcWallDatumProvider(docH),
                    NextValueProvider = new HostDatumChainProvider()
                    {
                        Predicate = SimpleFloorCeilingRoofInsertionDataProvider.IsSimpleFloorCeilingRoof,
                        ValueProvider = new SimpleFloorCeilingRoofDatumProvider(docH),
                        NextValueProvider = new HostDatumChainProvider()
                        {
                            Predicate = StructuralFramingInsertionDataProvider.IsStructuralFraming,
                            ValueProvider = new StructuralFramingDatumProvider(docH),
                            NextValueProvider = new EmptyDatumProvider()
                        }
                    }
                }
            };
        }
    }
}
