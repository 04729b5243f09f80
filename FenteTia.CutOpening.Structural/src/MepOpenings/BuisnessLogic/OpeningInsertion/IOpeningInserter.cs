using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion
{
    /// <summary>
    /// Inserts the opening of a pair.
    /// </summary>
    public interface IOpeningInserter : IValueProvider<ElementPair, OpeningCreationResult>
    {
    }
}
