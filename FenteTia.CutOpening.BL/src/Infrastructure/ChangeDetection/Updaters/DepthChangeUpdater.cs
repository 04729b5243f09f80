/*
 * Resolves openings flagged Altered in one of two ways. Apply accepts the current depth by copying
 * it from the insert into the persisted dimensions and handing those to the element DTO. Undo
 * takes the depth back from the DTO and writes it to the element's depth parameter. In both cases
 * the Altered subgroup is removed, so the item is not picked up again.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.HelperClasses;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class DepthChangeUpdater : ItemUpdater
    {
        private DimensionsParameters _dimParams;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.Altered
        };

        public DepthChangeUpdater(DocumentContainer docH) : base (docH) {
            // Default depth parameter mapping for this document, used only by Undo to write the
            // element's parameter.
            _dimParams = DimensionsParameters.CreateDefault(docH);
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            List<IInterferenceResult> result = new List<IInterferenceResult>();
            foreach (var item in items) {
                if (!ValidForUpdate(item)) {
                    result.Add(item);
                    continue;
                }
                item.PersistedResult.Insert.Dimensions.Depth = item.Insert.Dimensions.Depth;
                // After this the DTO holds the accepted depth, which is the value a later Undo
                // restores.
                item.Insert.ElementDto.Dimensions = item.PersistedResult.Insert.Dimensions;
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items) {
                if (!ValidForUpdate(item)) {
                    result.Add(item);
                    continue;
                }
                item.Insert.Dimensions.Depth = item.Insert.ElementDto.Dimensions.Depth;
                // The restored depth is also written to the element's depth parameter, so the
                // placed family matches the model value.
                _dimParams.DepthParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.Depth;
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
