/*
 * Ends a processor chain. ProcessOpenings ignores its inputs and its Processor, Next and Predicate
 * properties and returns a new empty list, so a chain that matches nothing yields no pairs.
 */
using System.Collections.Generic;
using System;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningProcessorChainEmpty : IOpeningProcessorChain
    {
        public IOpeningProcessor Processor { get; set; }
        public IOpeningProcessorChain Next { get; set; }
        public Func<List<ElementPair>, bool> Predicate { get; set; }
        public List<ElementPair> ProcessOpenings(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            return new List<ElementPair>();
        }
    }
}
