using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules;

/// <summary>
/// Defines rule to provide information concerning the cutting element.
/// </summary>
public interface ICutterDimensionsRule
{
    /// <summary>
    /// Unique identifier for the specific rule.
    /// </summary>
    string Uid { get; set; }

    /// <summary>
    /// Provides information concerning the master element.
    /// </summary>
    MasterElementParsingController MasterElementParser { get; set; }

    /// <summary>
    /// Defines additional rule to handle insulated fabrication parts with AED routine -&gt; where the insulation is single for whole fabrication part.
    /// </summary>
    ICutterDimensionsRule AdditionalRule { get; set; }

    /// <summary>
    /// Constructs the cutter size information.
    /// </summary>
    /// <param name="item">Current interference result.</param>
    /// <returns>Cutter size information object.</returns>
    ICutterSizeInformation Construct(IInterferenceResult item);
    
    /// <summary>
    /// Checks if processing is possible for the given model pair.
    /// </summary>
    /// <param name="pair">The pair to process.</param>
    /// <returns>True if possible false otherwise.</returns>
    bool Predicate(IInterferenceResult pair);
    
    /// <summary>
    /// Clears the cache.
    /// </summary>
    void ClearCache();
}
