/*
 * Reports a dimension change when the insert's current width, height or diameter differs from its
 * persisted DTO. The three are checked in that order, and the first mismatch returns a single
 * DimensionChange, so the result holds at most one entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class DimensionChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "D663BDE3-93C5-4930-BB5D-090688820B4A";

        DimensionChangeIdentifier(DocumentContainer docH): base(docH)
        {
            _uid = UID;
        }

        /// <summary>
        /// Returns instance of an dimension change provider/identifier.
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new DimensionChangeIdentifier(docH);
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>(); 
            try
            {
                // check dimensions
                if (!item.Insert.Dimensions.GetWidth().IsDoublesEqual(item.Insert.ElementDto.Dimensions.GetWidth()))
                {
                    // Early return. For example, a width of 200 against 250 gives one
                    // DimensionChange, and height and diameter are never compared.
                    result.Add(AnalysisSubgroup.DimensionChange);
                    return result;
                }

                if (!item.Insert.Dimensions.GetHeight().IsDoublesEqual(item.Insert.ElementDto.Dimensions.GetHeight()))
                {
                    result.Add(AnalysisSubgroup.DimensionChange);
                    return result;
                }

                // Reached only when width and height matched. If all three match, the list stays
                // empty.
                if (!item.Insert.Dimensions.GetDiameter().IsDoublesEqual(item.Insert.ElementDto.Dimensions.GetDiameter()))
                {
                    result.Add(AnalysisSubgroup.DimensionChange);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Every add is followed by a return, so a logged exception always means an empty
                // list.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }

            return result;
        }
    }
}
