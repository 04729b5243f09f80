using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.PreJoinOutlineSearch
{
    /// <summary>
    /// Gives the outline around a group of openings before they are joined.
    /// </summary>
    public interface IPreJoinOutlineProvider : IValueProvider<List<ElementPair>, Outline>
    {
    }
}
