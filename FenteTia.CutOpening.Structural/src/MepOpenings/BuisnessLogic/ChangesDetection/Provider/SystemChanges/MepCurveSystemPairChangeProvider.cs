/*
 * Detects MEP system changes on the elements that cut an opening by comparing stored system
 * classification, name, type name and service type with values read now from each element. A
 * joined pair is checked through its sub-pairs' cutting elements and a single pair through its
 * own. Combined cutting elements are searched recursively, and the search stops at the first
 * element that yields any change.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.MepUtils;
using FenteTia.Utilities;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.SystemChanges;

public class MepCurveSystemPairChangeProvider : IPairChangesProvider
{

    #region props

    private CoBimCoreManager _docH { get; set; }

    #endregion

    #region constructor

    public MepCurveSystemPairChangeProvider(CoBimCoreManager docH)
    {
        _docH = docH;
    }

    #endregion

    #region methods

    /// <inheritdoc />
    public List<ElementChangeType> Provide(ElementPair item)
    {
        var res = new List<ElementChangeType>();
        try
        {
            // For a joined pair only the first sub-pair with changes contributes; later sub-pairs
            // are not read.
            if (item.IsJoined)
            {
                foreach (var subElementPair in item.SubElementPairs)
                {
                    res.AddRange(CompareCurrentMepSystemInfo(subElementPair.CuttingElement));
                    if (res.Any()) return res;
                }
            }
            else
            {
                res = CompareCurrentMepSystemInfo(item.CuttingElement);
            }
        }
        catch
        {
            // ignored
        }

        return res;
    }

    private List<ElementChangeType> CompareCurrentMepSystemInfo(CuttingElement ce)
    {
        var res = new List<ElementChangeType>();

        try
        {
            // Children of a combined element are checked depth-first, and if none changed, the
            // combined element's own stored values are compared below as well.
            if (ce is CombinedCuttingElement cce && !cce.CuttingElements.IsNullOrEmptyIList())
            {
                foreach (var cetc in cce.CuttingElements)
                {
                    res.AddRange(CompareCurrentMepSystemInfo(cetc));
                    if (res.Any()) return res;
                }
            }

            // Only elements present in the host document are compared; an element from a linked
            // document, or a missing element, gives no change.
            if (ce.oElement != null && ce.DocInfo.LinkDocInst == null)
            {
                // Each of the four checks adds its own flag, so one element can yield several; for
                // example, a system with a new name and a new type gives [ChangedSystemName,
                // ChangedSystemType].
                if (ce.SystemClassification != MepSystemUtils.GetSystemClassification(ce.oElement))
                {
                    res.Add(ElementChangeType.ChangedSystemClassification);
                }

                if (ce.SystemName != MepSystemUtils.GetSystemName(ce.oElement))
                {
                    res.Add(ElementChangeType.ChangedSystemName);
                }

                if (ce.SystemTypeName != MepSystemUtils.GetSystemTypeName(ce.oElement))
                {
                    res.Add(ElementChangeType.ChangedSystemType);
                }

                if (ce.ServiceType != MepSystemUtils.GetServiceType(ce.oElement))
                {
                    res.Add(ElementChangeType.ChangedServiceType);
                }
            }
        }
        catch
        {
            // ignored
        }
        return res;
    }

    #endregion

}
