using FenteTia.CutOpening.Structural.Models.Pair;

using System;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;

/// <summary>
/// Interface representing an opening processor chain in the Chain of Responsibility pattern.
/// </summary>
public interface IOpeningProcessorChain {
    /// <summary>
    /// Processor in the chain.
    /// </summary>
    IOpeningProcessor Processor { get; set; }

    /// <summary>
    /// Next processor in the chain.
    /// </summary>
    IOpeningProcessorChain Next { get; set; }

    /// <summary>
    /// Predicate to determine if the processor should be invoked.
    /// </summary>
    public Func<List<ElementPair>, bool> Predicate { get; set; }

    /// <summary>
    /// Processes openings in the chain.
    /// </summary>
    /// <param name="pairs">List of element pairs.</param>
    /// <param name="allPairs">List of all element pairs.</param>
    /// <returns>Processed list of element pairs.</returns>
    List<ElementPair> ProcessOpenings(List<ElementPair> pairs, List<ElementPair> allPairs);
}
