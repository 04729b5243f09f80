/*
 * Writes the opening's additional top cut offset into a custom parameter on the inserted element.
 * This happens only when the opening's dimensions are of the Regular size type; other size types
 * pass through untouched.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class TopOffsetSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly IParamInfo _topOffsetParam;
        
        /// <summary>
        /// The parameter accessor is built once from the document container and reused for each
        /// processed item.
        /// </summary>
        internal TopOffsetSetRule(DocumentContainer docH)
        {
            _docH = docH;

            _topOffsetParam = AdditionalTopCutOffsetParamFactory.Construct(docH);
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                if (item.Insert.Dimensions.DimensionsType == OpeningSizeType.Regular)
                {
                    _topOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalTopCutOffset;
                }
            }
            catch (Exception e)
            {
                // A failure is logged and stored on the item as an unexpected-error analysis
                // result, so processing of the item continues in later steps.
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
