/*
 * Recomputes the placement and dimensions of openings whose analysis reports a changed cutting
 * geometry, host, linked host, orientation, coordinate system or slope, and returns the updated
 * list in input order. Apply passes unflagged items through unchanged, sends standalone items to
 * RecalculateSingleItem and sends items with sub-elements to RecalculateJoined. Both paths open a
 * sub-transaction, call ClearHost and parse fresh insertion data for every sub-item through
 * RecalculateInsertion. They then roll the sub-transaction back before editing the real inserts.
 * UsingConfig must be called before jointed items are processed, because its configuration feeds
 * the auto-join check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.ExistingItems;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.Revit.UnitUtilities;
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public partial class CompleteRecalculationUpdater : ItemUpdater
    {
        private ExistingItemsExtractor _existingItemsExtractor;
        private OpeningsBuilder _openingBuilder;
        /// <summary>
        /// Built in the constructor from the document container and master parser;
        /// RecalculateInsertion uses it to re-parse each sub-item.
        /// </summary>
        private readonly SolidSolidIntersectionParser _solidIntersectionParser;
        private IInsertionDataParsingRule _joinedInsertionDataParsingRule;
        private OpeningsJoiner _joiner;
        private OpeningsUnjoiner _unjoiner;
        /// <summary>
        /// Null until UsingConfig is called; passed as it stands to SetAutoJoin for jointed items.
        /// </summary>
        private ConfigurationSet _config;
        private readonly MasterElementParsingController _masterParser;
        private List<IInterferenceResult> _currentItemsCash;

        /// <summary>
        /// An item qualifies for complete recalculation when any one of these subgroups is among
        /// its analysis subcategories.
        /// </summary>
        private readonly List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>
        {
            AnalysisSubgroup.CuttingGeometryAltered,
            AnalysisSubgroup.HostAltered,
            AnalysisSubgroup.LinkedHostAltered,
            AnalysisSubgroup.LongitudinalOrientation,
            AnalysisSubgroup.LocalCoordinateSystemAltered,
            AnalysisSubgroup.SlopeAltered

        };
  
        public CompleteRecalculationUpdater(DocumentContainer docH, 
                                            MasterElementParsingController masterParser,
                                            ExistingItemsExtractor existingItemsExtractor, 
                                            OpeningsBuilder openingBuilder,
                                            OpeningsJoiner joiner,
                                            OpeningsUnjoiner unjoiner,
                                            IInsertionDataParsingRule joinedInsertionDataParsingRule) : base (docH) 
        {
            _masterParser = masterParser;
            _openingBuilder = openingBuilder;
            _solidIntersectionParser = SolidSolidIntersectionParser.Create(docH).Set(masterParser);
            _existingItemsExtractor = existingItemsExtractor;
            _joiner = joiner;
            _unjoiner = unjoiner;
            _joinedInsertionDataParsingRule = joinedInsertionDataParsingRule;
        }

        /// <summary>
        /// Replaces the builder with the one returned by Using and returns this, so configuration
        /// calls can be chained.
        /// </summary>
        public CompleteRecalculationUpdater UsingBuilderRules(IInterferenceItemProcessing processing)
        {
            _openingBuilder = _openingBuilder.Using(processing);

            return this;
        }

        /// <summary>
        /// Same pattern as UsingBuilderRules, applied to the joiner used by RecalculateJoined.
        /// </summary>
        public CompleteRecalculationUpdater UsingJoinerRules(IInterferenceItemProcessing processing)
        {
            _joiner = _joiner.Using(processing);

            return this;
        }
        /// <summary>
        /// A joined item may come back as several separate items, so the result can be longer than
        /// the input; unqualified items stay unchanged and in place.
        /// </summary>
        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            List<IInterferenceResult> result = new List<IInterferenceResult>();
            foreach (var item in items) {
                if (!ValidForUpdate(item)) {
                    result.Add(item);
                    continue;
                }
                if (item.SubElements.IsEmpty()) {
                    result.Add(RecalculateSingleItem(item));
                    continue;
                }
                result.AddRange(RecalculateJoined(item));
            }

            return result;
        }

        /// <summary>
        /// Returns either the same item updated in place or, when the opening had an actual host,
        /// the new item from the builder. On any exception the sub-transaction is rolled back and
        /// the item is marked as having unparseable cutting geometry, with the exception text.
        /// </summary>
        private IInterferenceResult RecalculateSingleItem(IInterferenceResult item)
        {
            try {
                // Opens the sub-transaction that the rollback below undoes, together with whatever
                // ClearHost changed.
                StartSubTransaction(item);
                ClearHost(item);
                // The parse runs while the sub-transaction's changes are in effect; the rollback
                // that follows undoes them before the real insert is touched.
                var allHostsSubElementsAndInsertion = RecalculateInsertionData(item);
                _docH.RollBackSubTransaction(false);
                // Every path through the body ends in break, so only the first entry is used,
                // which is why the move branch and the dimension step read index [0].
                foreach (var insertionData in allHostsSubElementsAndInsertion) {
                    // A failed parse (null from RecalculateInsertion) marks the item invalid with
                    // a face placement error and leaves the insert as it was.
                    if (insertionData.Result == null) {
                        item.AnalysisResult = AnalysisResult.CreateInvalidAltered(new List<AnalysisSubgroup>
                        {
                            AnalysisSubgroup.LowFacePlacementError
                        });
                        break;
                    }
                    // With an actual host the old insert is deleted and a new one is built;
                    // otherwise the existing insert is only moved.
                    if (insertionData.Result.ActualHost != null) {
                        new List<IInterferenceResult> { item }.DeleteInserts();
                        // Regenerating after the delete keeps the document geometry current for
                        // the re-parse and insertion below.
                        _docH.RegenerateDocument();
                        var newInsertionData = insertionData.Result;
                        // A missing face reference R is filled from face F's reference when it has
                        // one; only when neither exists is the sub-item parsed again, this time
                        // after the rollback.
                        if (newInsertionData.Intersection.IntersectionFace.R == null) {
                            if (insertionData.Result.Intersection.IntersectionFace.F.Reference != null) {
                                insertionData.Result.Intersection.IntersectionFace.R = 
                                    insertionData.Result.Intersection.IntersectionFace.F.Reference;
                            }
                            else {
                                newInsertionData = RecalculateInsertion(insertionData.Item);
                            }
                        }
                        if (newInsertionData == null) {
                            item.AnalysisResult = AnalysisResult.CreateInvalidAltered(new List<AnalysisSubgroup>
                            {
                                AnalysisSubgroup.LowFacePlacementError
                            });
                            break;
                        }
                        item = _openingBuilder.InsertOpening(insertionData.Item, newInsertionData);
                    }
                    else {
                        // The intersection point is expressed in the host's document and is
                        // transformed into the current project document before it becomes the
                        // insert's location.
                        var point = allHostsSubElementsAndInsertion[0].Result.Intersection.Intersection
                            .TransformPointToDocument(item.Host.DocInfo, _docH.CurrentProjectDocumentInfo);
                        ((item.Insert.E.Location) as LocationPoint).Point = point;
                    }
                    // If the builder produced no element, the item is returned without dimension
                    // or status updates.
                    if (!item.Insert.HasElement()) {
                        break;
                    }
                    // Copies the insert's current depth offset onto the parse result, so
                    // SetDimensions receives that offset rather than the parsed one.
                    allHostsSubElementsAndInsertion[0].Result.DepthOffset = item.Insert.Dimensions.DepthOffset;
                    _masterParser.DimensionsSetter.SetDimensions(item, allHostsSubElementsAndInsertion[0].Result,
                        item.Insert.E);
                    // Replacing all subcategories with CompleteRecalculated means ValidForUpdate
                    // no longer matches this item.
                    item.AnalysisResult.AllSubCategories.Clear();
                    item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.CompleteRecalculated);
                    break;
                }
            }
            catch (Exception ex) {
                _docH.RollBackSubTransaction(false);
                item.AnalysisResult =
                    AnalysisResult.CreateCouldNotParseCuttingGeometry(ex.ToString());
                Logger.WriteLine("Unexpexted error during opening complete update", ex);
            }
            
            return item;
        }

        /// <summary>
        /// Opens the sub-transaction that both recalculation paths later close with
        /// RollBackSubTransaction(false).
        /// </summary>
        private void StartSubTransaction(IInterferenceResult item)
        {
            _docH.StartSubTransaction(null);
        }

        /// <summary>
        /// Rebuilds a joined opening from its sub-items. Each sub-item is temporarily re-inserted
        /// as its own opening inside a sub-transaction, the joiner computes a joined result from
        /// them, and everything is rolled back. If a joined result survives, the existing insert is
        /// moved and resized to it and a one-item list is returned. Otherwise the joined insert is
        /// deleted and each sub-item is inserted as a separate opening with no parent.
        /// </summary>
        private List<IInterferenceResult> RecalculateJoined(IInterferenceResult item)
        {
            try {
                // The family type is read before any document change, so the temporary
                // sub-openings use the same type as the joined insert.
                var symbol = (item.Insert.E as FamilyInstance).Symbol;
                StartSubTransaction(item);
                ClearHost(item);
                var allHostsSubElementsAndInsertion = RecalculateInsertionData(item);
                var separateItems = ReinsertAllSubItems(allHostsSubElementsAndInsertion, symbol);
                // For jointed items the joined opening is rebuilt only when the recalculated
                // sub-openings still meet the auto-join tolerance; otherwise the list is cleared
                // and the joiner gets nothing to join.
                if (item.State == ItemState.Jointed) {
                    _masterParser.ConfigAnalyzer.SetAutoJoin(separateItems, _config);
                    if (!_joiner.ItemsMeetAutoJoinTolerance(separateItems)) {
                        separateItems.Clear();
                    }
                }
                var result = _joiner.CalculateJoinedForItems(separateItems);

                // For a plain opening, when RecalculatedIsBigger reports true, the joined result
                // is discarded and the item goes down the split path below.
                if (result != null && item.State == ItemState.Opening && item.RecalculatedIsBigger(result)) {
                    result = null;
                }
                // Rolls back ClearHost and the temporary sub-openings; the joined result computed
                // above is kept in memory.
                _docH.RollBackSubTransaction(false);

                if (result == null) {
                    new List<IInterferenceResult> { item }.DeleteInserts();
                    _docH.RegenerateDocument();
                    var insertedItems = new List<IInterferenceResult>();
                    // Sub-items whose parse failed are skipped. Those without a face reference R
                    // are parsed again after the rollback and are also skipped if that parse
                    // fails.
                    foreach (var insertionData in allHostsSubElementsAndInsertion.FindAll(x => x.Result != null)) {
                        var newInsertionData = insertionData.Result;
                        if (newInsertionData.Intersection.IntersectionFace.R == null) {
                            newInsertionData = RecalculateInsertion(insertionData.Item);
                        }
                        if (newInsertionData == null) {
                            continue;
                        }
                        var newItem = _openingBuilder.InsertOpening(insertionData.Item, newInsertionData);
                        // Cleared so each new opening stands alone instead of pointing at the
                        // deleted joined item.
                        newItem.Parent = null;
                        insertedItems.Add(newItem);
                    }
                    
                    return insertedItems;
                }

                // Removes any reference to the item itself from its sub-element list before the
                // item is kept as the joined opening.
                item.SubElements.RemoveAll(i => i.Equals(item));
                var point = result.Intersection.Intersection
                    .TransformPointToDocument(item.Host.DocInfo, _docH.CurrentProjectDocumentInfo);
                ((item.Insert.E.Location) as LocationPoint).Point = point;
                _masterParser.DimensionsSetter.SetDimensions(item, result, item.Insert.E);
                item.AnalysisResult.AllSubCategories.Clear();
                item.AnalysisResult.AllSubCategories.Add(AnalysisSubgroup.CompleteRecalculated);
            }
            catch (Exception ex) {
                _docH.RollBackSubTransaction(false);
                item.AnalysisResult =
                    AnalysisResult.CreateCouldNotParseCuttingGeometry(ex.ToString());
                Logger.WriteLine("Unexpexted error during joined opening complete update", ex);
            }

            return new List<IInterferenceResult> { item };
        }

        /// <summary>
        /// Places a temporary opening of the given family type for each sub-item with usable
        /// insertion data. It then points the sub-item's insert at the new element and gives it the
        /// persisted family and type names. Sub-items with no result, or whose re-parse returns
        /// null, are left out of the returned list.
        /// </summary>
        private List<IInterferenceResult> ReinsertAllSubItems(
            List<(IInterferenceResult Item, InsertionParsingResult Result)> recalculated,
            FamilySymbol symbol)
        {

            var insertedItems = new List<IInterferenceResult>();
            foreach (var insertionData in recalculated) {
                if (insertionData.Result == null) {
                    continue;
                }

                var newInsertionData = insertionData.Result;
                if (newInsertionData.Intersection.IntersectionFace.R == null) {
                    newInsertionData = RecalculateInsertion(insertionData.Item);
                }
                if (newInsertionData == null) {
                    continue;
                }
                var newInsert = insertionData.Item.InsertOpening(_docH, newInsertionData, symbol);
                _masterParser.DimensionsSetter.SetDimensions(insertionData.Item, newInsertionData, newInsert);
                insertionData.Item.Insert.SetBimElement(ElementAndDocInstance.Create(newInsert,
                    new DocumentInfo(_docH.CurrentProjectDocument, null)));
                insertionData.Item.Insert.FamilyName = insertionData.Item.PersistedResult.Insert.FamilyName;
                insertionData.Item.Insert.TypeName = insertionData.Item.PersistedResult.Insert.TypeName;
                insertionData.Item.Insert.DocInfo = _docH.CurrentProjectDocumentInfo;
                insertedItems.Add(insertionData.Item);
            }
            // One regeneration after all insertions brings the new openings' geometry up to date
            // before the joiner reads it.
            _docH.RegenerateDocument();

            return insertedItems;
        }

        /// <summary>
        /// Pairs each element from GetAll with its re-parsed insertion data; a null result marks a
        /// failed parse and is kept so callers can react to it.
        /// </summary>
        private List<(IInterferenceResult Item, InsertionParsingResult Result)> RecalculateInsertionData(IInterferenceResult item)
        {
            var allResults = new List<(IInterferenceResult Item, InsertionParsingResult Result)>();
            foreach (var subItem in item.GetAll()) {
                allResults.Add((subItem, RecalculateInsertion(subItem)));
            }

            return allResults;
        }

        /// <summary>
        /// Complete recalculation is not reversed: items are returned as given.
        /// </summary>
        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            return items;
        }

        /// <summary>
        /// True when at least one of the item's subcategories is in the valid list; an empty
        /// subcategory list never qualifies.
        /// </summary>
        public override bool ValidForUpdate(IInterferenceResult item)
        {
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }

        private InsertionParsingResult RecalculateInsertion(IInterferenceResult item)
        {
            // Any exception, including the one AddThickness would throw on a null parse, is logged
            // and becomes a null return, which callers treat as a failed parse.
            try {
                var insertionData = _solidIntersectionParser.Parse(item, true);
                // Insulation is counted on both sides, so a thickness of 25 adds 50; a missing
                // cutter or thickness adds 0.
                insertionData.AddThickness(item.Cutter?.InsulationThickness * 2 ?? 0);

                return insertionData;
            }
            catch (Exception ex) {
                Logger.WriteLine("Unexpexted error during insertion data parsing", ex);
            }

            return null;
        }

        /// <summary>
        /// Must be set before Apply reaches a jointed item, or SetAutoJoin receives null.
        /// </summary>
        public void UsingConfig(ConfigurationSet config)
        {
            _config = config;
        }

        /// <summary>
        /// Clears the item cache when one exists and does nothing when the field is null.
        /// </summary>
        public override void ClearCash()
        {
            _currentItemsCash?.Clear();
        }
    }
}
