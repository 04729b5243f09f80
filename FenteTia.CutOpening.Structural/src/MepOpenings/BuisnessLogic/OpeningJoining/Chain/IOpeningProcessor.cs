using FenteTia.CutOpening.Structural.Models.Pair;

using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;

/// <summary>
/// Interface representing an opening processor in the Chain of Responsibility pattern.
/// </summary>
public interface IOpeningProcessor {
    /// <summary>
    /// Processes a list of element pairs.
    /// </summary>
    /// <param name="pairs">List of element pairs.</param>
    /// <param name="allPairs">List of all element pairs.</param>
    /// <returns>Processed list of element pairs.</returns>
    List<ElementPair> ProcessPairs(List<ElementPair> pairs, List<ElementPair> allPairs);
}
