/*
 * Drops each interference result that AreEqualOrSubElement matches against any result already
 * read. Each item is checked against every existing result, and with no existing results the input
 * passes through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.MultiProcessingRules.Filtering
{
    public class AlreadyReadPairsFilter: ICollectionProcessing
    {
        private readonly List<IInterferenceResult> _existing;

        public AlreadyReadPairsFilter(List<IInterferenceResult> existing)
        {
            _existing = existing;
        }
        
        public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
        {
            if (_existing.IsEmpty())
            {
                return items;
            }
            
            return items.FindAllExt(item => _existing.All(existing => !existing.AreEqualOrSubElement(item)));
        }
    }
}
