/*
 * Sets the inserted element's schedule level parameter to the level picked by the item's
 * GetLevelByPriority. Elements without that parameter, and items for which no level is found, are
 * left unchanged. Exceptions are logged and recorded as an unexpected-error result on the item.
 */
using System;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class ScheduleLevelAssignmentRule: IInterferenceItemProcessing
    {
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                Parameter parameter = item.Insert.E.GetParameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM);

                if (parameter != null)
                {
                    Level level = item.GetLevelByPriority();
                    
                    if (level != null)
                    {
                        // The parameter receives the level's element id, not its name.
                        parameter.SetParameterValue(level.Id);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
