/*
 * Copies the host element's Name into the host-name parameter of the insert element, with one
 * write per processed item. An exception is logged and replaces the item's AnalysisResult with an
 * unexpected-error result; the item is returned in every case.
 */
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class HostNameSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _hostNameParam;
    
    internal HostNameSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _hostNameParam = HostNameParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // The write is unconditional, so it overwrites any earlier value on each run.
            _hostNameParam[item.Insert.E, true, true] = item.Host.E.Name;
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
