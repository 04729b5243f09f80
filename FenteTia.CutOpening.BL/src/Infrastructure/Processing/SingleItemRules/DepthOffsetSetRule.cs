/*
 * Writes the insert's depth offset into the depth-offset parameter of the insert element. The
 * value is read from the insert's Dimensions, which DimensionsReaderRule fills from the insert
 * element, so this rule depends on that reading having run first. Failures are logged and recorded
 * as an unexpected error.
 */
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class DepthOffsetSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _depthOffsetParam;
    
    internal DepthOffsetSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _depthOffsetParam = DepthOffsetParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // A depth offset that IsDoubleEqual treats as zero is not written, so the parameter
            // keeps whatever value it already had; for example, 0.0 skips the write and 0.25 is
            // stored.
            if (!item.Insert.Dimensions.DepthOffset.IsDoubleEqual(0.0))
            {
                _depthOffsetParam[item.Insert.E, true, true] = item.Insert.Dimensions.DepthOffset;
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
