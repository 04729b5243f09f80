/*
 * Three joinery options; None, declared first, is the default value.
 */
namespace FenteTia.CutOpening.Structural.OpeningUtils {
    public enum JoineryType {
        None,
        Auto,
        AutoStruct
    }
}
