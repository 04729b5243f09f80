/*
 * Writes the opening's shape into the custom shape parameter of the inserted element, as the
 * string that EnumLocalizedAttribute gives for the enum value rather than the enum name.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui.Converters;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class ShapeSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly IParamInfo _shapeParam;
        
        internal ShapeSetRule(DocumentContainer docH)
        {
            _docH = docH;
            
            _shapeParam = OpeningShapeParamFactory.Construct(docH);
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                _shapeParam[item.Insert.E, true, true, false] = EnumLocalizedAttribute.GetMultilanguageString(item.Insert.Shape);
            }
            catch (Exception e)
            {
                // A failure here edits the existing AnalysisResult in place instead of replacing
                // it. It marks the result as an insert error raised while creating the opening and
                // uses the exception text as the message, so item.AnalysisResult must not be null.
                Logger.WriteLine(e);
                item.AnalysisResult.Category = AnalysisCategory.InsertError;
                item.AnalysisResult.Subgroup = AnalysisSubgroup.ErrorWhileCreatingOpening;
                item.AnalysisResult.Message = e.ToString();
            }

            return item;
        }
    }
}
