using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    /// <summary>
    /// Gives the width and height directions of an inserted opening.
    /// </summary>
    public interface IOpeningWhProvider : IValueProvider<ElementPair, MepCurveWHVectors>
    {
    }
}
