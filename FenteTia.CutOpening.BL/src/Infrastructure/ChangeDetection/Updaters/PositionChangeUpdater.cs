/*
 * Accepts or reverts a position change on the insert of interference results flagged
 * PositionChanged. Apply reads the element's current location point into the persisted result and
 * the element DTO, clears the flag and marks the item updated manually. Undo moves the element
 * back to the persisted point and clears the flag. Unflagged items pass through, and the output
 * keeps input count and order.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.CutOpening.Domain.Enums;
using Autodesk.Revit.DB;
using FenteTia.LoggingUtility;


namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class PositionChangeUpdater : ItemUpdater
    {
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.PositionChanged
        };

        public PositionChangeUpdater(DocumentContainer docH) : base(docH)
        {
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                //Change location for valid item
                if (ValidForUpdate(item))
                {
                    // The live element location becomes the accepted position. It is recorded
                    // first in the persisted result and then given to the DTO.
                    item.PersistedResult.Insert.GeometryInfo.LocationPoint = new XYZPoint(item.Insert.E.GetLocationPointPoint());

                    item.Insert.ElementDto.GeometryInfo.LocationPoint = item.PersistedResult.Insert.GeometryInfo.LocationPoint;
                    _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);

                    // UpdatedManually is added without checking for an existing entry.
                    item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.UpdatedManually);

                    result.Add(item);
                }
                else
                {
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
                //Change location for valid item
                if (ValidForUpdate(item))
                {
                    ((LocationPoint) item.Insert.E.Location).Point =
                        item.PersistedResult.Insert.GeometryInfo.LocationPoint.GetXYZ();

                    // Undo leaves the DTO location as it is and does not add UpdatedManually. Only
                    // the element's location is moved, through a cast that requires the element to
                    // be located by a point.
                    _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);

                    result.Add(item);
                }
                else
                {
                    result.Add(item);
                }

            }

            return result;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            // An item qualifies only when PositionChanged is among its subgroups.
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
