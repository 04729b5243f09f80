using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    /// <summary>
    /// Finds where the location line of the cutting element of a pair crosses the faces of the host datum.
    /// </summary>
    public interface IIntersectionResultProvider : IValueProvider<Tuple<ElementPair, HostObjectDatumInfo>, IntersectionsResult>
    {
    }
}
