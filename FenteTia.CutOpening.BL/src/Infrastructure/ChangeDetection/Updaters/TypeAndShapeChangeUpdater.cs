/*
 * Accepts or reverts a change of opening family type or shape on the insert of interference
 * results flagged OpeningFamilyTypeChanged or InternalTypeShapeChange. Apply records the insert's
 * current shape, family name and type name in the persisted result and the element DTO, then
 * clears both flags. Undo looks up the persisted family and type through the opening symbol
 * library controller. When that type is found, Undo switches the element back to it and restores
 * the insert's names and shape. Items without either flag pass through, and the output keeps input
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;


namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class TypeAndShapeChangeUpdater : ItemUpdater
    {
        private OpeningSymbolsLibraryController _openingSymbolController;

        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.OpeningFamilyTypeChanged,
            AnalysisSubgroup.InternalTypeShapeChange

        };

        public TypeAndShapeChangeUpdater(DocumentContainer docH, OpeningSymbolsLibraryController openingSymbolController) : base(docH)
            => _openingSymbolController = openingSymbolController;

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item)) result.Add(item);
                else
                {
                    // Family and type names come from the insert's getters rather than its stored
                    // properties. The DTO then takes the values just written to the persisted
                    // result.
                    item.PersistedResult.Insert.Shape = item.Insert.Shape;
                    item.PersistedResult.Insert.FamilyName = item.Insert.GetFamilyName();
                    item.PersistedResult.Insert.TypeName = item.Insert.GetTypeName();

                    item.Insert.ElementDto.Shape = item.Insert.Shape;
                    item.Insert.ElementDto.FamilyName = item.PersistedResult.Insert.FamilyName;
                    item.Insert.ElementDto.TypeName = item.PersistedResult.Insert.TypeName;

                    // Both flags are removed even if only one was set. Unlike the offset and
                    // position updaters, this Apply does not add UpdatedManually.
                    item.AnalysisResult.RemoveSubCategry(AnalysisSubgroup.OpeningFamilyTypeChanged);
                    item.AnalysisResult.RemoveSubCategry(AnalysisSubgroup.InternalTypeShapeChange);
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
                    // The flags are cleared before the type lookup, so they stay cleared even when
                    // the previous type cannot be found or the type change fails.
                    item.AnalysisResult.RemoveSubCategry(AnalysisSubgroup.OpeningFamilyTypeChanged);
                    item.AnalysisResult.RemoveSubCategry(AnalysisSubgroup.InternalTypeShapeChange);

                    var prevFs = _openingSymbolController.GetFamilySymbol(item.PersistedResult.Insert.FamilyName, item.PersistedResult.Insert.TypeName);
                    // If the persisted family type is not available in the project, the item is
                    // logged and returned with no change to the element.
                    if (prevFs is null)
                    {
                        Logger.WriteLine($"Previous family type : {item.PersistedResult.Insert.FamilyAndType} was not loaded or found in current project");
                        result.Add(item);
                    }
                    else
                    {

                        try
                        {
                            // ChangeTypeId switches the element's family type. The insert's names
                            // and shape are restored only if that call does not throw.
                            item.Insert.E.ChangeTypeId(prevFs.Id);
                            item.Insert.FamilyName = item.PersistedResult.Insert.FamilyName;
                            item.Insert.TypeName = item.PersistedResult.Insert.TypeName;
                            item.Insert.Shape = item.PersistedResult.Insert.Shape;

                            // Reverting the type adds ClearanceChanged, and the check keeps it
                            // from being listed twice.
                            if (item.AnalysisResult.AllSubCategories.All(change => change != AnalysisSubgroup.ClearanceChanged))
                            {
                                item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.ClearanceChanged);
                            }

                        }
                        catch (Exception e)
                        {
                            // A failure is logged and the item is still returned below with its
                            // type flags cleared.
                            Logger.WriteLine($"Type change update unexpected error occured", e);
                        }

                        result.Add(item);
                    }
                }
            }

            return result;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            // An item qualifies when it carries either of the two type or shape subgroups. An item
            // with no subgroups never does.
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
