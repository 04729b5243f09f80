using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing
{
    /// <summary>
    /// Recomputes the data of a pair from the current model.
    /// </summary>
    public interface IRecalculatedPairProvider : IValueProvider<ElementPair, ElementPair>
    {
    }
}
