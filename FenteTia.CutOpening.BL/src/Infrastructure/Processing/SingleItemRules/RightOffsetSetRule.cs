/*
 * Writes the opening's additional right cut offset into a custom parameter on the inserted
 * element. This happens only when the opening's dimensions are of the Regular size type; other
 * size types are left untouched.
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
    public class RightOffsetSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly IParamInfo _rightOffsetParam;
        
        /// <summary>
        /// The parameter accessor is built once from the document container and reused for every
        /// processed item.
        /// </summary>
        internal RightOffsetSetRule(DocumentContainer docH)
        {
            _docH = docH;

            _rightOffsetParam = AdditionalRightCutOffsetParamFactory.Construct(docH);
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                if (item.Insert.Dimensions.DimensionsType == OpeningSizeType.Regular)
                {
                    _rightOffsetParam[item.Insert.E, true, true, false] = item.Insert.Dimensions.AdditionalRightCutOffset;
                }
            }
            catch (Exception e)
            {
                // A failure is logged and stored on the item as an unexpected-error analysis
                // result, and the item is still returned to the next step.
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
