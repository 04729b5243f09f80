/*
 * Writes the insert's Marking value into the opening-mark parameter of the insert element. The
 * value is taken as already computed on the insert, and nothing here derives it. Exceptions are
 * logged and turn the item's AnalysisResult into an unexpected-error result, and the item is
 * returned in every case.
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

public class MarkSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _markParam;
    
    internal MarkSetRule(DocumentContainer docH)
    {
        _docH = docH;
        // The wrapper is built once per rule.
        _markParam = OpeningMarkParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            _markParam[item.Insert.E, true, true] = item.Insert.Marking;
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
