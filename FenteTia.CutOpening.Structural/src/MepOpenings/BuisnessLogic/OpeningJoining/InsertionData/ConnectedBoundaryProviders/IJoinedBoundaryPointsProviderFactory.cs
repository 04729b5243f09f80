using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.GeometryAnalyzer.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders
{
    /// <summary>
    /// Computes the boundary of the opening that replaces a group of joined openings.
    /// </summary>
    public interface IJoinedBoundaryPointsProviderFactory : IValueProvider<JoinOpeningInsertionData, BoundaryPoints>
    {
    }
}
