using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    // ClearHost, missing from the updater's file: inside the caller's sub-transaction, the item's openings (its own
    // and those of its joined members) are deleted and the document regenerated, so the host is parsed whole; the
    // caller rolls the deletion back.
    public partial class CompleteRecalculationUpdater
    {
        private void ClearHost(IInterferenceResult item)
        {
            var items = new List<IInterferenceResult> { item };
            items.AddRange(item.SubElements ?? new List<IInterferenceResult>());
            items.Where(x => x.Insert != null).ToList().DeleteInserts();
            _docH.RegenerateDocument();
        }
    }
}
