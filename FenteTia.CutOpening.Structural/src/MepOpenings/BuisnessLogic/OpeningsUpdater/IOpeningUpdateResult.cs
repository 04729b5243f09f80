using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

/// <summary>
/// Interface for representing the result of opening updates.
/// </summary>
public interface IOpeningUpdateResult {
    /// <summary>
    /// The element pair representing the updated opening.
    /// </summary>
    public ElementPair Pair { get; set; }

    /// <summary>
    /// The result of the update operation.
    /// </summary>
    public ElementChangeTypeResult UpdateResult { get; set; }
}
