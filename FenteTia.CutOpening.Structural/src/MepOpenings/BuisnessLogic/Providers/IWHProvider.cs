using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Gives the width and height directions of the cutting element of a pair.
    /// </summary>
    public interface IWHProvider : IValueProvider<ElementPair, MepCurveWHVectors>
    {
    }
}
