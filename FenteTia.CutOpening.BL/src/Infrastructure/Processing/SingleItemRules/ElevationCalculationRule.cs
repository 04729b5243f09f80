/*
 * Computes the bottom, center and top elevations of an insert element and stores each one both on
 * the item's ElevationInfo and in the matching elevation parameter. It then records the name of
 * the level that was used. The code for each position comes from the insert's elevation system
 * through GetElevationCalculationCode and is passed with the insert element to
 * CalculateElevations. The level is resolved by the InterferenceResultLevelProvider and shared
 * across the three calls by reference.
 */
using System.Reflection;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.LoggingUtility;
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using FenteTia.BimCore.Models.Parameters;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class ElevationCalculationRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly ElevationParameters _elevationParams;
    private readonly InterferenceResultLevelProvider _levelProvider;
    private readonly IParamInfo _insertLevelParam;

    public ElevationCalculationRule(DocumentContainer docH, InterferenceResultLevelProvider levelProvider)
    {
        _docH = docH;
        _elevationParams = ElevationParameters.CreateDefault(docH);
        _insertLevelParam = OpeningLevelParamFactory.Construct(docH);
        _levelProvider = levelProvider;
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // An insert without an element is only logged and returned; its AnalysisResult is not
            // changed.
            if (!item.Insert.HasElement())
            {
                Logger.WriteLine("Elevation calculation set rule called for empty insert", MethodBase.GetCurrentMethod(), item);
                return item;
            }

            // Starts as null so that the first CalculateElevation call asks the level provider;
            // the later calls reuse the level it found.
            Level lvl = null;

            double elevation = CalculateElevation(item, ref lvl, CalculationType.Bottom);
            item.Insert.ElevationInfo.ElevationBottom = elevation;
            _elevationParams.BottomParam[item.Insert.E, true, true] = elevation;

            elevation = CalculateElevation(item, ref lvl, CalculationType.Center);
            item.Insert.ElevationInfo.ElevationCenter = elevation;
            _elevationParams.CenterParam[item.Insert.E, true, true] = elevation;

            elevation = CalculateElevation(item, ref lvl, CalculationType.Top);
            item.Insert.ElevationInfo.ElevationTop = elevation;
            _elevationParams.TopParam[item.Insert.E, true, true] = elevation;

            // No level parameter is written when the provider yielded no level.
            if (lvl != null)
            {
                _insertLevelParam[item.Insert.E, true, true] = lvl.Name;
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }

    public double CalculateElevation(IInterferenceResult item, ref Level level, CalculationType position)
    {
        // If the provider returns null, the next call asks again, because level is still null.
        if (level == null)
        {
            level = _levelProvider.GetLevel(item);
        }

        return CalculateElevations.CalculateElevationss(
            item.Insert.ElevationInfo.ElevationSystem.GetElevationCalculationCode(position),
            new List<Element>() { item.Insert.E }, string.Empty, _docH.UiApp, false, level);
    }
}

public static class ElevationCalculationExtensions
{
    /// <summary>
    /// Builds a code from the upper-cased first letter of the system name, or "LA" for LevelAbove,
    /// followed by the upper-cased first letter of the position name. For example, LevelAbove with
    /// Bottom gives "LA" + "B" = "LAB", and LevelAbove with Top gives "LAT". A value not defined in
    /// either enum makes Enum.GetName return null, and the Substring call then throws.
    /// </summary>
    public static string GetElevationCalculationCode(this CalculationSystem type, CalculationType position)
    {
        string systemCode = Enum.GetName(typeof(CalculationSystem), type).Substring(0, 1).ToUpper();
        if (type == CalculationSystem.LevelAbove)
        {
            systemCode = "LA";
        }

        return $"{systemCode}{Enum.GetName(typeof(CalculationType), position).Substring(0, 1).ToUpper()}";
    }
}
