/*
 * Stamps each processed insert element with the current local date, formatted in the region's
 * short date format, in the date-created parameter. Exceptions are logged and replace the item's
 * AnalysisResult with an unexpected-error result.
 */
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class DateCreatedSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _dateCreatedParam;
    
    internal DateCreatedSetRule(DocumentContainer docH)
    {
        _docH = docH;
        // The parameter wrapper is built once per rule instance from the document container and
        // reused for every item.
        _dateCreatedParam = DateCreatedParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            _dateCreatedParam[item.Insert.E, true, true] = RegionUtils.GetDateInCurrentShortDateFormate(DateTime.Now);
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
