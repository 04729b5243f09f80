/*
 * Holds an ordered, XML-serialized list of pipe insulation thickness rows and the WPF commands
 * that add, duplicate, delete and reorder them. Every edit copies the rows into a plain list,
 * changes that list, and assigns a new collection through the Insulations setter. The setter moves
 * the item-change handler to the new collection and raises the change. When a row's Insulation
 * value is edited, the rows are re-sorted ascending in the same way. GetApropriateInsulation picks
 * the row that matches a given thickness and, on a rotation-angle change with no match, adds a row
 * for it.
 */
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;
using FenteTia.CutOpening.Structural.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using FenteTia.Global;
using System.ComponentModel;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("InsulationPipesItems")]
    public class InsulationsCollectionPipesVM : BindableBase, IInsulationsCollection
    {
        private bool _showNotificationCircle;
        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set
            {
                _showNotificationCircle = value;
            }
        }
        #region XML Properties

        [XmlIgnore]
        private System.Windows.Input.ICommand _new;
        [XmlIgnore]
        private System.Windows.Input.ICommand _duplicate;
        [XmlIgnore]
        private System.Windows.Input.ICommand _delete;
        [XmlIgnore]
        private System.Windows.Input.ICommand _moveDown;
        [XmlIgnore]
        private System.Windows.Input.ICommand _moveUp;

        /// <summary>
        /// This is recomputed from the current count on every read, so it is true only while the
        /// list has at least two rows.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled
        {
            get => _insulations.Count > 1;
        }
        #endregion

        #region XML Serialization
        /// <summary>
        /// The field is created here so that the constructor can attach the item handler.
        /// Deserialization or edits later replace it only through the Insulations setter.
        /// </summary>
        private ObservableCollectionWithItemChangeEvent<InsulationPipeVM> _insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>();

        public ObservableCollectionWithItemChangeEvent<InsulationPipeVM> Insulations
        {
            get => _insulations;
            // The handler is detached from the old collection before the swap and attached to the
            // new one after it, so exactly one collection reports item changes. A null value is
            // accepted and simply leaves no handler attached.
            set
            {
                if (_insulations != null)
                {
                    _insulations.ItemPropertyChanged -= Insulations_ItemPropertyChanged;
                }
                SetProperty(ref _insulations, value);
                if (_insulations != null)
                {
                    _insulations.ItemPropertyChanged += Insulations_ItemPropertyChanged;
                }
            }
        }
        /// <summary>
        /// This reacts only to changes of the Insulation property. For example, editing a row so
        /// the values read 0, 25, 10 rebuilds the collection as 0, 10, 25. Assigning through the
        /// setter re-attaches this handler to the new collection.
        /// </summary>
        private void Insulations_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null)
            {
                if (!string.IsNullOrWhiteSpace(e.PropertyName))
                {
                    if (e.PropertyName == "Insulation")
                    {
                        if (Insulations == null)
                        {
                            Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>();
                        }
                        var handledInsulations = Insulations.ToList();
                        if (handledInsulations.Count > 0)
                        {
                            handledInsulations = handledInsulations.OrderBy(x => x.Insulation).ToList();
                            Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The field initializer bypasses the setter, so the first collection must be hooked up
        /// here; otherwise edits made before any reassignment would not re-sort.
        /// </summary>
        public InsulationsCollectionPipesVM()
        {
            _insulations.ItemPropertyChanged += Insulations_ItemPropertyChanged;
        }
        #region Commands
        /// <summary>
        /// The command parameter is cast to Document. Any other parameter becomes null, which makes
        /// AddNewItem throw inside its try block, so no row is added.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Input.ICommand New
        {
            get
            {
                if (_new == null)
                    _new = new FenteTia.Wpf.Extensions.Base.RelayCommandWithRS(param => { AddNewItem(param as Document); });
                return _new;
            }
            set { _new = value; }
        }
        [XmlIgnore]
        public System.Windows.Input.ICommand Delete
        {
            get
            {
                // Delete, Duplicate, MoveDown and MoveUp are all enabled only while some selected
                // row has a non-zero thickness.
                if (_delete == null)
                    _delete = new FenteTia.Wpf.Extensions.Base.RelayCommandWithRS(param => { RemoveItem(); }, param => { return IsAnySelectedAndNotZero(null); });
                return _delete;
            }
            set { _delete = value; }
        }
        [XmlIgnore]
        public System.Windows.Input.ICommand Duplicate
        {
            get
            {
                if (_duplicate == null)
                    _duplicate = new FenteTia.Wpf.Extensions.Base.RelayCommandWithRS(param => { DuplicateItem(); }, param => { return IsAnySelectedAndNotZero(null); });
                return _duplicate;
            }
            set { _duplicate = value; }
        }
        [XmlIgnore]
        public System.Windows.Input.ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                    _moveDown = new FenteTia.Wpf.Extensions.Base.RelayCommandWithRS(param => { MoveItemDown(); }, param => { return IsAnySelectedAndNotZero(null); });
                return _moveDown;
            }
            set { _moveDown = value; }
        }
        [XmlIgnore]
        public System.Windows.Input.ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                    _moveUp = new FenteTia.Wpf.Extensions.Base.RelayCommandWithRS(param => { MoveItemUp(); }, param => { return IsAnySelectedAndNotZero(null); });
                return _moveUp;
            }
            set { _moveUp = value; }
        }

        /// <summary>
        /// A new row gets the current maximum plus a unit-dependent step, or 0 when the list is
        /// empty. Because the list is rebuilt without sorting, the new row is placed last.
        /// </summary>
        public void AddNewItem(Document doc)
        {
            try
            {
                if (Insulations == null)
                {
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>();
                }
                var currDisplayUnit = doc.DisplayUnitSystem;
                var handledInsulations = Insulations.ToList();
                InsulationPipeVM newItem = new InsulationPipeVM();
                double currMax = 0;
                if (handledInsulations.Count > 0)
                {
                    // For example, with rows 0, 25 and 50 on a metric document, the new row is 50
                    // + AdditionToInsulationM. Imperial documents use AdditionToInsulationI
                    // instead.
                    currMax = handledInsulations.Max(x => x.Insulation);
                    newItem.Insulation = currMax + (currDisplayUnit == DisplayUnit.METRIC
                        ? GlobalParametersOpenings.AdditionToInsulationM
                        : GlobalParametersOpenings.AdditionToInsulationI);
                }
                else
                {
                    newItem.Insulation = 0;
                }
                handledInsulations.Add(newItem);
                Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
            }
            catch { }
        }

        public void RemoveItem()
        {
            try
            {
                if (Insulations != null && Insulations.Count > 0)
                {
                    List<InsulationPipeVM> handledInsulations = Insulations.ToList();
                    // Selected rows whose thickness equals 0 within tolerance are kept, so the
                    // zero row cannot be deleted this way.
                    handledInsulations.RemoveAll(x => x.IsSelected && !DoubleUtilities.IsDoublesEqual(x.Insulation, 0));
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
                }
            }
            catch { }
        }

        /// <summary>
        /// Only the first selected row is copied. The copy is built from its thickness alone and
        /// placed directly after the source row. A null Insulations throws on ToList, and the catch
        /// block leaves the list unchanged.
        /// </summary>
        private void DuplicateItem()
        {
            try
            {
                var handledInsulations = Insulations.ToList();
                var selectedItem = handledInsulations.FirstOrDefault(x => x.IsSelected == true);
                if (selectedItem != null)
                {
                    var sourceInd = handledInsulations.IndexOf(selectedItem);
                    var newInsulationItem = new InsulationPipeVM(selectedItem.Insulation);
                    // When the source row is last, the copy is appended. Otherwise it is inserted
                    // at the next index, shifting the rest down by one.
                    if (sourceInd + 1 == handledInsulations.Count)
                    {
                        handledInsulations.Add(newInsulationItem);
                    }
                    else
                    {
                        sourceInd++;
                        handledInsulations.Insert(sourceInd, newInsulationItem);
                    }
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
                }
            }
            catch { }
        }
        /// <summary>
        /// This swaps the first selected row with the row below it. Nothing changes when that row
        /// is already last.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                if (Insulations != null && Insulations.Count > 0)
                {
                    var handledInsulations = Insulations.ToList();
                    var selectedItem = handledInsulations.FirstOrDefault(x => x.IsSelected == true);
                    if (selectedItem != null)
                    {
                        var sourceInd = handledInsulations.IndexOf(selectedItem);
                        var destInd = sourceInd + 1;
                        if (destInd < handledInsulations.Count)
                        {
                            var destItem = handledInsulations[destInd];
                            handledInsulations[destInd] = handledInsulations[sourceInd];
                            handledInsulations[sourceInd] = destItem;
                            Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
                        }
                    }
                }
            }
            catch { }
        }
        private void MoveItemUp()
        {
            try
            {
                if (Insulations != null && Insulations.Count > 0)
                {
                    var handledInsulations = Insulations.ToList();
                    var selectedItem = handledInsulations.FirstOrDefault(x => x.IsSelected == true);
                    if (selectedItem != null)
                    {
                        var sourceInd = handledInsulations.IndexOf(selectedItem);
                        var destInd = sourceInd - 1;
                        // The destination index must be at least 1, so the row at index 0 always
                        // stays first. For example, a row at index 2 swaps with index 1, but a row
                        // at index 1 does not move.
                        if (destInd >= 1)
                        {
                            var destItem = handledInsulations[destInd];
                            handledInsulations[destInd] = handledInsulations[sourceInd];
                            handledInsulations[sourceInd] = destItem;
                            Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(handledInsulations);
                        }

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The command argument is ignored. A null Insulations makes Any throw, and the method then
        /// returns false.
        /// </summary>
        public bool IsAnySelectedAndNotZero(object command)
        {
            try
            {
                return Insulations.Any(x => !DoubleUtilities.IsDoublesEqual(x.Insulation, 0) && x.IsSelected == true);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// This returns the row with the smallest thickness that is not below insTh (equality
        /// within tolerance counts), or null when none qualifies. Both action branches below apply
        /// the same filter.
        /// </summary>
        public IInsulation GetApropriateInsulation(double insTh, PerformAction action)
        {
            InsulationPipeVM insulationVm = null;
            try
            {
                List<InsulationPipeVM> handledItems = new List<InsulationPipeVM>();
                foreach (var insulation in _insulations)
                {
                    if (action == PerformAction.RotationAngleChanged)
                    {
                        if (insulation != null && ((insulation.Insulation - insTh > 0)
                                                    || DoubleUtilities.IsDoublesEqual(insulation.Insulation - insTh, 0)))
                        {
                            handledItems.Add(insulation);
                        }
                    }
                    else
                    {
                        if (insulation != null)
                        {
                            if ((insulation.Insulation - insTh > 0) ||
                                DoubleUtilities.IsDoublesEqual(insulation.Insulation - insTh, 0))
                            {
                                handledItems.Add(insulation);
                            }
                        }
                    }
                }
                if (handledItems.Count > 0)
                {
                    // This keeps the candidate with the smaller excess, taking the later one on
                    // ties. For rows 0, 25 and 50: insTh 30 yields 50, and insTh 25 yields 25.
                    insulationVm = handledItems.Aggregate((x, y) => ((x.Insulation - insTh) < (y.Insulation - insTh) ? x : y));
                }
                else if (action == PerformAction.RotationAngleChanged)
                {
                    // This runs only on a rotation-angle change with no candidate. It adds a row
                    // for insTh, re-sorts ascending and assigns it through the setter, but the
                    // method still returns null for this call.
                    if (_insulations == null)
                    {
                        _insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>();
                    }

                    if (!_insulations.Any(x => DoubleUtilities.IsDoublesEqual(x.Insulation, insTh)))
                    {
                        var extFamilies = _insulations.ToList();
                        // The second argument is always true here, because this branch only runs
                        // for RotationAngleChanged.
                        extFamilies.Add(new InsulationPipeVM(insTh, action == PerformAction.RotationAngleChanged ? true : false));
                        extFamilies = extFamilies.OrderBy(x => x.Insulation).ToList();
                        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationPipeVM>(extFamilies);
                    }
                }

            }
            catch { }
            return insulationVm;
        }

        /// <summary>
        /// Each row fixes its own settings. An exception from any row stops the loop, and the catch
        /// block swallows it.
        /// </summary>
        public void CorrectSettingsIfNeeded()
        {
            try
            {
                if (Insulations != null && Insulations.Count > 0)
                {
                    foreach (var insulation in Insulations)
                    {
                        insulation.CorrectSettingsIfNeeded();
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
