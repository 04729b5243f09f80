/*
 * Removes interference results whose host and cutter are equal by the host's Equals, so an element
 * is never paired with itself.
 */
using System.Collections.Generic;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.MultiProcessingRules.Filtering
{
    public class SameElementPairFilter: ICollectionProcessing
    {
        public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
        {
            return items.FindAllExt(item => !item.Host.Equals(item.Cutter));
        }
    }
}
