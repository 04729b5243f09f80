using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    /// <summary>
    /// Gives the boundary points of an inserted opening.
    /// </summary>
    public interface IOpeningBoundaryPointsProvider : IValueProvider<ElementPair, OpeningBoundaryPoints>
    {
    }
}
