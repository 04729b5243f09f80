/*
 * Holds the editable list of cable-tray insulation thicknesses behind a settings window and stores
 * it as XML; only the Insulations list is serialized, since the flags and commands carry
 * XmlIgnore. The commands are created on first access and call the private editing methods. Each
 * editing method copies the rows to a List, changes the copy and assigns a new collection back
 * through Insulations. A row whose thickness equals 0 is protected: it cannot be deleted, it does
 * not enable the commands, and MoveItemUp never moves any row into index 0.
 * GetApropriateInsulation returns the first row, and CorrectSettingsIfNeeded passes correction
 * down to every row.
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
  /// Класс предоставляет список моделей данных толщины изоляции для проемов кабельсных лотков для окна UI
  /// </summary>
  [XmlType("InsulationCableTrayItems")]
  public class InsulationsCollectionCableTraysVM : BindableBase, IInsulationsCollection
  {
    /// <summary>
    /// Backing field of ShowNotificationCircle; GetApropriateInsulation sets it to true when it
    /// seeds an empty list during a BIM360 action.
    /// </summary>
    private bool _showNotificationCircle;
    /// <summary>
    /// Список толщин изоляции
    /// </summary>
    private ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM> _insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>();

    /// <summary>
    /// The command fields are filled lazily by their property getters and cached, so after the
    /// first call each getter returns the same instance unless a setter replaces it.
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
    public InsulationsCollectionCableTraysVM()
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
    /// Получает или задает список объектов толщины изоляции для проемов кабельных лотков
    /// </summary>
    public ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM> Insulations
    {
      get => _insulations;
      // Every editing method builds a new collection and assigns it here instead of changing the
      // current one in place, so each edit reaches SetProperty as a whole-list replacement.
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
        // The command parameter must be a Revit Document; any other value becomes null,
        // doc.DisplayUnitSystem then throws inside AddNewItem, and the catch leaves the list
        // unchanged.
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
        // The second delegate ties Delete to IsAnySelectedAndNotZero, so a selection made only of
        // zero-thickness rows does not count; Duplicate, MoveDown and MoveUp use the same check.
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
        // A null list is replaced with an empty one first, so the copy below has something to
        // read.
        Insulations ??= new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>();
        var duDisplayUnitSystem = doc.DisplayUnitSystem;
        var ls = Insulations.ToList();
        var newItem = new InsulationCableTrayVM();
        var maxValue = 0d;
        // The new thickness is the current maximum plus a unit-dependent step, whatever the row
        // order: with rows 0 and 25 in a metric document the new row gets 25 +
        // AdditionToInsulationM, and in any other display unit system AdditionToInsulationI is
        // added instead. An empty list gets a first row of 0.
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
        Insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(ls);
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
          // Selected rows whose thickness equals 0 (compared with DoubleUtilities.IsDoublesEqual
          // rather than ==) are kept, so the zero row survives; all other selected rows are
          // removed together.
          ls.RemoveAll(x => x.IsSelected && !DoubleUtilities.IsDoublesEqual(x.Insulation, 0));
          Insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(ls);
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
        // Only the first selected row is duplicated, even when several rows are selected.
        var selected = ls.FirstOrDefault(x => x.IsSelected);
        if (selected != null)
        {
          var index = ls.IndexOf(selected);
          var newIteem = new InsulationCableTrayVM(selected.Insulation);
          // Both branches place the copy directly after the original: it is appended after the
          // last row and otherwise inserted at index + 1. For example, selected index 1 of 4 rows
          // puts the copy at index 2.
          if ((index + 1) == ls.Count)
            ls.Add(newIteem);
          else
          {
            index++;
            ls.Insert(index, newIteem);
          }

          Insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(ls);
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
          // Only the first selected row moves; it swaps with the row below it, and a row that is
          // already last stays where it is.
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

              Insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(ls);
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
            // The lower bound is 1, not 0, so no row can be moved into the first position: a
            // selected row at index 2 swaps with index 1, while a row at index 1 stays put.
            if (newIndex >= 1)
            {
              var temp = ls[newIndex];
              ls[newIndex] = ls[index];
              ls[index] = temp;

              Insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(ls);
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
        // Any exception here, such as one from a null Insulations, makes the check return false
        // instead of propagating.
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
      InsulationCableTrayVM loadedObject = null;
      try
      {
        // A non-empty list yields its first row.
        if (!CollectionUtils.IsNullOrEmptyIList(_insulations))
          loadedObject = _insulations[0];
        else if (action == PerformAction.BIM360)
        {
          // For an empty list during a BIM360 action, a single zero row marked for notification is
          // created. It is written to the backing field directly rather than through Insulations,
          // and ShowNotificationCircle is set. This call still returns null; only a later call
          // returns the new row. Any other action on an empty or null list also gives null.
          _insulations = new ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>(
            new List<InsulationCableTrayVM>
            {
              new InsulationCableTrayVM(0, action == PerformAction.BIM360)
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
            // Each row corrects its own offset settings from its thickness; an exception from one
            // row ends the loop and is swallowed, leaving the rows after it uncorrected.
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
