/*
 * Keeps the ordered list of join-opening rows, each a From–To range, on top of
 * RangeItemsBaseViewModel, and exposes it for binding and XML under the JoinOpenings name. New
 * rows are appended where the last row ends, and copies are made field by field.
 * GetJoinOpeningSettings looks up the row whose bounds fit an element pair. If none fits while
 * settings are being selected for a pair, it widens or adds a row flagged with the notification
 * circle, reruns the range manager so ranges do not overlap, and swaps in the rebuilt collection.
 * Flagged rows are never returned.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Global;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("JoinOpenings")]
    public class JoinOpeningsCollectionVM : RangeItemsBaseViewModel<JoinOpeningsVM>
    {
        #region Properties
        /// <summary>
        /// Alias of the base Items collection: the setter reassigns Items and raises a notice for
        /// Items, while ItemsPropertyChanged raises one for JoinOpenings.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<JoinOpeningsVM> JoinOpenings
        {
            get => Items;
            set
            {
                Items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        #endregion

        #region Constructors
        public JoinOpeningsCollectionVM()
        {
            // Hooks edits to the rows of the collection present at construction into the base
            // handler.
            _items.ItemPropertyChanged += Items_ItemPropertyChanged;
        }
        #endregion
        #region Override

        protected override void ItemsPropertyChanged()
        {
            OnPropertyChanged(nameof(JoinOpenings));
        }

        /// <summary>
        /// Appends a Combined-shape row that starts where the last row ends, or at 0 when the list
        /// is empty. Its width is the metric or imperial addition, chosen from the document's
        /// display unit system, so an empty list gives From 0 and To equal to that addition.
        /// Insulation comes from the argument.
        /// </summary>
        protected override JoinOpeningsVM InitNewItem(DoubleOpeningShapeDocument doubleOpeningShape)
        {
            var joinOpenings = new JoinOpeningsVM(OpeningShape.Combined)
                               {
                                   From = Items.Count == 0 ? 0 : Items.Last().To
                               };
            joinOpenings.To = joinOpenings.From + (doubleOpeningShape.Doc.DisplayUnitSystem == DisplayUnit.METRIC ? GlobalParametersOpenings.AdditionToOffsetM : GlobalParametersOpenings.AdditionToOffsetI);
            joinOpenings.Insulation = doubleOpeningShape.Insulation;
            return joinOpenings;
        }

        protected override JoinOpeningsVM InitNewItem(JoinOpeningsVM item)
        {
            // Copies the range, shape, insulation, AutoJoin and IntersectionOffsetFeet, but not
            // GUID, ShowNotificationCircle or ParentCollection.
            return new JoinOpeningsVM(item.From, item.To, item.Shape, item.Insulation, item.AutoJoin, item.IntersectionOffsetFeet);
        }

        #endregion

        #region Public

        public JoinOpeningsVM GetJoinOpeningSettings(ElementPair cutElement, RecDimmensionPriority rectDimPriority, PerformAction action)
        {
            var joinOpeningsVm = AppropriateSettingSearchByBoundaries.FindAppropriateSettingByBoundings(cutElement, rectDimPriority, _items);
            // The repair below runs only for the pair-selection action and only when the boundary
            // search found nothing; other actions just get the lookup result.
            if (action == PerformAction.SelectJoinSettingsForPair && joinOpeningsVm == null)
            {
                if (_items == null)
                {
                    _items = new ObservableCollectionWithItemChangeEvent<JoinOpeningsVM>();
                }
                // The list is a new list, but the rows in it are shared, so changing To on an
                // existing row below also changes the row already in the bound collection.
                var listOfSettings = _items.ToList();

                // The smaller dimension is compared against From and the larger one becomes the
                // needed To; for example, a 200 by 300 element gives height 200 and weight 300.
                var height = Math.Min(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);
                var weight = Math.Max(cutElement.Dimentions.HeightOrOuterDiameter, cutElement.Dimentions.WidthOrInnerDiameter);

                if (listOfSettings.Count == 0)
                {
                    // With no rows at all, one flagged row from 0 up to the larger dimension is
                    // created, taking the element's form as its shape and the element's
                    // insulation, or 0 when there is no cutting element.
                    var newJoinOpenings = new JoinOpeningsVM(cutElement.ElementForm)
                                          {
                                              ShowNotificationCircle = true,
                                              To = weight,
                                              Insulation = cutElement.CuttingElement?.InsulationThickness ?? 0
                                          };
                    listOfSettings.Add(newJoinOpenings);
                }
                else
                {
                    // шукаємо таку, що повністю попадає в межи
                    var dicOfCorrectJoinOpenings = new Dictionary<int, JoinOpeningsVM>();
                    // A row is a candidate when its From is non-zero and not above height, and its
                    // insulation is at least the element's; rows starting at 0 are skipped.
                    for (var index = 0; index < listOfSettings.Count; index++)
                    {
                        //попередньо перевіряємо на нуль
                        if (listOfSettings[index] == null || (listOfSettings[index] != null && listOfSettings[index].From.IsDoublesEqual(0)))
                            continue;
                        //пересвідчились , що обєкт не нуль

                        if (height - listOfSettings[index].From > 0 || (listOfSettings[index].From - height).IsDoublesEqual(0))
                        {
                            if (listOfSettings[index].Insulation - (cutElement.CuttingElement.InsulationThickness) > 0 || listOfSettings[index].Insulation.IsDoublesEqual(cutElement.CuttingElement.InsulationThickness))
                                dicOfCorrectJoinOpenings.Add(index, listOfSettings[index]);
                        }
                    }

                    if (dicOfCorrectJoinOpenings.Count > 0)
                    {
                        // Picks the candidate whose From lies closest below height; for example,
                        // Froms 50 and 150 with height 200 pick 150.
                        var indexOfNearestJoinOpenings = dicOfCorrectJoinOpenings.Aggregate((x, y) => height - x.Value.From < height - y.Value.From ? x : y).Key;
                        // Sets To to From plus the metric addition, or to weight when that sum is
                        // clearly below weight. If the addition were 100, From 150 with weight 300
                        // gives 300.
                        listOfSettings[indexOfNearestJoinOpenings].To = listOfSettings[indexOfNearestJoinOpenings].From + GlobalParametersOpenings.AdditionToOffsetM < weight && !(listOfSettings[indexOfNearestJoinOpenings].From + GlobalParametersOpenings.AdditionToOffsetM).IsDoublesEqual(weight) ? weight : listOfSettings[indexOfNearestJoinOpenings].From + GlobalParametersOpenings.AdditionToOffsetM;
                        listOfSettings[indexOfNearestJoinOpenings].ShowNotificationCircle = true;
                        listOfSettings = _rangeCollectionItemsManager.ProcessToFromRanges(listOfSettings); // перевіряємо щоб в нас не пересікались елементи колекції
                    }
                    else //коли height менше всіх і нема елемента колекції який перетинався б з height, то пробуэмо додати до кінця списку
                    {
                        // Only the last row is looked at when no candidate matched.
                        var lastItemOfFrom = listOfSettings.Last().From;
                        var lastItemOfTo = listOfSettings.Last().To;
                        // If height lies strictly inside the last row, that row's To is raised to
                        // weight whenever weight is at least To; for example, row 100–250 with a
                        // 200 by 300 element ends at 300.
                        if (lastItemOfTo > height && lastItemOfFrom < height)
                        {
                            listOfSettings.Last().To = lastItemOfTo < weight || (lastItemOfTo - weight).IsDoublesEqual(0) ? weight : lastItemOfTo;
                        }
                        else //створюємо новий об'єкт якщо height ніде не перетинається з обєктами
                        {
                            // Otherwise a flagged row is added. It starts at the last row's To
                            // when that is at or below height, or else at height, and its To is
                            // chosen as in the nearest-row case.
                            var newJoinOpenings = new JoinOpeningsVM(cutElement.ElementForm)
                                                  {
                                                      ShowNotificationCircle = true,
                                                      From = lastItemOfTo < height || (lastItemOfTo - height).IsDoublesEqual(0) ? listOfSettings.Last().To : height
                                                  };
                            newJoinOpenings.To = newJoinOpenings.From + GlobalParametersOpenings.AdditionToOffsetM < weight && !(newJoinOpenings.From + GlobalParametersOpenings.AdditionToOffsetM).IsDoublesEqual(weight) ? weight : newJoinOpenings.From + GlobalParametersOpenings.AdditionToOffsetM;
                            newJoinOpenings.Insulation = cutElement.CuttingElement.InsulationThickness;
                            listOfSettings.Add(newJoinOpenings);
                        }
                        listOfSettings = _rangeCollectionItemsManager.ProcessToFromRanges(listOfSettings);
                    }
                }

                // The list is rebuilt as a new collection, so the rows grown or added above become
                // part of the settings. The property setter raises the change and hooks item edits.
                JoinOpenings = new ObservableCollectionWithItemChangeEvent<JoinOpeningsVM>(listOfSettings);
            }

            return joinOpeningsVm != null && !joinOpeningsVm.ShowNotificationCircle ? joinOpeningsVm : null;
        }

        /// <summary>
        /// Overwrites the insulation on every row with one value; any exception thrown in the loop
        /// is swallowed.
        /// </summary>
        public void CorrectSettingsIfNeeded(double insulation)
        {
            try
            {
                if (JoinOpenings != null && JoinOpenings.Count > 0)
                {
                    foreach (var item in JoinOpenings)
                    {
                        item.Insulation = insulation;
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion
    }
}
