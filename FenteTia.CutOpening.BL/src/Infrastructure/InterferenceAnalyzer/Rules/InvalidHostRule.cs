/*
 * Rejects interference results whose host cannot be used: face walls, structural foundations that
 * are not floors, and hosts without a solid. The checks run in order on the same item, and a later
 * match overwrites an earlier one, so a face wall without a solid ends as INVALID_HOST_GEOMETRY.
 */
namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    using System;
    using Autodesk.Revit.DB;
    using ExtensionMethods;
    using Common.Processing.SingleItem;
    using Domain.DataStructures.BimElements;
    using Domain.DataStructures.ParsingResults;
    using Domain.Enums;
    using LoggingUtility;
    using Processing;
    using ElementUtils;
    using Utilities.Extensions;

    public class InvalidHostRule : IInterferenceItemProcessing
    {
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                if (item.Host.E is FaceWall)
                {
                    item.AnalysisResult.Category = AnalysisCategory.Rejected;
                    item.AnalysisResult.Subgroup = AnalysisSubgroup.NOT_SUPPORTED_HOST;
                }

                if (item.Host.E.Category.Id.IntOrLong() == (long) BuiltInCategory.OST_StructuralFoundation && !(item.Host.E is Floor))
                {
                    item.AnalysisResult.Category = AnalysisCategory.Rejected;
                    item.AnalysisResult.Subgroup = AnalysisSubgroup.INVALID_HOST;
                }

                // The solid is requested with the identity transform, so no transformation is
                // applied to it.
                if (item.GetHostSolid(Transform.Identity) == null)
                {
                    item.AnalysisResult.Category = AnalysisCategory.Rejected;
                    item.AnalysisResult.Subgroup = AnalysisSubgroup.INVALID_HOST_GEOMETRY;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            // When no check matches, the existing result stays as it was; the same item object is
            // returned, not a copy.
            return item;
        }
    }
}
