/*
 * Copies parameter values from the cutting element onto the insert element. The copy covers the
 * AdskModelProperties parameter group and passes the "#" argument through to CopyValuesFrom
 * unchanged. Any exception is logged and replaces the item's AnalysisResult with an
 * unexpected-error result, and the item is returned either way.
 */
using System.Reflection;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.ElementUtils.ExtensionMethods;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class CopyCuttingParametersRule : IInterferenceItemProcessing
{
    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // Items without a cutter are passed on unchanged.
            if (item.Cutter == null)
            {
                return item;
            }

            item.Insert.E.CopyValuesFrom(item.Cutter.E, GroupTypeId.AdskModelProperties, "#");
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
