/*
 * Copies the host's fire rating into the fire-rating parameter of the insert as a string. The
 * value comes from the built-in DOOR_FIRE_RATING parameter on the host instance or its type. Hosts
 * without that parameter leave the insert unchanged, and errors are logged and recorded as an
 * unexpected error.
 */
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class FireRatingSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _fireRatingParam;
    
    internal FireRatingSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _fireRatingParam = FireRatingParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            var fr_par = item.Host.E.GetParameter_InstanceOrType(BuiltInParameter.DOOR_FIRE_RATING);
            if (fr_par != null)
            {
                // The indexer receives the insert itself rather than its element, unlike the
                // element-based writes in most of the other rules.
                _fireRatingParam[item.Insert, true, true] = fr_par.AsString();
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
