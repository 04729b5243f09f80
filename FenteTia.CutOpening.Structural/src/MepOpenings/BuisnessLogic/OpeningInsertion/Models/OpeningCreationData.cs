/*
 * Bundles the inputs for placing one opening: the computed insertion data, its element pair, and
 * whether the insertion point is re-applied after sizing.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models
{
    public class OpeningCreationData
    {
        public IOpeningInsertionData InsertionData { get; set; }
        public Structural.Models.Pair.ElementPair Pair { get; set; }
        public bool SetOriginalPointAfterDimensions { get; set; }
    }
}
