using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    // InsertOpeningWithoutCutter, missing from the builder's file: an opening whose crossing element is gone is placed
    // from its stored data, which the insertion parser reads when the item has no cutter.
    public partial class OpeningsBuilder
    {
        public IInterferenceResult InsertOpeningWithoutCutter(IInterferenceResult item) => InsertOpening(item);
    }
}
