using FenteTia.Global;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

/// <summary>
/// Interface for representing a collection of insulation items.
/// </summary>
public interface IInsulationsCollection {
    /// <summary>
    /// Flag indicating whether to show a notification circle for insulation.
    /// </summary>
    bool ShowNotificationCircle { get; set; }
    /// <summary>
    /// Picks an insulation entry for thickness insTh; what is returned when no entry matches, and
    /// what the action argument changes, depends on the implementation.
    /// </summary>
    IInsulation GetApropriateInsulation(double insTh, PerformAction action = PerformAction.FindOrCreate);
}
