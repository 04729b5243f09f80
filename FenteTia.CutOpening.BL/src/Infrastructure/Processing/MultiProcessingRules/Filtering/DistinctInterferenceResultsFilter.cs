/*
 * Keeps one interference result per Uid through DistinctByExt, so later steps never process the
 * same Uid twice.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.MultiProcessingRules.Filtering
{
    public class DistinctInterferenceResultsFilter: ICollectionProcessing
    {
        public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
        {
            return items.DistinctByExt(item => item.Uid);
        }
    }
}
