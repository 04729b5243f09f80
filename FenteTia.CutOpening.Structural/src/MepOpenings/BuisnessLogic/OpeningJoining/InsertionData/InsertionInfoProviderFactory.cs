/*
 * Wires a new InsertionInfoProvider with freshly built collaborators on each Construct call, all
 * sharing the one CoBimCoreManager given to the constructor. The plane and joined-boundary
 * providers come from their own chained factories. A single OpeningWhProvider is handed to the
 * boundary-points provider.
 */
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.WHforJoinProvider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    public class InsertionInfoProviderFactory : IFactory<IJoinedOpeningsInsertionInfoProvider>
    {
        CoBimCoreManager _docH;
        
        public InsertionInfoProviderFactory(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        
        public IJoinedOpeningsInsertionInfoProvider Construct()
        {
            IOpeningWhProvider whProvider = new OpeningWhProvider(_docH);
            return  new InsertionInfoProvider(_docH, new InitialJoinInfoProvider(_docH),
                new OpeningBoundaryPointsProvider(_docH, whProvider), 
                new ChainedPlaneProviderFactory(_docH).Construct(),
                new ConnectedBoudaryWHVectorsProvider(_docH),
                new ChainedJoinedBoundaryProviderFactory(_docH).Construct());
        }
        
        
    }
}
