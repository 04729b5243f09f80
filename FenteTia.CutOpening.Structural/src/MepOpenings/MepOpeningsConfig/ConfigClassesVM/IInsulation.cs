using FenteTia.CutOpening.Domain.Enums;


namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

/// <summary>
/// Interface for representing insulation in the context of MEP openings configuration.
/// </summary>
public interface IInsulation {
    /// <summary>
    /// Flag indicating whether to show a notification circle for insulation.
    /// </summary>
    bool ShowNotificationCircle { get; set; }

    /// <summary>
    /// Flag indicating whether the insulation item is selected in the UI.
    /// </summary>
    bool IsSelected { get; set; }

    /// <summary>
    /// Flag indicating whether the selected cell of the insulation item is being edited.
    /// </summary>
    bool IsSelectedCellEdited { get; set; }

    /// <summary>
    /// Insulation value.
    /// </summary>
    double Insulation { get; set; }

    /// <summary>
    /// Insulation value for display UI.
    /// </summary>
    string InsulationDisplay { get; set; }

    /// <summary>
    /// Element category associated with the insulation.
    /// </summary>
    ElementCategory ElementCat { get; set; }

    /// <summary>
    /// View model for offset, join, and interference settings associated with the insulation.
    /// </summary>
    OffsetJoinInterferenceSettingsVM OffsetJoinInterferenceSettings { get; set; }

    /// <summary>
    /// Gets the view model for offset, join, and interference settings based on the element category.
    /// </summary>
    /// <param name="ElementCat">The element category.</param>
    /// <returns>View model for offset, join, and interference settings.</returns>
    OffsetJoinInterferenceSettingsVM GetOffsetJoinInterferenceSettingsVM(ElementCategory ElementCat);
}
