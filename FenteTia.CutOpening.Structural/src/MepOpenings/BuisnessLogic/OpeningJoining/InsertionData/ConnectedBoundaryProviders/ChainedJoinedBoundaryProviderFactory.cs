/*
 * Builds the boundary provider chain: walls whose location curve is an arc go to the arc wall
 * provider, and every other host falls through to the planar provider, whose predicate is always
 * true.
 */
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Geometry;
using FenteTia.Repository.Data.Factory.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders
{
    public class ChainedJoinedBoundaryProviderFactory : IFactory<IJoinedBoundaryPointsProviderFactory>
    {
        private CoBimCoreManager _docH;

        public ChainedJoinedBoundaryProviderFactory(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public IJoinedBoundaryPointsProviderFactory Construct()
        {
            // Once the arc predicate matches, the chain returns the arc provider's result even if
            // it is null; the planar provider is not tried as a fallback.
            return new JoinedBoundaryPointsChainProvider
            {
                Predicate = (JoinOpeningInsertionData item) => item.Host.E is Autodesk.Revit.DB.Wall && item.Host.E.GetLocationCurveCurve() is Autodesk.Revit.DB.Arc,
                ValueProvider = new ArcWallJoinedBoundaryProvider(_docH),
                NextValueProvider = new JoinedBoundaryPointsChainProvider
                {
                    Predicate = (JoinOpeningInsertionData item) => true,
                    ValueProvider = new PlanarJoinedBoundaryProvider(_docH)
                }
            };
        }
    }
}
