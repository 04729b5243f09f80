/*
 * Writes the cut offset from the insert's Dimensions into the cut-offset parameter of the insert
 * element, relying on Dimensions already read by DimensionsReaderRule. Errors are logged with the
 * exception only and recorded as an unexpected error on the item.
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

public class OffsetSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _cutOffsetParam;

    internal OffsetSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _cutOffsetParam = CutOffsetParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // Only Valued dimension types are written; other OpeningSizeType values leave the
            // parameter untouched.
            if (item.Insert.Dimensions.DimensionsType == OpeningSizeType.Valued)
            {
                _cutOffsetParam[item.Insert.E, true, true] = item.Insert.Dimensions.CutOffset;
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
