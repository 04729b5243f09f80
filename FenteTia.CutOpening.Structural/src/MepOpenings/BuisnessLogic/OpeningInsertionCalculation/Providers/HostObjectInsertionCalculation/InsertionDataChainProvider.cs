/*
 * Links insertion data providers into a chain: each link runs its ValueProvider when Predicate
 * accepts the pair, otherwise it forwards the pair to NextValueProvider.
 */
using System;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    public class InsertionDataChainProvider : IInsertionDataProvider
    {
        public Func<ElementPair, bool> Predicate { get; set; }
        public IInsertionDataProvider ValueProvider { get; set; } = null;
        public IInsertionDataProvider NextValueProvider { get; set; } = null;

        public IOpeningInsertionData Provide(ElementPair item)
        {
            // A null Predicate counts as no match, so that link only forwards, and a pair no link
            // accepts yields null.
            if (Predicate != null && Predicate(item))
            {
                return ValueProvider.Provide(item);
            }
            else if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }
            return null;
        }
    }
}
