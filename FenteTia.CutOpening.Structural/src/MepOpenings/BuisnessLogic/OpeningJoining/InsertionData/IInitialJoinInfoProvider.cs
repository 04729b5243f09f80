using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    /// <summary>
    /// Starts the insertion data of a joined opening from the openings to join.
    /// </summary>
    public interface IInitialJoinInfoProvider : IValueProvider<List<ElementPair>, JoinOpeningInsertionData>
    {
    }
}
