/*
 * Outcome of handling a change; None, declared first, is the default.
 */
namespace FenteTia.CutOpening.Structural.Enums {
    public enum ElementChangeTypeResult {
        None,
        Inserted,
        Updated,
        Unjoined,
        FailedToChangeType
    }
}
