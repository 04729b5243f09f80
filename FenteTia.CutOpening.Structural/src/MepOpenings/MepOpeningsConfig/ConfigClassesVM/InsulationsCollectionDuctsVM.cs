/*
 * Holds the list of duct insulation thickness rows behind a WPF settings view, offers commands to
 * add, delete, duplicate and reorder them, and picks the row that applies to a given thickness.
 * Every edit copies the rows into a List, changes the copy and assigns a new collection through
 * the Insulations setter, which moves the item-change subscription onto the new instance. Changing
 * any row's Insulation value re-sorts the rows ascending by that value. Rows whose value equals
 * 0.0 cannot be deleted, and the edit commands can run only while a selected non-zero row exists.
 * Exceptions in the edit and lookup methods are caught and discarded.
 */
using FenteTia.Global;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

[XmlType("InsulationDuctItems")]
public class InsulationsCollectionDuctsVM : BindableBase, IInsulationsCollection
{
    [XmlIgnore] 
    private ICommand _delete;
    
    [XmlIgnore] 
    private ICommand _duplicate;
    
    [XmlIgnore] 
    private ICommand _moveDown;
    
    [XmlIgnore] 
    private ICommand _moveUp;

    [XmlIgnore] 
    private ICommand _new;

    private bool _showNotificationCircle;

    [XmlIgnore]
    public bool ShowNotificationCircle
    {
        get => _showNotificationCircle;
        set => _showNotificationCircle = value;
    }

    public ObservableCollectionWithItemChangeEvent<InsulationDuctVM> Insulations
    {
        get => _insulations;
        set
        {
            // The handler is detached before the value is stored, so the old collection can no
            // longer re-sort this one, and is then attached to whatever instance is stored, null
            // excepted.
            if (_insulations != null)
                _insulations.ItemPropertyChanged -= Insulations_ItemPropertyChanged;
            SetProperty(ref _insulations, value);
            if (_insulations != null)
            {
                _insulations.ItemPropertyChanged += Insulations_ItemPropertyChanged;
            }
        }
    }

