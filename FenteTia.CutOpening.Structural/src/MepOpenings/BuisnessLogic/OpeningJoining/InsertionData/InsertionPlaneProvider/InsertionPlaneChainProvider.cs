/*
 * Picks the plane on which an opening is inserted by walking a chain of providers, each guarded by
 * a predicate on the join insertion data. ChainedPlaneProviderFactory builds a two-step chain.
 * Hosts that are walls whose location curve is an arc go to ArcWallPlaneProvider. Items whose face
 * is planar go to PlaneByPlanarFaceProvider. Anything else yields null.
 */
using System;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.InsertionPlaneProvider;
using FenteTia.Geometry;
using DB =Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider
{
    public class InsertionPlaneChainProvider : IInsertionPlaneProvider
    {
        public Func<JoinOpeningInsertionData, bool> Predicate { get; set; }
        public IInsertionPlaneProvider ValueProvider { get; set; }
        public IInsertionPlaneProvider NextValueProvider { get; set; }
        /// <summary>
        /// Each link either answers with its own ValueProvider or delegates the whole request to
        /// the next link.
        /// </summary>
        public DB.Plane Provide(JoinOpeningInsertionData item)
        {
            // Once the predicate returns true, whatever ValueProvider returns is final, even null.
            // NextValueProvider is tried only when the predicate is missing or false.
            if (Predicate != null
                &&
                Predicate(item))
            {
                return ValueProvider.Provide(item);
            }
            if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }
            // A null result here means no link in the chain accepted the item.
            return null;
        }

    }
    public class ChainedPlaneProviderFactory : FenteTia.Repository.Data.Factory.Interfaces.IFactory<IInsertionPlaneProvider>
    {
        private CoBimCoreManager _docH;
        public ChainedPlaneProviderFactory(
            CoBimCoreManager docH
            )
        {
            _docH = docH;
        }
        public IInsertionPlaneProvider Construct()
        {
            // The order of the links matters: the arc-wall test runs before the planar-face test,
            // so an arc wall whose face is also planar still gets the arc-wall plane.
            var arcHPlaneProvider = new InsertionPlaneChainProvider()
            {
                Predicate = (item) =>
                {
                    // The wall type check comes first, so the location curve is read only for
                    // walls.
                    return
                        item.Host.E is DB.Wall &&
                        LocationUtils.GetLocationCurveCurve(item.Host.E) is DB.Arc;
                },
                ValueProvider = new OpeningBoundary.InsertionPlaneProvider.ArcWallPlaneProvider(_docH),
                NextValueProvider = new InsertionPlaneChainProvider()
                {
                    Predicate = (item) =>
                    {
                        // This last link has no NextValueProvider, so any item whose face is not
                        // planar ends with null.
                        return item.F is DB.PlanarFace;
                    },
                    ValueProvider = new OpeningBoundary.InsertionPlaneProvider.PlaneByPlanarFaceProvider(_docH),


                }
            };
            return arcHPlaneProvider;
        }
    }

}
