/*
 * Deletes the placed opening element of items whose analysis carries any of the subgroups in
 * _validSubCategories, and marks those items Deleted. Items without a placed element, or whose
 * insert lives in a linked document, pass through unchanged with their subcategories intact. Undo
 * returns the items as given.
 */
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using System.Linq;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class DeleteInvalidInsertUpdater : ItemUpdater
    {
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.NoDelete,
            AnalysisSubgroup.NoOpening,
            AnalysisSubgroup.NoHost,
            AnalysisSubgroup.NoCuttingGeometry,
            AnalysisSubgroup.NoSupport
        };

        public DeleteInvalidInsertUpdater(DocumentContainer docH) : base (docH) {
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            List<IInterferenceResult> result = new List<IInterferenceResult>();
            foreach (var item in items) {
                if (!ValidForUpdate(item)) {
                    result.Add(item);
                    continue;
                }

                // Linked or absent inserts are skipped and keep their flags.
                if (!item.Insert.HasElement() || item.Insert.IsLinkedElement) {
                    result.Add(item);
                    continue;
                }

                item.Insert.E.DeleteElement();
                // The trigger subgroups are removed from the fresh Deleted result, so a later pass
                // does not select the item again.
                item.AnalysisResult = AnalysisResult.CreateDeleted();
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
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