    /// <summary>
    /// Reacts only to changes of a row's Insulation value and keeps the rows sorted ascending, e.g.
    /// editing 40 to 10 in [0, 25, 40] yields [0, 10, 25].
    /// </summary>
    private void Insulations_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName))
            if (e.PropertyName == nameof(InsulationDuctVM.Insulation))
            {
                if (Insulations == null)
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>();

                var list = Insulations.ToList();
                if (list.Count > 0)
                {
                    list = list.OrderBy(x => x.Insulation).ToList();
                    // Assigning through the setter, not the field, is what moves the subscription
                    // to the sorted collection; an empty list is left as it is.
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
                }
            }
    }

    [XmlIgnore]
    public bool IsEnabled => _insulations.Count > 1;
    
    private ObservableCollectionWithItemChangeEvent<InsulationDuctVM> _insulations =
        new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>();

    public InsulationsCollectionDuctsVM()
    {
    }

    [XmlIgnore]
    public ICommand New
    {
        get
        {
            // Commands are created on first read and then reused; the setter can replace them. The
            // parameter is cast with "as", so anything other than a Revit Document becomes null
            // and AddNewItem then does nothing.
            if (_new == null)
                _new = new RelayCommandWithRS(param => { AddNewItem(param as Autodesk.Revit.DB.Document); });

            return _new;
        }
        set => _new = value;
    }

    /// <summary>
    /// Команда удаления выбранный элемент
    /// </summary>
    [XmlIgnore]
    public ICommand Delete
    {
        get
        {
            // The can-execute check disables deletion while the only selected row has value 0.0,
            // matching the rule that RemoveItem keeps zero rows.
            if (_delete == null)
                _delete = new RelayCommandWithRS(param => { RemoveItem(); },
                    param => { return IsAnySelectedAndNotZero(null); });
            return _delete;
        }
        set => _delete = value;
    }

    /// <summary>
    /// Команда дублирования выбранного элемента
    /// </summary>
    [XmlIgnore]
    public ICommand Duplicate
    {
        get
        {
            if (_duplicate == null)
                _duplicate = new RelayCommandWithRS(param => { DuplicateItem(); },
                    param => { return IsAnySelectedAndNotZero(null); });
            return _duplicate;
        }
        set => _duplicate = value;
    }

    /// <summary>
    /// Команда сдвига вниз выбранного элемента
    /// </summary>
    [XmlIgnore]
    public ICommand MoveDown
    {
        get
        {
            if (_moveDown == null)
                _moveDown = new RelayCommandWithRS(param => { MoveItemDown(); },
                    param => { return IsAnySelectedAndNotZero(null); });
            return _moveDown;
        }
        set => _moveDown = value;
    }

    /// <summary>
    /// Команда сдвига вверх выбранного элемента
    /// </summary>
    [XmlIgnore]
    public ICommand MoveUp
    {
        get
        {
            if (_moveUp == null)
                _moveUp = new RelayCommandWithRS(param => { MoveItemUp(); },
                    param => { return IsAnySelectedAndNotZero(null); });
            return _moveUp;
        }
        set => _moveUp = value;
    }

    public void AddNewItem(Autodesk.Revit.DB.Document doc)
    {
        try
        {
            if (doc != null)
            {
                if (Insulations == null)
                    Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>();

                var displayUnit = doc.DisplayUnitSystem;

                // получили список положений
                var list = Insulations.ToList();
                var item = new InsulationDuctVM();
                
                // A new row is the current maximum plus a step chosen by the document's display
                // unit system, e.g. rows 0 and 25 give 25 plus that step; the first row of an
                // empty list starts at 0.0.
                var maxValue = 0.0;
                if (list.Count > 0)
                {
                    maxValue = list.Max(x => x.Insulation);
                    item.Insulation =
                        maxValue + (displayUnit ==
                            Autodesk.Revit.DB.DisplayUnit.IMPERIAL
                                ? GlobalParametersOpenings.AdditionToInsulationM
                                : GlobalParametersOpenings.AdditionToInsulationI);
                }
                else
                {
                    item.Insulation = 0.0;
                }

                list.Add(item);
                // Appended at the end without sorting; since its value exceeds the maximum, the
                // ascending order still holds.
                Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
            }
        }
        catch
        {
        }
    }

    public void RemoveItem()
    {
        try
        {
            if (Insulations != null && Insulations.Count > 0)
            {
                var list = Insulations.ToList();
                // Every selected row is removed except those equal to 0.0, so a selected zero row
                // survives.
                list.RemoveAll(x =>
                    x.IsSelected && !x.Insulation.IsDoublesEqual(0.0));

                Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
            }
        }
        catch
        {
        }
    }

    private void DuplicateItem()
    {
        try
        {
            // получили список положений
            var list = Insulations.ToList();
            // Only the first selected row is duplicated; Insulations is not null-checked here, and
            // a null collection ends in the catch.
            var item = list.FirstOrDefault(x => x.IsSelected);
            if (item != null)
            {
                var indOfItem = list.IndexOf(item);
                var newItem = new InsulationDuctVM(item.Insulation);
                // The copy goes directly after its source, e.g. selecting 25 in [0, 25, 50] gives
                // [0, 25, 25, 50]; equal values keep the list sorted.
                if (indOfItem + 1 == list.Count) // если выбранный элемент последний в списке
                {
                    list.Add(newItem);
                }
                else
                {
                    indOfItem += 1;
                    list.Insert(indOfItem, newItem);
                }

                Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
            }
        }
        catch
        {
        }
    }

    private void MoveItemDown()
    {
        try
        {
            if (Insulations != null && Insulations.Count > 0)
            {
                var list = Insulations.ToList();

                // поиск выбранного значения
                var item = list.FirstOrDefault(x => x.IsSelected);
                if (item != null)
                {
                    // определить позицию
                    var indOfItem = list.IndexOf(item);
                    var indOfNewPosition = indOfItem + 1; // куда смещается вниз на 1 позицию
                    // The last row has no successor and stays in place.
                    if (indOfNewPosition < list.Count)
                    {
                        var nextItem = list[indOfNewPosition];
                        list[indOfNewPosition] = list[indOfItem];
                        list[indOfItem] = nextItem;

                        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
                    }
                }
            }
        }
        catch
        {
        }
    }

    private void MoveItemUp()
    {
        try
        {
            if (Insulations != null && Insulations.Count > 0)
            {
                var list = Insulations.ToList();

                // поиск выбранного значения
                var item = list.FirstOrDefault(x => x.IsSelected);
                if (item != null)
                {
                    // определить позицию
                    var indOfItem = list.IndexOf(item);
                    var indOfNewPosition = indOfItem - 1; // куда смещается вверх на 1 позицию
                    // The target index must be at least 1, so row 0 is never swapped; with [0, 25,
                    // 50] and 50 selected the result is [0, 50, 25], while selecting 25 changes
                    // nothing.
                    if (indOfNewPosition >= 1)
                    {
                        var nextItem = list[indOfNewPosition];
                        list[indOfNewPosition] = list[indOfItem];
                        list[indOfItem] = nextItem;

                        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(list);
                    }
                }
            }
        }
        catch
        {
        }
    }

    public bool IsAnySelectedAndNotZero(object command)
    {
        try
        {
            // The argument is not used; a null collection throws here and is reported as false.
            return Insulations.Any(x => !x.Insulation.IsDoublesEqual(0.0)
                                        && x.IsSelected);
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// For Reinforcement only a row equal to insTh qualifies; for other actions every row at or
    /// above insTh qualifies, and the one closest above wins. With no qualifying row, Reinforcement
    /// adds a row for insTh and returns it, while other actions return null.
    /// </summary>
    public IInsulation GetApropriateInsulation(double insTh, PerformAction action)
    {
        InsulationDuctVM aplicableIns = null;
        try
        {
            var insList = new List<InsulationDuctVM>();
            foreach (var ins in _insulations)
            {
                if (action == PerformAction.Reinforcement)
                {
                    if (ins != null &&
                        (ins.Insulation - insTh).IsDoublesEqual(0))
                        insList.Add(ins);
                }
                else
                {
                    // A value within the IsDoublesEqual tolerance below insTh still counts as
                    // equal.
                    if (ins != null &&
                        (ins.Insulation - insTh > 0 || (ins.Insulation - insTh).IsDoublesEqual(0)))
                        insList.Add(ins);
                }
            }

            if (insList.Count > 0)
            {
                // Keeps the smallest difference; on a tie the later row wins. With rows [0, 25,
                // 50] and insTh 30, only 50 qualifies; with insTh 25, both 25 and 50 qualify and
                // 25 is returned.
                aplicableIns = insList.Aggregate((x, y) =>
                    x.Insulation - insTh < y.Insulation - insTh ? x : y);
                // Writes the chosen row's value into its nested settings before it is returned.
                CorrectInsulationValueForSettings(aplicableIns);
            }
            else
            {
                if (action == PerformAction.Reinforcement)
                {
                    if (_insulations == null)
                        _insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>();

                    // Guards against adding a duplicate row when a value already matches insTh
                    // within tolerance.
                    if (!_insulations.Any(x =>
                            x.Insulation.IsDoublesEqual(insTh)))
                    {
                        var tempList = _insulations.ToList();
                        // The second argument is always true here because this branch runs only
                        // for Reinforcement.
                        aplicableIns = new InsulationDuctVM(insTh, action == PerformAction.Reinforcement);                        
                        tempList.Add(aplicableIns);
                        tempList = tempList.OrderBy(x => x.Insulation).ToList();
                        // Re-sorting and assigning through the setter keeps the collection ordered
                        // and subscribed.
                        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationDuctVM>(tempList);
                    }
                }
            }
        }
        catch
        {
        }

        return aplicableIns;
    }

    /// <summary>
    /// Copies the row's Insulation value into every interference, join-openings and offsets entry
    /// of its settings; missing settings or missing lists are skipped.
    /// </summary>
    private void CorrectInsulationValueForSettings(InsulationDuctVM insulation)
    {
        if (insulation?.OffsetJoinInterferenceSettings is not null)
        {
            if (insulation.OffsetJoinInterferenceSettings.Interference?.Interferences != null)
            {
                foreach (var interference in insulation.OffsetJoinInterferenceSettings.Interference.Interferences)
                {
                    interference.Insulation = insulation.Insulation;
                }
            }

            if (insulation.OffsetJoinInterferenceSettings.JoinOpenings?.JoinOpenings != null)
            {
                foreach (var join in insulation.OffsetJoinInterferenceSettings.JoinOpenings.JoinOpenings)
                {
                    join.Insulation = insulation.Insulation;
                }
            }

            if (insulation.OffsetJoinInterferenceSettings.Offsets?.Offsets != null)
            {
                foreach (var offset in insulation.OffsetJoinInterferenceSettings.Offsets.Offsets)
                {
                    offset.Insulation = insulation.Insulation;
                }
            }
        }
    }

    /// <summary>
    /// Correct Settings of OffsetJoinInterferenceSettings (values of Insulation for Interferencec, JoinOpenings, Interferences)
    /// If OffsetJoinInterferenceSettings has values that not exist in List of Insulations,
    /// we need to correct it.
    /// </summary>
    public void CorrectSettingsIfNeeded()
    {
        try
        {
            if (Insulations != null && Insulations.Count > 0)
            {
                // Each row corrects its own settings; an exception from one row stops the loop for
                // the rest.
                foreach (var insulation in Insulations)
                {
                    insulation.CorrectSettingsIfNeeded();
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
