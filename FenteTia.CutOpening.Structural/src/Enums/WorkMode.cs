/*
 * Selects between inserting, revising, or updating from an XML import.
 */
namespace FenteTia.CutOpening.Structural.Enums {
    public enum WorkMode {
        Insert,
        Revision,
        UpdateFromXmlImport
    }
}
