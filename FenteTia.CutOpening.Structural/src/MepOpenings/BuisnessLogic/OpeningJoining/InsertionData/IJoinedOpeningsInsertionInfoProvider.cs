using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    /// <summary>
    /// Computes the full insertion data of the opening that joins the given openings.
    /// </summary>
    public interface IJoinedOpeningsInsertionInfoProvider : IValueProvider<List<ElementPair>, JoinOpeningInsertionData>
    {
    }
}
