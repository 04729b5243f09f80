/*
 * Writes the display label of the host element's built-in category, as returned by Revit's
 * LabelUtils.GetLabelFor, into the host-category parameter of the insert. Like the fire-rating
 * rule, it indexes the parameter with the insert rather than with its element. Failures are logged
 * and replace the AnalysisResult with an unexpected-error result.
 */
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.ExtensionMethods;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class HostCategorySetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _hostCategoryParam;
    
    internal HostCategorySetRule(DocumentContainer docH)
    {
        _docH = docH;
        // The wrapper is built once per rule and reused for every item.
        _hostCategoryParam = HostCategoryParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            _hostCategoryParam[item.Insert, true, true] = LabelUtils
                .GetLabelFor(item.Host.E.GetBuiltInCategory());
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
