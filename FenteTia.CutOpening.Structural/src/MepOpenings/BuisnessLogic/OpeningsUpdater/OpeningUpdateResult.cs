/*
 * Pairs an element pair with the change type reported for it when an existing opening is updated.
 */
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater {
    public class OpeningUpdateResult : IOpeningUpdateResult {
        public ElementPair Pair { get; set; }
        public ElementChangeTypeResult UpdateResult { get; set; }
    }
}
