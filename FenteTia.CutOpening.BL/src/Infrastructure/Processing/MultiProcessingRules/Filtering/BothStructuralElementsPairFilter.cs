/*
 * Removes each interference result whose cutter and host are both structural framing, as reported
 * by CutterAndHostAreStructuralFraming. All other results are kept.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.Revit.Extentions;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.MultiProcessingRules.Filtering
{
    public class BothStructuralElementsPairFilter: ICollectionProcessing
    {
        public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
        {
            return items.FindAllExt(item => !item.CutterAndHostAreStructuralFraming());
        }
    }
}
