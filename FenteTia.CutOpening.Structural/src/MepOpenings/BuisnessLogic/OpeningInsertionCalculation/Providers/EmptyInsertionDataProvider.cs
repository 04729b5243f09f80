/*
 * Returns null for every element pair; the factory's insertion-data chain ends here, so a pair
 * that matches no host check gets no insertion data.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers
{
    public class EmptyInsertionDataProvider : IInsertionDataProvider
    {
        public IOpeningInsertionData Provide(ElementPair item)
        {
            return null;
        }
    }
}
