using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider
{
    /// <summary>
    /// Finds what changed in the model for one pair: an empty list when nothing changed.
    /// </summary>
    public interface IPairChangesProvider : IChangesProvider<ElementPair, List<ElementChangeType>>
    {
    }
}
