/*
 * A link in a chain of responsibility over lists of pairs. If Predicate accepts the list,
 * Processor handles it together with allPairs, and its result ends the walk. Otherwise the call
 * passes to Next. A null Predicate always passes on.
 */
using System.Collections.Generic;
using System;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningProcessorChain : IOpeningProcessorChain
    {
        /// <summary>
        /// Defaults to the empty chain, so an unmatched list yields an empty list. A null Next
        /// would throw when the predicate fails.
        /// </summary>
        public IOpeningProcessorChain Next { get; set; } = new OpeningProcessorChainEmpty();
        public IOpeningProcessor Processor { get; set; }

        public Func<List<ElementPair>, bool> Predicate { get; set; }

        public OpeningProcessorChain(Func<List<ElementPair>, bool> predicate, IOpeningProcessor mainRule)
        {
            this.Predicate = predicate;
            this.Processor = mainRule;
        }
        public List<ElementPair> ProcessOpenings(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            if (Predicate != null && Predicate(pairs))
            {
                return this.Processor.ProcessPairs(pairs, allPairs);
            }
            else
            {
                return this.Next.ProcessOpenings(pairs, allPairs);
            }
        }
    }
}
