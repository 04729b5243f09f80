/*
 * Sets the inserted element's schedule level parameter to the level that the injected
 * InterferenceResultLevelProvider returns from GetLevelByElementInfoCS. Elements without the
 * parameter, and items for which no level is found, are left as they are.
 */
using System;
using System.Reflection;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class ScheduleLevelSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly InterferenceResultLevelProvider _levelProvider;

        internal ScheduleLevelSetRule(DocumentContainer docH, InterferenceResultLevelProvider levelProvider)
        {
            _docH = docH;
            _levelProvider = levelProvider;
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                Parameter parameter = item.Insert.E.GetParameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM);

                if (parameter != null)
                {
                    Level level = _levelProvider.GetLevelByElementInfoCS(item);
                    
                    if (level != null)
                    {
                        parameter.SetParameterValue(level.Id);
                    }
                }
            }
            catch (Exception e)
            {
                // The log entry includes the current method and the item itself. After that, the
                // item's AnalysisResult is replaced with an unexpected-error result holding the
                // exception text, and the item continues down the pipeline.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), e, item);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
