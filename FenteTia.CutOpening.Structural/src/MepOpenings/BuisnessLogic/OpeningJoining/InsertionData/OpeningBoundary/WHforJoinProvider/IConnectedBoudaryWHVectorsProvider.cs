using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.WHforJoinProvider
{
    /// <summary>
    /// Gives the width and height directions of a joined opening.
    /// </summary>
    public interface IConnectedBoudaryWHVectorsProvider : IValueProvider<JoinOpeningInsertionData, MepCurveWHVectors>
    {
    }
}
