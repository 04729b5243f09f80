/*
 * Handles imported interference results whose insert carries imported parameter values. It first
 * makes sure the ParametersManager has collected the available parameters for the insert element's
 * category. It then looks up the parameter wrappers held in _cache under that category id and
 * returns the item when there are none. Exceptions are logged and recorded as an unexpected error.
 */
using System.Reflection;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class ExportedParametersSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly ParametersManager _parameterManager;

    private Dictionary<long, List<IParamInfo>> _cache = new Dictionary<long, List<IParamInfo>>();
    
    internal ExportedParametersSetRule(DocumentContainer docH, ParametersManager parameterManager)
    {
        _docH = docH;
        _parameterManager = parameterManager;
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // Only InterferenceImport items that have an ImportInsert with non-empty
            // ImportParametersValues go further; all others are returned untouched.
            if (item is not InterferenceImport importedItem)
            {
                return item;
            }

            if (importedItem.Insert is not ImportInsert insert)
            {
                return item;
            }

            if (insert.ImportParametersValues.IsEmpty())
            {
                return item;
            }

            // get the necessary parameter wrappers
            long catId = item.Insert.E.Category.Id.IntOrLong();
            // Collection is keyed by the same long category id, so each category is collected once
            // and later inserts of that category skip the call.
            if (!_parameterManager.AvailableParametersByCategories.ContainsKey(catId))
            {
                _parameterManager.CollectAvailableParameters(item.Insert.E.Category);
            }

            _cache.TryGetValue(catId, out var paramsWrappers);

            if (paramsWrappers.IsEmpty())
            {
                return item;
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
