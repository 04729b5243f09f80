/*
 * Handles MEP system changes. In Apply, each item flagged with a mechanical, electrical, piping or
 * plumbing system change has the injected rule run on it, and then all four flags are removed.
 * Other items pass through unchanged in their original order. Undo makes no change.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class MepSystemChangeUpdater : ItemUpdater
    {
        /// <summary>
        /// May be null. Apply then clears the flags without running any processing.
        /// </summary>
        private IInterferenceItemProcessing _mepSystemSetRule;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>() {
            AnalysisSubgroup.MechanicalSystem,
            AnalysisSubgroup.ElectricalSystem,
            AnalysisSubgroup.PipingSystem,
            AnalysisSubgroup.PlumbingSystem };

        public MepSystemChangeUpdater(DocumentContainer docH,
            IInterferenceItemProcessing mepSystemSetRule) : base(docH)
        {
            _mepSystemSetRule = mepSystemSetRule;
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

                // Runs once per item, however many of the four system flags the item has.
                _mepSystemSetRule?.Process(item);
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            return items;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            // True if the item has any one of the four system flags.
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
