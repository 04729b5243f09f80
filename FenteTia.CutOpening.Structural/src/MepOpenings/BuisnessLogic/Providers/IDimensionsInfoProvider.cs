using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;

/// <summary>
/// Interface for providing dimension information for element pairs.
/// </summary>
public interface IDimensionsInfoProvider : IValueProvider<ElementPair, DimensionsInfo> {
    /// <summary>
    /// Provides dimension information for the specified cutting element.
    /// </summary>
    /// <param name="ce">The cutting element.</param>
    /// <returns>The dimension information for the cutting element.</returns>
    DimensionsInfo Provide(CuttingElement ce);
}
