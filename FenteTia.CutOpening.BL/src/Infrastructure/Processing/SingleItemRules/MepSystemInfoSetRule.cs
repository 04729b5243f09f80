/*
 * Gathers MEP system data from every cutter of an interference result and writes it onto the
 * insert element as four text parameters: system names, system type names, system classifications
 * and service types. For each field, values are collected from cutters whose SystemInfo was
 * filled, and blank entries are removed. The remaining values are sorted with an alphanumeric
 * comparer, and duplicates are dropped before joining with ", ". The SystemInfo values come from
 * MepSystemInfoReadRule, so that reading has to happen first.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.ExtensionMethods;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils;
using FenteTia.Utilities.Comparers;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class MepSystemInfoSetRule : IInterferenceItemProcessing
{
    private readonly DocumentContainer _docH;
    private readonly IParamInfo _markParam;
    private readonly IParamInfo _systemNameParam;
    private readonly IParamInfo _systemTypeParam;
    private readonly IParamInfo _systemClassificationParam;
    private readonly IParamInfo _serviceTypeParam;

    /// <summary>
    /// An alphanumeric comparer orders embedded numbers by value, so "Duct 2" sorts before "Duct
    /// 10"; the false argument is passed as it stands.
    /// </summary>
    private readonly AlphanumComparatorFast<string> _namesSorter = new AlphanumComparatorFast<string>(false);
    
    internal MepSystemInfoSetRule(DocumentContainer docH)
    {
        _docH = docH;
        _systemNameParam = SystemNameParamFactory.Construct(docH);
        _systemTypeParam = SystemTypeParamFactory.Construct(docH);
        _systemClassificationParam = SystemClassificationParamFactory.Construct(docH);
        _serviceTypeParam = ServiceTypeParamFactory.Construct(docH);
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            var cutters = item.GetAllCutters();
            // With no cutters nothing is written, so existing parameter values stay as they were.
            if (cutters.IsEmpty())
            {
                return item;
            }

            var systemNames = new List<string>();
            var systemTypeNames = new List<string>();
            var systemClassificationNames = new List<string>();
            var serviceTypes = new List<string>();

            // collect values
            foreach (var cutter in cutters)
            {
                // Cutters with no SystemInfo, such as non-MEP elements, add nothing to any list.
                if (cutter.SystemInfo != null)
                {
                    // names
                    systemNames.Add(cutter.SystemInfo.SystemName);
                    systemTypeNames.Add(cutter.SystemInfo.SystemTypeName);
                    systemClassificationNames.Add(cutter.SystemInfo.SystemClassification);
                    serviceTypes.Add(cutter.SystemInfo.ServiceType);
                }
            }

            // clear values
            systemNames.RemoveAll(string.IsNullOrWhiteSpace);
            systemTypeNames.RemoveAll(string.IsNullOrWhiteSpace);
            systemClassificationNames.RemoveAll(string.IsNullOrWhiteSpace);
            serviceTypes.RemoveAll(string.IsNullOrWhiteSpace);

            // order names values
            systemNames.Sort(_namesSorter);
            systemTypeNames.Sort(_namesSorter);
            systemClassificationNames.Sort(_namesSorter);
            serviceTypes.Sort(_namesSorter);

            // set the data
            _systemNameParam[item.Insert.E, true, true] = string.Join(", ", systemNames.ToHashSet());
            _systemTypeParam[item.Insert.E, true, true] = string.Join(", ", systemTypeNames.ToHashSet());
            _systemClassificationParam[item.Insert.E, true, true] = string.Join(", ", systemClassificationNames.ToHashSet());
            _serviceTypeParam[item.Insert.E, true, true] = string.Join(", ", serviceTypes.ToHashSet());
        }
        catch (Exception ex)
        {
            Logger.WriteLine(ex);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }
}
