/*
 * Holds an ordered list of size ranges, each with From and To bounds plus offset, insulation and
 * constant-size settings, and applies the matching range to a cut element pair. ProceedCutElement
 * looks up a range for the element and copies its settings onto the element. In edit mode with no
 * match, it widens an existing range or adds a new one, then passes the list through the base
 * class's range manager. Every replacement of the list goes through the Offsets/Items setter, so
 * bindings are notified and the item "To" handler moves to the new collection.
 * CorrectSettingsIfNeeded writes one insulation value into every range.
 */
using FenteTia.CollectionExtensions.RangedCollection;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Global;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// XmlSerializer writes this type under this element name; the base Items property is
    /// XmlIgnore, so the ranges are stored through Offsets.
    /// </summary>
    [XmlType("DefaultCutOpeningOffsets")]
    public class OffsetsCollectionVM : RangeItemsBaseViewModel<OffsetsVM>
    {
        private OpeningSizeType _openingSizeCalculationBy;

        /// <summary>
        /// Alias of the base Items collection that is serialized. The setter goes through Items, so
        /// the handler moves and notifications fire as for any replacement.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<OffsetsVM> Offsets
        {
            get { return Items; }
            set
            {
                Items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public OpeningSizeType OpeningSizeCalculationBy
        {
            get { return _openingSizeCalculationBy; }
            set { SetProperty(ref _openingSizeCalculationBy, value); }
        }

        /// <summary>
        /// The base field initializer has already created _items, so this hooks the "To" handler to
        /// the first collection; later collections are hooked by the Items setter.
        /// </summary>
        public OffsetsCollectionVM() : base()
        {
            _items.ItemPropertyChanged += Items_ItemPropertyChanged;
        }

        /// <summary>
        /// Called by the base Items setter after each replacement, so bindings to Offsets refresh
        /// as well as those to Items.
        /// </summary>
        protected override void ItemsPropertyChanged()
        {
            OnPropertyChanged(nameof(Offsets));
        }

        /// <summary>
        /// The new range starts where the last one ends, or at 0 when the list is empty. It spans
        /// one AdditionToOffset step chosen by the document's display unit system; for example,
        /// last To 300 with a step of 100 gives 300 to 400. The shape's insulation seeds both
        /// Insulation and CutOffset.
        /// </summary>
        protected override OffsetsVM InitNewItem(DoubleOpeningShapeDocument doubleOpeningShape)
        {
            OffsetsVM offsetItem = new OffsetsVM(doubleOpeningShape.OpeningShape)
            {
                From = Items.Count == 0 ? 0 : Items.Last().To
            };

            offsetItem.To = offsetItem.From + (doubleOpeningShape.Doc.DisplayUnitSystem == Autodesk.Revit.DB.DisplayUnit.IMPERIAL ? GlobalParametersOpenings.AdditionToOffsetM : GlobalParametersOpenings.AdditionToOffsetI);
            offsetItem.Insulation = doubleOpeningShape.Insulation;
            offsetItem.CutOffset = doubleOpeningShape.Insulation;
            return offsetItem;
        }

        /// <summary>
        /// Used by Duplicate; only shape, bounds and the three offsets are passed to the
        /// constructor.
        /// </summary>
        protected override OffsetsVM InitNewItem(OffsetsVM item)
        {
            return new OffsetsVM(item.Shape, item.From, item.To, item.CutOffset, item.AdditionalBottomCutOffset, item.AdditionalTopCutOffset);
        }

        /// <summary>
        /// Writes its result onto cutElement and, only when no config fits or the match is flagged,
        /// into excludeReason. With a null or empty list, item stays null, so outside EditUpdate
        /// nothing is changed.
        /// </summary>
        public void ProceedCutElement(ElementPair cutElement, RecDimmensionPriority rectDimPriority, ref ExcludeReason excludeReason, PerformAction action)
        {
            OffsetsVM item = null;

            if (_items != null && _items.Count > 0)
            {
                item = AppropriateSettingSearchByBoundaries.FindAppropriateSettingByBoundings(cutElement, rectDimPriority, _items);

                if (item != null)
                {
                    cutElement.CurrentElementForm = item.Shape;
                    // In ElementDimensions mode the range's offsets apply and the element's own
                    // insulation adds to the cut offset: CutOffset 20 with insulation 30 gives 50.
                    // In any other mode the three offsets are zeroed.
                    if (OpeningSizeCalculationBy == OpeningSizeType.ElementDimensions)
                    {
                        cutElement.AdditionalTopCutOffset = item.AdditionalTopCutOffset;
                        cutElement.AdditionalBottomCutOffset = item.AdditionalBottomCutOffset;
                        
                        if(cutElement.CuttingElement != null && !cutElement.CuttingElement.InsulationThickness.IsDoublesEqual(0))
                        {
                            cutElement.CutOffset = item.CutOffset + cutElement.CuttingElement.InsulationThickness;
                        }
                        else
                        {
                            cutElement.CutOffset = item.CutOffset;
                        }
                    }

                    else
                    {
                        cutElement.CutOffset = 0;
                        cutElement.AdditionalTopCutOffset = 0;
                        cutElement.AdditionalBottomCutOffset = 0;
                    }

                    cutElement.OpeningDimensionsType = OpeningSizeCalculationBy;
                    cutElement.OpeningDiameterConst = item.OpeningDiameterConst;
                    cutElement.OpeningWidthConst = item.OpeningWidthConst;
                    cutElement.OpeningHeightConst = item.OpeningHeightConst;
                    cutElement.Dimentions.SizeBy = item.OpeningSizeBy;
                }

                // A match that carries ShowNotificationCircle, such as a range created or
                // stretched below, is still reported as config not found.
                if (item == null || item.ShowNotificationCircle)
                {
                    excludeReason = ExcludeReason.CutElementOffsetConfigNotFound;
                }
            }

            // Edit mode with no match: a range covering this element is built on a copy of the
            // list, and the copy is published as a whole at the end.
            if (action == PerformAction.EditUpdate && item == null)
            {
                if (_items == null)
                {
                    _items = new ObservableCollectionWithItemChangeEvent<OffsetsVM>();
                }

                List<OffsetsVM> existingItems = _items.ToList();

                // from and to are the smaller and larger section dimensions; a 200 by 100 section
                // gives from 100 and to 200.
                double from = Math.Min(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);
                double to = Math.Max(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);

                // Empty list: one flagged range from the default From up to "to", with insulation
                // taken from the element or 0 when it has no cutting element.
                if (existingItems.Count == 0)
                {
                    OffsetsVM newItem = new OffsetsVM(cutElement.ElementForm);
                    newItem.ShowNotificationCircle = true;

                    newItem.To = to;
                    newItem.Insulation = cutElement.CuttingElement?.InsulationThickness ?? 0;
                    newItem.CutOffset = cutElement.CuttingElement?.InsulationThickness ?? 0;
                    cutElement.CutOffset = newItem.CutOffset;
                    existingItems.Add(newItem);
                }
                else
                {
                    // Candidates are ranges whose From is not zero, is at or below "from"
                    // (tolerant equality), and whose insulation is at least the element's. They
                    // are keyed by list index.
                    Dictionary<int, OffsetsVM> existingUpItems = new Dictionary<int, OffsetsVM>();
                    for (int i = 0; i < existingItems.Count; i++)
                    {
                        if (existingItems[i] != null && !existingItems[i].From.IsDoublesEqual(0))
                        {
                            if (from - existingItems[i].From > 0 || (existingItems[i].From - from).IsDoublesEqual(0))
                            {
                                if (existingItems[i].Insulation - cutElement.CuttingElement.InsulationThickness > 0 || existingItems[i].Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness))
                                {
                                    existingUpItems.Add(i, existingItems[i]);
                                }

                            }
                        }
                    }

                    if (existingUpItems.Count > 0)
                    {
                        // Picks the candidate with the smallest from minus From, which is the
                        // largest From not above the element. With From values 50 and 80 and from
                        // 100, the range at 80 is chosen.
                        int key = existingUpItems.Aggregate((x, y) => from - x.Value.From < from - y.Value.From ? x : y).Key;

                        // To becomes "to" when From plus AdditionToOffsetM lies clearly below it,
                        // otherwise From plus one step. For example, with From 80 and a step of
                        // 100, to 200 gives 200, while to 150 gives 180.
                        if (existingItems[key].From + GlobalParametersOpenings.AdditionToOffsetM < to && !(existingItems[key].From + GlobalParametersOpenings.AdditionToOffsetM).IsDoublesEqual(to))
                        {
                            existingItems[key].To = to;
                        }
                        else
                        {
                            existingItems[key].To = existingItems[key].From + GlobalParametersOpenings.AdditionToOffsetM;
                        }



                        existingItems[key].ShowNotificationCircle = true;
                        cutElement.CutOffset = existingItems[key].CutOffset;
                        existingItems = _rangeCollectionItemsManager.ProcessToFromRanges(existingItems);
                    }
                    else
                    {
                        // No candidate: only the last range is compared with the element.
                        double lastFrom = existingItems.Last().From;
                        double lastTo = existingItems.Last().To;

                        // The element starts strictly inside the last range. That range is
                        // stretched to "to", or keeps its own To when it already reaches
                        // past "to".
                        if (lastTo > from && lastFrom < from)
                        {
                            existingItems.Last().To = (lastTo < to || (lastTo - to).IsDoublesEqual(0)) ? to : lastTo;
                            
                        }
                        else
                        {
                            OffsetsVM newItem = new OffsetsVM(cutElement.ElementForm);
                            newItem.ShowNotificationCircle = true;
                            // The new range starts at the last To when the element starts at or
                            // after it; otherwise at "from" itself, e.g. last range 120 to 150
                            // with from 100 gives From 100.
                            newItem.From = lastTo < from || (lastTo - from).IsDoublesEqual(0) ? existingItems.Last().To : from;
                            
                            if (newItem.From + GlobalParametersOpenings.AdditionToOffsetM < to && !(newItem.From + GlobalParametersOpenings.AdditionToOffsetM).IsDoublesEqual(to))
                            {
                                newItem.To = to;
                            }
                            else
                            {
                                newItem.To = newItem.From + GlobalParametersOpenings.AdditionToOffsetM;
                            }


                            newItem.Insulation = cutElement.CuttingElement.InsulationThickness;
                            newItem.CutOffset = cutElement.CuttingElement.InsulationThickness;

                            // Constant sizes are seeded from the element's actual dimensions and
                            // copied back onto the element so this run uses the same values.
                            newItem.OpeningDiameterConst = cutElement.Dimentions.ActualHeightOrOuterDiameter;
                            newItem.OpeningWidthConst = cutElement.Dimentions.WidthOrInnerDiameter;
                            newItem.OpeningHeightConst = cutElement.Dimentions.ActualHeightOrOuterDiameter;
                            cutElement.OpeningDiameterConst = newItem.OpeningDiameterConst;
                            cutElement.OpeningWidthConst = newItem.OpeningWidthConst;
                            cutElement.OpeningHeightConst = newItem.OpeningHeightConst;


                            cutElement.CutOffset = newItem.CutOffset;
                            existingItems.Add(newItem);
                        }

                        existingItems = _rangeCollectionItemsManager.ProcessToFromRanges(existingItems);
                    }


                }

                // Every edit-mode branch ends with this reason, whichever way the range was made.
                excludeReason = ExcludeReason.CutElementOffsetConfigNotFound;
                // Assigning through the property runs the Items setter, so the property change is
                // raised and the new collection gets the item-change handler.
                Offsets = new ObservableCollectionWithItemChangeEvent<OffsetsVM>(existingItems);
            }
        }

        /// <summary>
        /// After change insulation in UI should update selected Settings in GUI.
        /// </summary>
        /// <param name="insulation"></param>
        public void CorrectSettingsIfNeeded(double insulation)
        {
            try
            {
                // Only Insulation is overwritten; CutOffset and bounds stay as they are, and any
                // exception is discarded.
                if (Offsets != null && Offsets.Count > 0)
                {
                    foreach (OffsetsVM item in Offsets)
                    {
                        item.Insulation = insulation;
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
