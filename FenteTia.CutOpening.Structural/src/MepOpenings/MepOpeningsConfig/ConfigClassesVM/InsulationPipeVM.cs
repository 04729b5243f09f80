using System;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
  /// <summary>
  /// Класс предоставляет модель данных толщины изоляции для трубопровода для окна UI
  /// </summary>
  [XmlType("InsulationPipe")]
  public class InsulationPipeVM : BindableBase, IInsulation
  {
    /// <summary>
    /// Флаг, указывающий, что надо показать уведомление в окне UI
    /// </summary>
    private bool _showNotificationCircle;
    /// <summary>
    /// использовать для отметки выделенной строки
    /// </summary>
    private bool _isSelected;
    /// <summary>
    /// для контроля 
    /// </summary>
    private bool _isSelectedEdited;
    /// <summary>
    /// Представление толщины изоляции для окна UI
    /// этот член не учавствует в сериализации
    /// </summary>
    private string _insulationDisplay = "0";
    /// <summary>
    /// Толщина изоляции
    /// </summary>
    private double _insulation;
    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для пожарного трубопровода  
    /// </summary>
    private OffsetJoinInterferenceSettingsVM _pipesFireProtectionSettings = new OffsetJoinInterferenceSettingsVM();
    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для санитарно-технического трубопровода    
    /// </summary>
    private OffsetJoinInterferenceSettingsVM _pipesPlumbingSettings = new OffsetJoinInterferenceSettingsVM();
    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для системы грунтового водоотведения
    /// </summary>
    private OffsetJoinInterferenceSettingsVM _pipesSanitarySettings = new OffsetJoinInterferenceSettingsVM();
    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для  системы водоснабжения 
    /// </summary>
    private OffsetJoinInterferenceSettingsVM _pipesHydronicSettings = new OffsetJoinInterferenceSettingsVM();
    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для  других систем водоснабжения 
    /// </summary>
    private OffsetJoinInterferenceSettingsVM _pipesOtherSettings = new OffsetJoinInterferenceSettingsVM();

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public InsulationPipeVM()
    {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="insulation">Значение толщины изоляции</param>
    public InsulationPipeVM(double insulation)
    {
      // Writes the field directly, so no change notification is raised. The five settings objects
      // keep the fresh default instances from their initializers.
      _insulation = insulation;
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="insulation">Значение толщины изоляции</param>
    /// <param name="markForNotify">Флаг, указывающий, что надо показать уведомление в окне UI</param>
    public InsulationPipeVM(double insulation, bool markForNotify)
      : this(insulation)
    {
      // The flag is set only here. Its property is not saved to XML, so an item loaded from XML
      // starts with it false.
      _showNotificationCircle = markForNotify;
    }

    /// <summary>
    /// Флаг, указывающий, что надо показать уведомление в окне UI
    /// </summary>
    [XmlIgnore]
    public bool ShowNotificationCircle
    {
      get => _showNotificationCircle;
      set => _showNotificationCircle = value;
    }
    /// <summary>
    /// Для отметки выделенной строки  
    /// </summary>
    [XmlIgnore]
    public bool IsSelected
    {
      get => _isSelected;
      set => _isSelected = value;
    }

    /// <summary>
    /// Like ShowNotificationCircle and IsSelected, this is a plain field accessor that raises no
    /// change notification and is not written to XML.
    /// </summary>
    [XmlIgnore]
    public bool IsSelectedCellEdited
    {
      get => _isSelectedEdited;
      set => _isSelectedEdited = value;
    }

    /// <summary>
    /// Значение толщины изоляции для трубопровода
    /// </summary>
    public double Insulation
    {
      // Insulation is the only scalar in this class that goes to XML. Its setter raises change
      // notification through SetProperty.
      get => _insulation;
      set => SetProperty(ref _insulation, value);
    }

    /// <summary>
    /// Определяет тип категории элементов
    /// </summary>
    [XmlIgnore]
    public ElementCategory ElementCat { get; set; }

    /// <summary>
    /// Представление толщины изоляции для окна WPF
    /// </summary>
    [XmlIgnore]
    public string InsulationDisplay
    {
      // Starts as "0" and is not derived from Insulation in this class, so setting Insulation
      // leaves this text as it was.
      get => _insulationDisplay;
      set => _insulationDisplay = value;
    }

    /// <summary>
    /// Получает или задает настройки коррекции смещения+Взаимодействия обнаружения 
    /// для определенной категрии элемента
    /// </summary>
    [XmlIgnore]
    public OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings
    {
      get
      {
        // Electrical categories pick one of the five pipe settings: fire alarm gives fire
        // protection, call point gives plumbing, speaker gives sanitary, lighting gives hydronic,
        // and circuits or conduits give other.
        if (ElementCat == ElementCategory.ElectricalFireAlarmDevices)
          return PipesFireProtectionSettings;
        if (ElementCat == ElementCategory.ElectricalCallPointDevices)
          return PipesPlumbingSettings;
        if (ElementCat == ElementCategory.ElectricalSpeakerDevices)
          return PipesSanitarySettings;
        if (ElementCat == ElementCategory.ElectricalLightingDevices)
          return PipesHydronicSettings;

        if (ElementCat == ElementCategory.ElectricalElectricalCircuits
          || ElementCat == ElementCategory.ElectricalConduits)
          return PipesOtherSettings;

        // Any other category returns null. ElementCat is not saved, so a loaded item has the
        // enum's default value until a caller sets it.
        return null;
      }
      // The mapping matches the getter. For an unmapped category the assigned value is dropped
      // without notice.
      set  
      {
        if (ElementCat == ElementCategory.ElectricalFireAlarmDevices)
          PipesFireProtectionSettings = value;
        else if (ElementCat == ElementCategory.ElectricalCallPointDevices)
          PipesPlumbingSettings = value;
        else if (ElementCat == ElementCategory.ElectricalSpeakerDevices)
          PipesSanitarySettings = value;
        else if (ElementCat == ElementCategory.ElectricalLightingDevices)
          PipesHydronicSettings = value;
        else if (ElementCat == ElementCategory.ElectricalElectricalCircuits
          || ElementCat == ElementCategory.ElectricalConduits)
          PipesOtherSettings = value;
      }
    }

    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для пожарного трубопровода
    /// </summary>
    [XmlElement("PipesFireProtectionSettings")]
    public OffsetJoinInterferenceSettingsVM PipesFireProtectionSettings
    {
      get => _pipesFireProtectionSettings;
      set => this.SetProperty(ref _pipesFireProtectionSettings, value);
    }

    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для санитарно-технического трубопровода
    /// </summary>
    [XmlElement("PipesPlumbingSettings")]
    public OffsetJoinInterferenceSettingsVM PipesPlumbingSettings
    {
      get => _pipesPlumbingSettings;
      set => this.SetProperty(ref _pipesPlumbingSettings, value);
    }

    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для системы грунтового водоотведения
    /// </summary>
    [XmlElement("PipesSanitarySettings")]
    public OffsetJoinInterferenceSettingsVM PipesSanitarySettings
    {
      get => _pipesSanitarySettings;
      set => this.SetProperty(ref _pipesSanitarySettings, value);
    }

    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для системы водоснабжения </summary>
    [XmlElement("PipesHydronicSettings")]
    public OffsetJoinInterferenceSettingsVM PipesHydronicSettings
    {
      get => _pipesHydronicSettings;
      set => this.SetProperty(ref _pipesHydronicSettings, value);
    }


    /// <summary>
    /// Настройки коррекции смещения+Взаимодействия обнаружения для других систем трубопровода
    /// </summary>
    [XmlElement("PipesOtherSettings")]
    public OffsetJoinInterferenceSettingsVM PipesOtherSettings
    {
      get => _pipesOtherSettings;
      set => this.SetProperty(ref _pipesOtherSettings, value);
    }

    /// <summary>
    /// Получает настройки коррекции смещения+Взаимодействия обнаружения для определенной категрии элемента
    /// </summary>
    /// <param name="elementCategory">Категория элементов</param>
    /// <returns></returns>
    public OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory elementCategory)
    {
      // The categories match the OffsetJoinInterferenceSettings getter.
      if (elementCategory == ElementCategory.ElectricalFireAlarmDevices)
        return PipesFireProtectionSettings;
      if (elementCategory == ElementCategory.ElectricalCallPointDevices)
        return PipesPlumbingSettings;
      if (elementCategory == ElementCategory.ElectricalSpeakerDevices)
        return PipesSanitarySettings;
      if (elementCategory == ElementCategory.ElectricalLightingDevices)
        return PipesHydronicSettings;

      // ElectricalElectricalCircuits and ElectricalConduits reach PipesOtherSettings, as in the
      // property getter.
      if (elementCategory == ElementCategory.ElectricalElectricalCircuits
        || elementCategory == ElementCategory.ElectricalConduits)
        return PipesOtherSettings;

      return null;
    }
    
    /// <summary>
    /// Корректирует настройки коррекции смещения+Взаимодействия обнаружения по толщине изоляции
    /// </summary>
    public void CorrectSettingsIfNeeded() 
    {
      // An exception in one call stops the remaining calls and is swallowed, so the later settings
      // stay uncorrected.
      try
      {
        // All five settings objects are corrected against the same thickness, and a null one is
        // skipped.
        PipesFireProtectionSettings?.CorrectSettingsIfNeeded(Insulation);
        PipesPlumbingSettings?.CorrectSettingsIfNeeded(Insulation);
        PipesSanitarySettings?.CorrectSettingsIfNeeded(Insulation);
        PipesHydronicSettings?.CorrectSettingsIfNeeded(Insulation);
        PipesOtherSettings?.CorrectSettingsIfNeeded(Insulation);
      }
      catch (Exception)
      {
        // ignored
      }
    }
  }
}
