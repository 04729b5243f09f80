using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing
{
    /// <summary>
    /// Parses newly found pairs into the result of a search.
    /// </summary>
    public interface INewPairsParser : IValueProvider<List<ElementPair>, PairsParsingResult>
    {
    }
}
