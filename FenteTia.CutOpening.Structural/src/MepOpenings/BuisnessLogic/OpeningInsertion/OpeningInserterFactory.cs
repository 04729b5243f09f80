/*
 * Wires an OpeningInserter for one document manager. An intersection result provider and a host
 * datum chain feed the insertion-data provider, and the opening creator comes from the creation
 * provider factory. Each Construct call builds new collaborator instances.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion
{
    public class OpeningInserterFactory : IFactory<IValueProvider<ElementPair, OpeningCreationResult>, CoBimCoreManager>
    {
        public IValueProvider<ElementPair, OpeningCreationResult> Construct(CoBimCoreManager docH)
        {
            // Used only as an input to the insertion-data provider's factory arguments.
            IIntersectionResultProvider intersectionResultProvider = new IntersectionResultProvider(docH);
            return new OpeningInserter(docH, 
                new OpeningInsertionDataProviderFactory(docH).Construct(
                    new OpeningInsertionDataProviderFactoryArgs(intersectionResultProvider, new HostDatumChainFactory().Construct(docH))), 
                new OpeningCreatorProviderFactory().Construct(docH));
        }
    }
}
