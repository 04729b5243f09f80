/*
 * One link of a chain of host datum providers. Provide returns ValueProvider's result when
 * Predicate accepts the pair, otherwise delegates to NextValueProvider, and returns null when
 * neither applies.
 */
using System;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation
{
    public class HostDatumChainProvider : IHostDatumProvider
    {
        public Func<ElementPair, bool> Predicate { get; set; }

        public IHostDatumProvider ValueProvider { get; set; }

        public IHostDatumProvider NextValueProvider { get; set; }

        public IHostDatumInfo Provide(ElementPair item)
        {
            // A null Predicate counts as no match, so the link only forwards. ValueProvider must
            // be set whenever Predicate can return true.
            if (Predicate != null && Predicate(item))
            {
                return ValueProvider.Provide(item);
            }

            if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }

            return null;
        }

        /// <summary>
        /// ClearCache and RemoveItem do nothing, and they are not forwarded to ValueProvider or
        /// NextValueProvider.
        /// </summary>
        public void ClearCache()
        {
        }

        public void RemoveItem(string guid)
        {
        }
    }
}
