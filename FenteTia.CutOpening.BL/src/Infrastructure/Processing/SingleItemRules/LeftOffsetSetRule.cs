/*
 * Writes the additional left cut offset from the insert's Dimensions into the matching parameter
 * of the insert element. It depends on Dimensions having been read, as DimensionsReaderRule does.
 * Failures are logged with only the exception and then mark the item as an unexpected error.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class LeftOffsetSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _leftOffsetParam;

    internal LeftOffsetSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _leftOffsetParam = AdditionalLeftCutOffsetParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // Only Valued dimensions carry an offset to store; for any other OpeningSizeType, the
            // parameter is left as it was.
            if (item.Insert.Dimensions.DimensionsType == OpeningSizeType.Valued)
            {
                _leftOffsetParam[item.Insert.E, true, true] = item.Insert.Dimensions.AdditionalLeftCutOffset;
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLine(ex);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
