/*
 * Reports a single InsulationThicknesWasChanged when any cutter of the item has an insulation
 * thickness that differs from the one in its persisted DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class InsulationChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "482AA836-24F2-41D7-8576-566CEDCA8DDB";

        InsulationChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }

        /// <summary>
        /// Returns instance of <see cref="InsulationChangeIdentifier"/>
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new InsulationChangeIdentifier(docH);
        }

        /// <summary>
        /// Checks for insulation change
        /// </summary>
        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {
                // Any stops at the first differing cutter, so one entry results however many
                // differ, and an item with no cutters yields none. For example, current
                // thicknesses 20 and 30 against stored 20 and 25 give one entry.
                if (item.GetAllCutters().Any(x => !x.InsulationThickness.IsDoublesEqual(x.ElementDto.InsulationThickness)))
                {
                    result.Add(AnalysisSubgroup.InsulationThicknesWasChanged);
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised while reading a cutter are logged and leave the list empty.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            return result;
        }
    }
}
