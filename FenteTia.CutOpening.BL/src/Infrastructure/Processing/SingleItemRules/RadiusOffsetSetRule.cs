/*
 * Writes the opening's additional radius cut offset into a custom parameter on the inserted
 * element, but only for openings whose dimensions are of the Regular size type. Other size types
 * are passed through untouched.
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
    public class RadiusOffsetSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly IParamInfo _radiusOffsetParam;
        
        /// <summary>
        /// The parameter accessor is built once from the document container and reused for every
        /// item this rule processes.
        /// </summary>
        internal RadiusOffsetSetRule(DocumentContainer docH)
        {
            _docH = docH;

            _radiusOffsetParam = AdditionalRadiusCutOffsetParamFactory.Construct(docH);
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                if (item.Insert.Dimensions.DimensionsType == OpeningSizeType.Regular)
                {
                    _radiusOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalRadiusCutOffset;
                }
            }
            catch (Exception e)
            {
                // Errors do not stop the pipeline: they are logged and recorded as an
                // unexpected-error analysis result on the returned item.
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
