/*
 * Handles items flagged with an Elevation change. Apply runs the injected elevation rule on each
 * flagged item, removes the flag and keeps every item in the original order. Undo makes no change.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class ElevationChangeUpdater : ItemUpdater
    {
        /// <summary>
        /// May be null. Apply then skips processing but still clears the flag.
        /// </summary>
        private IInterferenceItemProcessing _elevationSetRule;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>() { AnalysisSubgroup.Elevation };
        
        public ElevationChangeUpdater(DocumentContainer docH,
            IInterferenceItemProcessing elevationSetRule) : base(docH)
        {
            _elevationSetRule = elevationSetRule;
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item))
                {
                    result.Add(item);
                    continue;
                }

                // With a null rule, the item is still treated as resolved, because the next line
                // removes the flag either way.
                _elevationSetRule?.Process(item);
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            // Returns the same list instance it was given.
            return items;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            // Only the Elevation flag makes an item eligible.
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
