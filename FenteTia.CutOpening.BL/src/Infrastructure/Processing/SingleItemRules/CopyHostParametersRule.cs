/*
 * Copies parameter values from the host element onto the insert element for the Construction
 * parameter group, with the same "#" argument as the cutting-parameter copy. A failure is logged
 * and recorded as an unexpected error on the item, which is still returned so later rules can run.
 */
using System.Reflection;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.ElementUtils.ExtensionMethods;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class CopyHostParametersRule : IInterferenceItemProcessing
{
    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            item.Insert.E.CopyValuesFrom(item.Host.E, GroupTypeId.Construction, "#");
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
