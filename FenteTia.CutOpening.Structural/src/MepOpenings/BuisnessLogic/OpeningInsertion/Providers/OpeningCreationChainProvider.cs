/*
 * One link in a chain of creation providers. If Predicate accepts the data, ValueProvider handles
 * it and its result is returned, even when null. Otherwise the data goes to NextValueProvider, or
 * null comes back when there is no next link. A null Predicate always passes the data on.
 */
using System;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers
{
    public class OpeningCreationChainProvider : IOpeningCreationProvider
    {
        public Func<OpeningCreationData, bool> Predicate { get; set; }
        public IOpeningCreationProvider ValueProvider { get; set; }
        public IOpeningCreationProvider NextValueProvider { get; set; }
        public OpeningCreationResult Provide(OpeningCreationData item)
        {
            if (Predicate != null && Predicate(item))
            {
                // ValueProvider must be set whenever Predicate can accept, because it is called
                // without a null check.
                return ValueProvider.Provide(item);
            }
            if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }

            return null;
        }
    }
}
