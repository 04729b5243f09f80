/*
 * Keeps a list of From/To size ranges, each with a shape, an insulation value and a
 * full-interference flag, on top of a shared range-item base view model. Interferences exposes the
 * base Items list under the name used for XML. New items continue from the end of the last range.
 * CheckForFullInterference looks up the range that matches a cut element and decides whether full
 * interference applies. On a rotation-angle change with no match, it widens an existing range or
 * appends one, flagging it with the notification circle.
 */
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Global;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("InterferenceChecks")]
    public class InterferenceCheckCollection : RangeItemsBaseViewModel<InterferenceVM>
    {
        #region XML Serialization
        /// <summary>
        /// The Interferences alias and the ItemsPropertyChanged override keep bindings to this name
        /// in step with changes to the base Items.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<InterferenceVM> Interferences
        {
            get => Items;
            set
            {
                Items = value;
                OnPropertyChanged(nameof(Interferences));
            }
        } 
        #endregion

        public InterferenceCheckCollection() { }

        protected override void ItemsPropertyChanged()
        {
            OnPropertyChanged(nameof(Interferences));
        }

        /// <summary>
        /// The new range starts at the previous last To, or 0 when empty. It spans one
        /// unit-dependent offset step, for example 100 to 100 + AdditionToOffsetM on a metric
        /// document.
        /// </summary>
        protected override InterferenceVM InitNewItem(DoubleOpeningShapeDocument doubleOpeningShape)
        {
            InterferenceVM interferenceVm = new InterferenceVM(doubleOpeningShape.OpeningShape)
            {
                From = (Items.Count == 0) ? 0 : Items.Last().To
            };
            interferenceVm.To = interferenceVm.From + (doubleOpeningShape.Doc.DisplayUnitSystem == Autodesk.Revit.DB.DisplayUnit.METRIC
                ? GlobalParametersOpenings.AdditionToOffsetM
                : GlobalParametersOpenings.AdditionToOffsetI);
            interferenceVm.Insulation = doubleOpeningShape.Insulation;
            return interferenceVm;
        }

        protected override InterferenceVM InitNewItem(InterferenceVM item) =>
            new InterferenceVM(item.From, item.To, item.Shape, item.Insulation, item.FullInterference);

        /// <summary>
        /// If the list is empty, interferenceInfo keeps the value the caller passed in. The result
        /// is false when no range is found, when the found range is flagged with the notification
        /// circle, or when it demands full interference but the pair does not fully intersect.
        /// </summary>
        internal bool CheckForFullInterference(ElementPair cutElement, RecDimmensionPriority rectDimPriority, PerformAction action, ref InterferenceVM interferenceInfo)
        {
            bool isFullInterferenceExist = true;

            if (_items != null && _items.Count > 0)
            {
                interferenceInfo = AppropriateSettingSearchByBoundaries.FindAppropriateSettingByBoundings(cutElement, rectDimPriority, _items);
            }

            if (interferenceInfo == null || (interferenceInfo != null && (interferenceInfo.ShowNotificationCircle || (interferenceInfo.FullInterference && !cutElement.FullIntersect))))
            {
                isFullInterferenceExist = false;
            }

            // create new item if there's no exist item in dictionary
            if (action == PerformAction.RotationAngleChanged && interferenceInfo == null)
            {
                if (_items == null)
                {
                    _items = new ObservableCollectionWithItemChangeEvent<InterferenceVM>();
                }

                var interferences = _items.ToList();
                // The element's smaller side becomes the lower bound and its larger side the
                // upper. For example, 120 × 80 gives 80 and 120. Round shapes also stretch the
                // upper bound to the actual outer diameter.
                var currFrom = Math.Min(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);
                var currTo = Math.Max(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);
                if (cutElement.ElementForm == OpeningShape.round)
                {
                    currTo = Math.Max(currTo, cutElement.Dimentions.ActualHeightOrOuterDiameter);
                }

                if (interferences.Count == 0)
                {
                    // On an empty list, the single new range is flagged, its To is set to the
                    // element size, and its insulation is taken from the cutting element or 0.
                    var interferenceVM = new InterferenceVM(cutElement.ElementForm) { ShowNotificationCircle = true, To = currTo, Insulation = cutElement.CuttingElement?.InsulationThickness ?? 0 };
                    interferences.Add(interferenceVM);
                }
                else
                {
                    #region Delete Old Interference ranges place

                    var handledInsulations = new Dictionary<int, InterferenceVM>();
                    for (int i = 0; i < interferences.Count; i++)
                    {
                        // A candidate must not start at 0, must start at or below the element's
                        // lower bound, and must carry at least the element's insulation thickness.
                        if (interferences[i] != null && !DoubleUtilities.IsDoublesEqual(interferences[i].From, 0))
                        {
                            if ((currFrom - interferences[i].From > 0) ||
                                DoubleUtilities.IsDoublesEqual(currFrom - interferences[i].From, 0))
                            {
                                if (((interferences[i].Insulation - cutElement.CuttingElement.InsulationThickness) > 0)
                                    || DoubleUtilities.IsDoublesEqual(interferences[i].Insulation,
                                        cutElement.CuttingElement.InsulationThickness))
                                {
                                    handledInsulations.Add(i, interferences[i]);
                                }
                            }
                        }
                    }

                    if (handledInsulations.Count > 0)
                    {
                        // This picks the candidate whose From lies closest below currFrom. For
                        // example, with currFrom 80, candidates starting at 40 and 60 give 60.
                        var resultItem = handledInsulations.Aggregate((x, y) => ((currFrom - x.Value.From) < (currFrom - y.Value.From) ? x : y));
                        // To becomes whichever is larger of currTo and From + AdditionToOffsetM,
                        // using the metric step regardless of the document's unit system.
                        interferences[resultItem.Key].To = (interferences[resultItem.Key].From + GlobalParametersOpenings.AdditionToOffsetM < currTo) && !DoubleUtilities.IsDoublesEqual(interferences[resultItem.Key].From + GlobalParametersOpenings.AdditionToOffsetM, currTo) ? currTo : interferences[resultItem.Key].From + GlobalParametersOpenings.AdditionToOffsetM;
                        interferences[resultItem.Key].ShowNotificationCircle = true;
                        interferences = _rangeCollectionItemsManager.ProcessToFromRanges(interferences, 0d);
                    }
                    #endregion
                    #region Create new Interference range place
                    else
                    {
                        var currFromLast = interferences.Last().From;
                        var currToLast = interferences.Last().To;
                        // When the lower bound falls strictly inside the last range, only that
                        // range's To is raised to currTo if needed. For example, last 0–100 with
                        // element 80 × 120 becomes 0–120.
                        if ((currToLast > currFrom) && (currFromLast < currFrom))
                        {
                            interferences.Last().To = ((currToLast < currTo) || DoubleUtilities.IsDoublesEqual(currToLast - currTo, 0)) ? currTo : currToLast;
                        }
                        else
                        {
                            // Otherwise a flagged range is appended. It starts at the last To when
                            // that is at or below currFrom, and otherwise at currFrom. For
                            // example, last 0–50 with element 80 × 120 gives From 50 and To max(50
                            // + AdditionToOffsetM, 120).
                            var interferenceVM = new InterferenceVM(cutElement.ElementForm)
                                                            { ShowNotificationCircle = true, From = ((currToLast < currFrom) || DoubleUtilities.IsDoublesEqual(currToLast - currFrom, 0)) ? interferences.Last().To : currFrom };
                            interferenceVM.To = ((interferenceVM.From + GlobalParametersOpenings.AdditionToOffsetM < currTo) && !DoubleUtilities.IsDoublesEqual(interferenceVM.From + GlobalParametersOpenings.AdditionToOffsetM, currTo)) ? currTo : interferenceVM.From + GlobalParametersOpenings.AdditionToOffsetM;
                            interferenceVM.Insulation = cutElement.CuttingElement.InsulationThickness;
                            interferences.Add(interferenceVM);
                        }
                        interferences = _rangeCollectionItemsManager.ProcessToFromRanges(interferences, 0d);
                    }
                    #endregion
                }
                // Assigned through the property, so the change is raised and the new collection
                // gets the item-change handler.
                Interferences = new ObservableCollectionWithItemChangeEvent<InterferenceVM>(interferences);
            }
            return isFullInterferenceExist;
        }

        /// <summary>
        /// This overwrites every range's insulation with the given value. Any exception raised
        /// while doing so is swallowed.
        /// </summary>
        public void CorrectSettingsIfNeeded(double insulation)
        {
            try
            {
                if (Interferences != null && Interferences.Count > 0)
                {
                    foreach (var interference in Interferences)
                    {
                        interference.Insulation = insulation;
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
