/*
 * Builds the caching host datum provider for one document manager. It constructs the predicate
 * chain from HostDatumChainFactory for that manager and wraps it in a CachedDatumProvider.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation
{
    public class HostDatumCachedChainFactory : IFactory<IHostDatumProvider, CoBimCoreManager>
    {
        public IHostDatumProvider Construct(CoBimCoreManager docH)
        {
            return new CachedDatumProvider(new HostDatumChainFactory().Construct(docH));
        }
    }
}
