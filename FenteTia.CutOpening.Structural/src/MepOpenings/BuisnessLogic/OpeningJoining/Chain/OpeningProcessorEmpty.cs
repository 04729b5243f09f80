/*
 * A processor that does no work: ProcessPairs ignores both lists and returns a new empty list,
 * usable wherever a processor is required.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain
{
    public class OpeningProcessorEmpty : IOpeningProcessor
    {

        public List<ElementPair> ProcessPairs(List<ElementPair> pairs, List<ElementPair> allPairs)
        {
            return new List<ElementPair>();
        }
    }
}
