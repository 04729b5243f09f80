/*
 * A creation provider that never creates anything: Provide always returns null, which
 * OpeningInserter passes back as its result.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers
{
    public class EmptyOpeningCreationProvider : IOpeningCreationProvider
    {
        public OpeningCreationResult Provide(OpeningCreationData item)
        {
            return null;
        }
    }
}
