/*
 * Compares the insert's bottom, center and top elevations with those stored in its persisted DTO
 * and reports CutLocationIncorectData on the first mismatch. Each elevation is read from a
 * parameter of the insert element. A value equal to zero is replaced by a result from the
 * ElevationCalculationRule supplied at creation. One Level variable is threaded by ref through the
 * three lookups, so a level the calculator assigns in one call is visible to the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class ElevationChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "B1774DC6-BEE0-4F91-BEE4-43D4F7412762";

        private readonly ElevationParameters _elevationParameters;
        private ElevationCalculationRule _elevationCalculator;

        ElevationChangeIdentifier(DocumentContainer docH, ElevationCalculationRule elevationCalculator) : base(docH)
        {
            _uid = UID;
            // Default parameter set for this document, which supplies the bottom, center and top
            // elevation parameters.
            _elevationParameters = ElevationParameters.CreateDefault(docH);
            _elevationCalculator = elevationCalculator;
        }

        /// <summary>
        /// Returns instance of an elevation change provider/identifier.
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH, ElevationCalculationRule elevationCalculator)
        {
            return new ElevationChangeIdentifier(docH, elevationCalculator);
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {             

                // Starts as null and is passed by ref, so the calculator may assign it and later
                // positions receive that value.
                Level level = null;
                // Bottom is checked first. A mismatch here ends the method without reading center
                // or top.
                if (!CheckElevation(item, ref level, _elevationParameters.BottomParam, CalculationType.BottomElevation).
                    IsDoublesEqual(item.Insert.ElementDto.ElevationInfo.ElevationBottom))
                {
                    result.Add(AnalysisSubgroup.CutLocationIncorectData);
                    return result;
                }

                // Center is reached only when bottom matched.
                if (!CheckElevation(item, ref level, _elevationParameters.CenterParam, CalculationType.CenterElevation).
                    IsDoublesEqual(item.Insert.ElementDto.ElevationInfo.ElevationCenter))
                {
                    result.Add(AnalysisSubgroup.CutLocationIncorectData);
                    return result;
                }

                // Top is checked last. When all three match, the result stays empty.
                if (!CheckElevation(item, ref level, _elevationParameters.TopParam, CalculationType.TopElevation).
                    IsDoublesEqual(item.Insert.ElementDto.ElevationInfo.ElevationTop))
                {
                    result.Add(AnalysisSubgroup.CutLocationIncorectData);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Every add is followed by a return, so a logged exception always leaves an empty
                // list.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            return result;
        }

        double CheckElevation(IInterferenceResult item, ref Level level, IParamInfo elevationParam, CalculationType position)
        {
            // The cast needs the indexer to yield a boxed double. A null or any other type throws,
            // and Provide logs the exception.
            var elevation = (double)elevationParam[item.Insert.E, true, true];
            // Zero triggers the fallback. For example, a bottom parameter of 0 makes the
            // calculator compute the bottom elevation, while a reading of 1200 is returned as
            // read.
            if (elevation.IsDoublesEqual(0))
            {
                elevation = _elevationCalculator.CalculateElevation(item, ref level, position);
            }
            return elevation;
        }
    }
}
