/*
 * Assembles two parallel chains keyed on the host type of an element pair: one computes insertion
 * data, the other creates the opening instance. Both chains test the same four host checks in the
 * same order (simple wall, arc wall, simple floor/ceiling/roof, structural framing) and end in an
 * empty provider. The creation-chain predicates delegate to the insertion-data providers' static
 * checks on the pair, so a pair is classified the same way in both chains.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;
using System;
using Autodesk.Revit.DB;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation
{
    /// <summary>
    /// Holds the two shared services the insertion-data providers are built with; the setters are
    /// private, so the values are fixed at construction.
    /// </summary>
    public class OpeningInsertionDataProviderFactoryArgs
    {
        public IIntersectionResultProvider IntersectionResultProvider { get; private set; }
        public IHostDatumProvider HostDatumInfoProvider { get; private set; }

        public OpeningInsertionDataProviderFactoryArgs(IIntersectionResultProvider intersectionResultProvider, IHostDatumProvider hostDatumInfoProvider)
        {
            IntersectionResultProvider = intersectionResultProvider;
            HostDatumInfoProvider = hostDatumInfoProvider;
        }
    }
    /// <summary>
    /// Builds a new insertion-data chain on each call, combining the stored document manager with
    /// the services passed in the arguments.
    /// </summary>
    public class OpeningInsertionDataProviderFactory : IFactory<IInsertionDataProvider, OpeningInsertionDataProviderFactoryArgs>
    {
        private CoBimCoreManager _docH;


        public OpeningInsertionDataProviderFactory(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        public IInsertionDataProvider Construct(OpeningInsertionDataProviderFactoryArgs args)
        {
            // Links are nested so that each link's NextValueProvider holds the following check.
            // The innermost link ends in EmptyInsertionDataProvider, which returns null for any
            // pair.
            return new InsertionDataChainProvider()
            {
                Predicate = SimpleWallInsertionDataProvider.IsSimpleWall,
                ValueProvider = new SimpleWallInsertionDataProvider(_docH, args.HostDatumInfoProvider, args.IntersectionResultProvider),
                NextValueProvider = new InsertionDataChainProvider()
                {
                    Predicate = ArcWallInsertionDataProvider.IsArcWall,
                    ValueProvider = new ArcWallInsertionDataProvider(_docH,args.HostDatumInfoProvider, args.IntersectionResultProvider),
                    NextValueProvider = new InsertionDataChainProvider()
                    {
                        Predicate = SimpleFloorCeilingRoofInsertionDataProvider.IsSimpleFloorCeilingRoof,
                        ValueProvider = new SimpleFloorCeilingRoofInsertionDataProvider(_docH,args.HostDatumInfoProvider, args.IntersectionResultProvider),
                        NextValueProvider = new InsertionDataChainProvider()
                        {
                            Predicate = StructuralFramingInsertionDataProvider.IsStructuralFraming,
                            ValueProvider =new StructuralFramingInsertionDataProvider(_docH, args.HostDatumInfoProvider),
                            NextValueProvider= new EmptyInsertionDataProvider()
                        }
                    }
                }
            }; 
        }
    }

    /// <summary>
    /// Builds the matching creation chain; it receives the document manager as its construction
    /// argument and keeps no state between calls.
    /// </summary>
    public class OpeningCreatorProviderFactory : IFactory<IOpeningCreationProvider, CoBimCoreManager>
    {
        public IOpeningCreationProvider Construct(CoBimCoreManager docH)
        {
            // Uses the same order as the insertion-data chain, so each host type gets the creation
            // provider that matches its insertion data; EmptyOpeningCreationProvider closes the
            // chain.
            return new OpeningCreationChainProvider()
                        {
                            Predicate = IsSimpleWall,
                            ValueProvider = new OpeningInSimpleWallProvider(docH),
                            NextValueProvider = new OpeningCreationChainProvider()
                            {
                                Predicate = IsArcWall,
                                ValueProvider = new OpeningInArcWallProvider(docH),
                                NextValueProvider = new OpeningCreationChainProvider()
                                {
                                    Predicate = IsSimpleFloorCeilingRoof,
                                    ValueProvider = new OpeningInSimpleFloorCeilingRoofProvider(docH),
                                    NextValueProvider = new OpeningCreationChainProvider()
                                    {
                                        Predicate = IsStructuralFraming,
                                        ValueProvider = new OpeningInStructuralFramingDataProvider(docH),
                                        NextValueProvider = new EmptyOpeningCreationProvider()
                                    }
                                }
                            }
                        };
        }

        /// <summary>
        /// The four predicates below adapt the pair-based static checks to OpeningCreationData by
        /// passing its Pair.
        /// </summary>
        public static bool IsStructuralFraming(OpeningCreationData arg)
        {
            return StructuralFramingInsertionDataProvider.IsStructuralFraming(arg.Pair);
        }

        public static bool IsSimpleFloorCeilingRoof(OpeningCreationData arg)
        {
            return SimpleFloorCeilingRoofInsertionDataProvider.IsSimpleFloorCeilingRoof(arg.Pair);
        }

        public static bool IsArcWall(OpeningCreationData arg)
        {
            return ArcWallInsertionDataProvider.IsArcWall(arg.Pair);
        }

        public static bool IsSimpleWall(OpeningCreationData arg)
        {
            return SimpleWallInsertionDataProvider.IsSimpleWall(arg.Pair);
        }
    }
}
