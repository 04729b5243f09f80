using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation
{
    /// <summary>
    /// Computes where and how the opening of a pair is inserted in its host; null when the host is not supported.
    /// </summary>
    public interface IInsertionDataProvider : IValueProvider<ElementPair, IOpeningInsertionData>
    {
    }
}
