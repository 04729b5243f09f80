using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;

/// <summary>
/// Interface for providing pair information filling with the ability to define cutting element type.
/// </summary>
public interface IPairInfoFillerProvider : IValueProvider<ElementPair, ElementPair> {
    /// <summary>
    /// Defines the cutting element type based on the provided cutting element.
    /// </summary>
    /// <param name="ce">The cutting element.</param>
    /// <returns>The cutting element type.</returns>
    CuttingElementType DefineCuttingElementType(CuttingElement ce);
}
