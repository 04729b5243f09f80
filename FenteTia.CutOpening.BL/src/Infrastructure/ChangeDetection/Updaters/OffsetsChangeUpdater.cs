/*
 * Accepts or reverts offset changes on the insert of interference results. Apply copies the
 * insert's current offsets into the persisted result and hands those dimensions to the element
 * DTO. It then clears the offset-change subgroups and marks the item updated manually. Undo goes
 * the other way: it restores the insert's offsets from the element DTO, writes them onto the
 * element through the offset parameters built in the constructor, and clears the same subgroups.
 * Both methods pass items without an offset subgroup through unchanged and keep input order.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;


namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class OffsetsChangeUpdater : ItemUpdater
    {
        private OffsetsParameters _offsetsParams;

        /// <summary>
        /// These are the subgroups this updater handles. An item qualifies when it carries any of
        /// them, and Apply or Undo removes them all. CutOffset is copied as well, even though it
        /// has no subgroup in this list.
        /// </summary>
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.AdditionalBottomCutOffsetChanged,
            AnalysisSubgroup.AdditionalTopCutOffsetChanged,
            AnalysisSubgroup.AdditionalLeftCutOffsetChanged,
            AnalysisSubgroup.AdditionalRightCutOffsetChanged,
            AnalysisSubgroup.AdditionalRadiusCutOffsetChanged,
            AnalysisSubgroup.DepthOffsetChanged,
            AnalysisSubgroup.FaceOffsetChanged,
        };

        public OffsetsChangeUpdater(DocumentContainer docH) 
            : base(docH) => _offsetsParams = OffsetsParameters.CreateDefault(docH);

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                // Items with none of the offset subgroups are passed through untouched. The result
                // therefore always has the same count and order as the input.
                if (!ValidForUpdate(item)) result.Add(item);
                else
                {
                    item.PersistedResult.Insert.Dimensions.CutOffset = item.Insert.Dimensions.CutOffset;

                    item.PersistedResult.Insert.Dimensions.AdditionalBottomCutOffset = item.Insert.Dimensions.AdditionalBottomCutOffset;
                    item.PersistedResult.Insert.Dimensions.AdditionalTopCutOffset = item.Insert.Dimensions.AdditionalTopCutOffset;
                    item.PersistedResult.Insert.Dimensions.AdditionalLeftCutOffset = item.Insert.Dimensions.AdditionalLeftCutOffset;
                    item.PersistedResult.Insert.Dimensions.AdditionalRightCutOffset = item.Insert.Dimensions.AdditionalRightCutOffset;
                    item.PersistedResult.Insert.Dimensions.AdditionalRadiusCutOffset = item.Insert.Dimensions.AdditionalRadiusCutOffset;

                    item.PersistedResult.Insert.Dimensions.DepthOffset = item.Insert.Dimensions.DepthOffset;
                    item.PersistedResult.Insert.Dimensions.FaceOffset = item.Insert.Dimensions.FaceOffset;

                    // The element DTO takes the persisted dimensions, so the DTO now holds the
                    // values just accepted. Undo later reads from it.
                    item.Insert.ElementDto.Dimensions = item.PersistedResult.Insert.Dimensions;

                    _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                    // Apply adds UpdatedManually here, but Undo does not remove it.
                    item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.UpdatedManually);

                    result.Add(item);
                }
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item)) result.Add(item);
                else
                {
                    // Undo treats the element DTO dimensions as the last accepted values and
                    // copies them back over the insert's live dimensions.
                    item.Insert.Dimensions.CutOffset = item.Insert.ElementDto.Dimensions.CutOffset;

                    item.Insert.Dimensions.AdditionalBottomCutOffset = item.Insert.ElementDto.Dimensions.AdditionalBottomCutOffset;
                    item.Insert.Dimensions.AdditionalTopCutOffset = item.Insert.ElementDto.Dimensions.AdditionalTopCutOffset;
                    item.Insert.Dimensions.AdditionalLeftCutOffset = item.Insert.ElementDto.Dimensions.AdditionalLeftCutOffset;
                    item.Insert.Dimensions.AdditionalRightCutOffset = item.Insert.ElementDto.Dimensions.AdditionalRightCutOffset;
                    item.Insert.Dimensions.AdditionalRadiusCutOffset = item.Insert.ElementDto.Dimensions.AdditionalRadiusCutOffset;

                    item.Insert.Dimensions.DepthOffset = item.Insert.ElementDto.Dimensions.DepthOffset;
                    item.Insert.Dimensions.FaceOffset = item.Insert.ElementDto.Dimensions.FaceOffset;

                    // The restored values are pushed onto the element's offset parameters, one
                    // write per copied value, so the model matches the in-memory dimensions again.
                    _offsetsParams.CutOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.CutOffset;

                    _offsetsParams.BottomOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalBottomCutOffset;
                    _offsetsParams.TopOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalTopCutOffset;
                    _offsetsParams.LeftOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalLeftCutOffset;
                    _offsetsParams.RightOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalRightCutOffset;
                    _offsetsParams.RadiusOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalRadiusCutOffset;

                    _offsetsParams.DepthOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.DepthOffset;
                    _offsetsParams.FaceOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.FaceOffset;

                    // The subgroups are cleared only after the parameters are written, so an
                    // exception in a write leaves the item still flagged.
                    _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                    result.Add(item);
                }
            }

            return result;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            // True when any subgroup on the item is in the handled list. An item with no subgroups
            // is never valid for update.
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
