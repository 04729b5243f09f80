/*
 * Decides by reflection whether a parameter description counts as an importable opening parameter,
 * rejecting reserved dimension names and a fixed set of built-in parameters. Instances come only
 * from Create, which fills both exclusion lists, and Belongs then reads properties named BiP,
 * Name, BiPG and Source from any class.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Enums;
using FenteTia.CutOpening.Structural;
using Autodesk.Revit.DB;
using ParameterSource = FenteTia.BimCore.Enums.ParameterSource;

namespace FenteTia.CutOpening.BL;

public class ImportExcludedParametersInverseFilter
{
    private List<string> _parameterNames;
    private List<BuiltInParameter> _builtInParamIds;

    private ImportExcludedParametersInverseFilter()
    {
        // Names in this list are rejected even when every other condition in Belongs holds.
        _parameterNames = GlobalParametersOpenings.GetReservedDimensionsNames();
        _builtInParamIds = new List<BuiltInParameter>()
        {
            (BuiltInParameter)(-1001203),
            (BuiltInParameter)(-1001203),
            (BuiltInParameter)(-1002053),
        };
    }

    public bool Belongs<T>(T paramInfo) where T : class
    {
        if (paramInfo == null)
        {
            return false;
        }
        
        // The nullable cast gives null when the property is absent or holds another type.
        var biPInfo = paramInfo.GetType().GetProperty("BiP")?.GetValue(paramInfo) as BuiltInParameter?;
        var nameInfo = paramInfo.GetType().GetProperty("Name")?.GetValue(paramInfo) as string;
        var groupInfo = paramInfo.GetType().GetProperty("BiPG")?.GetValue(paramInfo) as ForgeTypeId;
        var sourceInfo = (ParameterSource)paramInfo.GetType().GetProperty("Source")?.GetValue(paramInfo);

        // A null BiP or an empty Name fails the test; a parameter passes only if it is in neither
        // exclusion list, sits in the Identity Data group and its source is an instance.
        var isOpeningParameter = biPInfo.HasValue &&
                                 !_builtInParamIds.Contains(biPInfo.Value) &&
                                 !string.IsNullOrEmpty(nameInfo) &&
                                 !_parameterNames.Contains(nameInfo) &&
                                 groupInfo == GroupTypeId.IdentityData &&
                                 sourceInfo.IsInstance();
        return isOpeningParameter;
    }

    /// <summary>
    /// This is the only way to build the filter, because the constructor is private.
    /// </summary>
    public static ImportExcludedParametersInverseFilter Create()
    {
        return new ImportExcludedParametersInverseFilter();
    }
}
