/*
 * Chooses openings or dampers as the target; Openings is the default.
 */
namespace FenteTia.CutOpening.Structural.Enums {
    public enum WorkWithCategoryType {
        Openings,
        Dampers
    }
}
