/*
 * Backs the settings-window table of conduit insulation thicknesses and its XML form, in which
 * only Insulations is written because everything else is marked XmlIgnore. The toolbar commands
 * are built on first access and run private methods that copy the rows, edit the copy and reassign
 * the whole collection through the Insulations property. A row with thickness 0 is treated as
 * fixed: Delete skips it, it alone does not enable any command, and no row can be moved above
 * index 1. GetApropriateInsulation hands out the first row, and CorrectSettingsIfNeeded forwards
 * correction to each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using FenteTia.Global;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.ObservableCollections;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
  /// <summary>
  /// Класс предоставляет список моделей данных толщины изоляции для проемов кабелепровода для окна UI
  /// </summary>
  [XmlType("InsulationConduitsItems")]
  public class InsulationsCollectionConduitsVM : BindableBase, IInsulationsCollection
  {
    /// <summary>
    /// Set to true only when GetApropriateInsulation seeds an empty list for a BIM360 action;
    /// excluded from XML through the property.
    /// </summary>
    private bool _showNotificationCircle;
    /// <summary>
    /// Starts as an empty collection, so Count and the LINQ calls work before anything is loaded.
    /// </summary>
    private ObservableCollectionWithItemChangeEvent<InsulationConduitVM> _insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>();

    /// <summary>
    /// Cached command instances, created on the first read of the matching property.
    /// </summary>
    [XmlIgnore]
    private ICommand _new;

    [XmlIgnore]
    private ICommand _duplicate;

    [XmlIgnore]
    private ICommand _delete;

    [XmlIgnore]
    private ICommand _moveDown;

    [XmlIgnore]
    private ICommand _moveUp;


    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public InsulationsCollectionConduitsVM()
    {
    }

    /// <summary>
    /// Уведомление о том, что надо показать кружок в окне UI
    /// </summary>
    [XmlIgnore]
    public bool ShowNotificationCircle
    {
      get => _showNotificationCircle;
      set => _showNotificationCircle = value;
    }

    /// <summary>
    /// Получает или задает список объектов толщины изоляции для проемов кабелепровода
    /// </summary>
    public ObservableCollectionWithItemChangeEvent<InsulationConduitVM> Insulations
    {
      get => _insulations;
      // The editing methods never modify the current collection; each one assigns a fresh
      // collection here, so every edit passes through SetProperty.
      set => SetProperty(ref _insulations, value);
    }

    /// <summary>
    /// Флаг, указывающий, что данные разрешено редактировать
    /// </summary>
    [XmlIgnore]
    public bool IsEnabled => Insulations.Count > 1;

    #region Command

    /// <summary>
    /// Команда добавления нового элемента в список
    /// </summary>
    [XmlIgnore]
    public ICommand New
    {
      get
      {
        // A parameter that is not a Document arrives as null and makes doc.DisplayUnitSystem throw
        // inside AddNewItem, where the catch discards the attempt.
        _new ??= new RelayCommandWithRS(param => AddNewItem(param as Document));
        return _new;
      }
      set => _new = value;
    }

    /// <summary>
    /// Команда удаления выделенных строк
    /// </summary>
    [XmlIgnore]
    public ICommand Delete
    {
      get
      {
        // Delete and the three other row commands are gated by IsAnySelectedAndNotZero, so
        // selecting only the zero row leaves them unavailable.
        _delete ??= new RelayCommandWithRS(param => RemoveItem(),
          param => IsAnySelectedAndNotZero(null));
        return _delete;
      }
      set => _delete = value;
    }

    /// <summary>
    /// Команда дублирования объекта
    /// </summary>
    [XmlIgnore]
    public ICommand Duplicate
    {
      get
      {
        _duplicate ??= new RelayCommandWithRS(param => DuplicateItem(),
          param => IsAnySelectedAndNotZero(null));
        return _duplicate;
      }
      set => _duplicate = value;
    }

    /// <summary>
    /// Команда опустить объект вниз
    /// </summary>
    [XmlIgnore]
    public ICommand MoveDown
    {
      get
      {
        _moveDown ??= new RelayCommandWithRS(param => MoveItemDown(),
          param => IsAnySelectedAndNotZero(null));
        return _moveDown;
      }
      set => _moveDown = value;
    }

    /// <summary>
    /// Команда поднять объект вверх
    /// </summary>
    [XmlIgnore]
    public ICommand MoveUp
    {
      get
      {
        _moveUp ??= new RelayCommandWithRS(param => MoveItemUp(),
          param => IsAnySelectedAndNotZero(null));
        return _moveUp;
      }
      set => _moveUp = value;
    }

    #endregion

    #region Public method

    /// <summary>
    /// Добавляет новый объект толщины типоразмера
    /// </summary>
    public void AddNewItem(Document doc)
    {
      try
      {
        // Guards against a null collection before it is copied.
        Insulations ??= new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>();
        var duDisplayUnitSystem = doc.DisplayUnitSystem;
        var ls = Insulations.ToList();
        var newItem = new InsulationConduitVM();
        var maxValue = 0d;
        // A non-empty list grows by its largest thickness plus a fixed step: rows 0 and 40 in a
        // metric document yield 40 + AdditionToInsulationM, and any non-metric display unit system
        // adds AdditionToInsulationI. An empty list starts with 0.
        if (ls.Count > 0)
        {
          maxValue = ls.Max(x => x.Insulation);
          newItem.Insulation = maxValue + (duDisplayUnitSystem == DisplayUnit.METRIC
                     ? GlobalParametersOpenings.AdditionToInsulationM
                     : GlobalParametersOpenings.AdditionToInsulationI);
        }
        else
          newItem.Insulation = 0;
        ls.Add(newItem);
        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(ls);
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Удаление строки
    /// </summary>
    public void RemoveItem()
    {
      try
      {
        if (Insulations?.Count > 0)
        {
          var ls = Insulations.ToList();
          // Every selected row is removed except those equal to 0 under
          // DoubleUtilities.IsDoublesEqual, so the zero row always remains after a delete.
          ls.RemoveAll(x => x.IsSelected && !DoubleUtilities.IsDoublesEqual(x.Insulation, 0));
          Insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(ls);
        }
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Дублирование строки
    /// </summary>
    private void DuplicateItem()
    {
      try
      {
        var ls = Insulations.ToList();
        // When several rows are selected, the first one in list order is the one copied.
        var selected = ls.FirstOrDefault(x => x.IsSelected);
        if (selected != null)
        {
          var index = ls.IndexOf(selected);
          var newIteem = new InsulationConduitVM(selected.Insulation);
          // The copy always lands right after the source row: appended when the source is last,
          // otherwise inserted at index + 1. For example, selected index 0 of 3 rows puts the copy
          // at index 1.
          if ((index + 1) == ls.Count)
            ls.Add(newIteem);
          else
          {
            index++;
            ls.Insert(index, newIteem);
          }

          Insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(ls);
        }
      }
      catch
      {
        // ignored
      }

    }

    /// <summary>
    /// Опустить  вниз
    /// </summary>
    private void MoveItemDown()
    {
      try
      {
        if (Insulations?.Count > 0)
        {
          var ls = Insulations.ToList();
          // The first selected row trades places with the next one; a last row has no successor
          // and is not moved.
          var selected = ls.FirstOrDefault(x => x.IsSelected);
          if (selected != null)
          {
            var index = ls.IndexOf(selected);
            var newIndex = (index + 1);
            if (newIndex < ls.Count)
            {
              var temp = ls[newIndex];
              ls[newIndex] = ls[index];
              ls[index] = temp;

              Insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(ls);
            }
          }
        }
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Поднять вверх
    /// </summary>
    private void MoveItemUp()
    {
      try
      {
        if (Insulations?.Count > 0)
        {
          var ls = Insulations.ToList();
          var selected = ls.FirstOrDefault(x => x.IsSelected);
          if (selected != null)
          {
            var index = ls.IndexOf(selected);
            var newIndex = (index - 1);
            // Swapping stops at index 1, so nothing reaches index 0: index 3 moves to 2, but index
            // 1 does not move.
            if (newIndex >= 1)
            {
              var temp = ls[newIndex];
              ls[newIndex] = ls[index];
              ls[index] = temp;

              Insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(ls);
            }
          }
        }
      }
      catch
      {
        // ignored
      }
    }
    /// <summary>
    /// Проверяет есть ли выделенные строки
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public bool IsAnySelectedAndNotZero(object command)
    {
      try
      {
        // Returns false both when no row qualifies and when the check throws, for example on a
        // null list.
        var _ = Insulations.Any(x => !DoubleUtilities.IsDoublesEqual(x.Insulation, 0) && x.IsSelected);
        if (_)
          return true;
      }
      catch
      {
        // ignored
      }

      return false;
    }

    /// <summary>
    /// Получает толщину изоляции для определения технологического отверстия
    /// </summary>
    /// <param name="insTh">Значение толщины изоляции</param>
    /// <param name="action">Действия программы уже произошедшее или ожидаемое..</param>
    public IInsulation GetApropriateInsulation(double insTh, PerformAction action)
    {
      InsulationConduitVM loadedObject = null;
      try
      {
        // When the list has rows, the first one is returned.
        if (!CollectionUtils.IsNullOrEmptyIList(_insulations))
          loadedObject = _insulations[0];
        else if (action == PerformAction.BIM360)
        {
          // An empty list during a BIM360 action receives one zero-thickness row flagged for
          // notification, assigned to the field without going through Insulations, and
          // ShowNotificationCircle is switched on. The method still returns null this time; later
          // calls return the seeded row. Other actions on an empty or null list return null.
          _insulations = new ObservableCollectionWithItemChangeEvent<InsulationConduitVM>(
            new List<InsulationConduitVM>
            {
              new InsulationConduitVM(0, action == PerformAction.BIM360)
            });
          ShowNotificationCircle = true;
        }
      }
      catch
      {
        // ignored
      }

      return loadedObject;
    }
    /// <summary>
    /// Корректирует настройки коррекции смещения+Взаимодействия обнаружения для всех толщин изоляции
    /// </summary>
    public void CorrectSettingsIfNeeded()
    {
      try
      {
        if (Insulations != null && Insulations.Count > 0)
        {
          foreach (var insulation in Insulations)
          {
            // Rows are corrected one by one; if one throws, the remaining rows are skipped and the
            // exception is swallowed.
            insulation.CorrectSettingsIfNeeded();
          }
        }
      }
      catch (Exception)
      {
        // ignored
      }
    }
    #endregion
  }
}
