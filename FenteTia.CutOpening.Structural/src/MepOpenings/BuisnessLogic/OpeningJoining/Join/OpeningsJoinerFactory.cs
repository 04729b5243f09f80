/*
 * Builds an OpeningsJoiner on each Construct call. It passes a default symbol provider, the
 * insertion-info provider from InsertionInfoProviderFactory, the joined-opening placer and the
 * parameter copier. All of them except the symbol provider share the CoBimCoreManager given to the
 * constructor.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData;
using FenteTia.CutOpening.Structural.Services.Providers;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.OpeningPlace;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join
{
    public class OpeningsJoinerFactory : IFactory<IOpeningsJoiner>
    {
        CoBimCoreManager _docH;

        public OpeningsJoinerFactory(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        
        public IOpeningsJoiner Construct()
        {
            return new OpeningsJoiner(_docH, new OpeningSymbolProvider(), new InsertionInfoProviderFactory(_docH).Construct(), 
                new JoinedOpeningPlacer(_docH), new OpeningsParametersCopier(_docH));
        }
    }
}
