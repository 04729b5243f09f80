/*
 * Resolves height, width and diameter changes on interference results. For flagged items, Apply
 * accepts the insert's current sizes: it copies them into the persisted result and gives the
 * element DTO those persisted dimensions. Undo does the reverse: it restores the insert's sizes
 * from the DTO and writes them back onto the element through parameter accessors. Both methods
 * remove the HeightWidthDiameter flag from each item they change. Items without the flag are added
 * to the output unchanged, and the list order is kept.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class DimensionChangeUpdater : ItemUpdater
    {
        /// <summary>
        /// Height, width and diameter parameter accessors, built once per document in the
        /// constructor. Only Undo uses them, to write restored values onto the insert element.
        /// </summary>
        private DimensionsParameters _dimParams;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup> { AnalysisSubgroup.HeightWidthDiameter };

        public DimensionChangeUpdater(DocumentContainer docH) : base(docH)
        {
            _dimParams = DimensionsParameters.CreateDefault(docH);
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

                item.PersistedResult.Insert.Dimensions.Height = item.Insert.Dimensions.Height;
                item.PersistedResult.Insert.Dimensions.Width = item.Insert.Dimensions.Width;
                item.PersistedResult.Insert.Dimensions.Diameter = item.Insert.Dimensions.Diameter;

                // After Apply, the DTO holds the accepted sizes, and Undo later reads these as the
                // values to restore.
                item.Insert.ElementDto.Dimensions = item.PersistedResult.Insert.Dimensions;

                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                // Adding Elevation flags the item for ElevationChangeUpdater, whose ValidForUpdate
                // checks only that flag. In a chain, that updater must therefore come after this
                // one.
                item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.Elevation);
                result.Add(item);
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item))
                {
                    result.Add(item);
                    continue;
                }

                // Restores the in-memory sizes first. The lines after then push the same DTO
                // values onto the element's parameters, so the model and the item agree.
                item.Insert.Dimensions.Height = item.Insert.ElementDto.Dimensions.Height;
                item.Insert.Dimensions.Width = item.Insert.ElementDto.Dimensions.Width;
                item.Insert.Dimensions.Diameter = item.Insert.ElementDto.Dimensions.Diameter;

                _dimParams.HeightParam[item.Insert.E] = item.Insert.ElementDto.Dimensions.Height;
                _dimParams.WidthParam[item.Insert.E] = item.Insert.ElementDto.Dimensions.Width;
                _dimParams.DiameterParam[item.Insert.E] = item.Insert.ElementDto.Dimensions.Diameter;
                
                // Undo does not add Elevation, unlike Apply.
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// True if any of the item's flags is HeightWidthDiameter. An item with no flags is never
        /// updated.
        /// </summary>
        public override bool ValidForUpdate(IInterferenceResult item)
        {
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
