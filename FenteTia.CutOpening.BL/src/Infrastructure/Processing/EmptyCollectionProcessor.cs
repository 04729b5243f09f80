/*
 * Pass-through collection processor that returns the same collection it receives, used as the
 * neutral step when chaining collection processors.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    public class EmptyCollectionProcessor : ICollectionProcessing
    {
        public IEnumerable<IInterferenceResult> Process(IEnumerable<IInterferenceResult> items)
        {
            return items;
        }

        public static ICollectionProcessing DoNothing()
        {
            return new EmptyCollectionProcessor();
        }
    }
}
