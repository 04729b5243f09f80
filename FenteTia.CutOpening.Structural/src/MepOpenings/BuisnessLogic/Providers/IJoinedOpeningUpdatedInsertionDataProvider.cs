using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Recomputes the insertion data of a joined opening from its sub pairs.
    /// </summary>
    public interface IJoinedOpeningUpdatedInsertionDataProvider : IValueProvider<ElementPair, JoinOpeningInsertionData>
    {
    }
}
