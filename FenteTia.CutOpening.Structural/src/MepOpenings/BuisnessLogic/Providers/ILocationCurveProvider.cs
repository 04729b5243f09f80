using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Gives the location curve of the cutting element of a pair.
    /// </summary>
    public interface ILocationCurveProvider : IValueProvider<ElementPairAndCuttingElement, Curve>
    {
    }
}
