using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider
{
    /// <summary>
    /// Gives the plane in which the joined opening is placed.
    /// </summary>
    public interface IInsertionPlaneProvider : IValueProvider<JoinOpeningInsertionData, Plane>
    {
    }
}
