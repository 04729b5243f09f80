/*
 * Reports an identity-data change for an approved opening when parameter values stored at export
 * differ from the values now on the opening element. Provide first checks approval parameters
 * taken from the cutting element's copy list, but only when the configuration keeps approval
 * parameters. If nothing was found, it then checks the remaining exported parameters. Both groups
 * go through IsAnyParamInfoValueDifferentFromCurrent, which stops at the first differing value, so
 * the result is either empty or holds one IdentityDataParameterValue.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ParametetValuesChanges;

public class ParameterValuePairChangeProvider : IPairChangesProvider
{

    #region props

    private CoBimCoreManager _docH { get; set; }
    /// <summary>
    /// Names of dimension parameters, which are excluded from the second comparison.
    /// </summary>
    private List<string> _reservedDimensionsNames { get; set; }
    /// <summary>
    /// Built-in parameters that are not compared while the pair's state is Add.
    /// </summary>
    private readonly List<BuiltInParameter> _reservedBuiltInParamsForPrimaryXmlCheck;
    private readonly ConfigurationVM _config;

    #endregion

    #region constructor

    public ParameterValuePairChangeProvider(CoBimCoreManager docH, ConfigurationVM config)
    {
        _docH = docH;
        _config = config;
        _reservedDimensionsNames = GlobalParametersOpenings.GetReservedDimensionsNames();
        _reservedBuiltInParamsForPrimaryXmlCheck = new()
        {
            BuiltInParameter.ALL_MODEL_MARK,
            BuiltInParameter.ALL_MODEL_MARK,
            BuiltInParameter.ELEM_FAMILY_PARAM
        };
    }

    #endregion

    #region methods

    /// <inheritdoc />
    public List<ElementChangeType> Provide(ElementPair item)
    {
        var res = new List<ElementChangeType>();
        try
        {
            // Only approved openings that still have an original pair and exported parameter
            // values are compared; anything else, or any exception, yields an empty list.
            if (item.OpeningStatus == OpeningType.Approved && item.OriginalPair != null &&
                !item.ParameterFromExportedOpeningsXml.IsNullOrEmptyIList())
            {
                if (!_config.MainSettings.ClearApprovalParameters)
                {
                    //// 1.1 Проверяем те параметры которые отвечают за заполнения инфо с компани окна
                    //// ASM-HEAD-OPENING-JOIN-STATUS
                    //// ASM-HEAD-OPENING-CUT-STATUS
                    var approvalParameters = item.CuttingElement.ParametersForCopy.FindAll(pi =>
                        ExportedOpeningApproval.ApprovalParameterNames.Any(ap => ap == pi.Name));
                    if (!approvalParameters.IsNullOrEmptyIList() &&
                        IsAnyParamInfoValueDifferentFromCurrent(item, approvalParameters))
                    {
                        res.Add(ElementChangeType.IdentityDataParameterValue);
                    }
                }
                //// 3.2 Проверяем остальные параметры , которые не включены в зарезервированные для заполнения параметры механического оснащения  
                if (res.IsNullOrEmptyIList())
                {
                    // Exported parameters are kept only if they are neither dimension names nor
                    // names in the cutting element's copy list, so the approval parameters checked
                    // above are not compared again here.
                    var parameters = item.ParameterFromExportedOpeningsXml.FindAll(x =>
                        !_reservedDimensionsNames.Any(name => name == x.Name) &&
                        !item.CuttingElement.ParametersForCopy.Any(p => p.Name == x.Name));
                    if (!parameters.IsNullOrEmptyIList() && IsAnyParamInfoValueDifferentFromCurrent(item, parameters))
                    {
                        res.Add(ElementChangeType.IdentityDataParameterValue);
                    }
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
        return res;
    }


    /// <summary>
    /// Returns true at the first parameter whose exported ApiValue differs from the current string
    /// value on the opening element. Parameters not found on the element, or whose value cannot be
    /// read, are passed over, and false comes back when none differ.
    /// </summary>
    private bool IsAnyParamInfoValueDifferentFromCurrent(ElementPair item, List<ParameterInfo> approvalParameters)
    {

        try
        {
            foreach (var pi in approvalParameters)
            {

                // When the pair state is Add, the mark and family parameters are skipped; in every
                // other state all given parameters are compared.
                if (item.PairStateType != ElementChangeType.Add ||
                    !_reservedBuiltInParamsForPrimaryXmlCheck.Any(x => x == pi.BuiltinParam))
                {
                    var param = ExportedOpeningApproval.GetParameter(item.oElement, pi, "##");
                    if (param != null)
                    {
                        try
                        {
                            var innerRawValue = ParameterUtilsAc.GetParameterValueString(param, true);
                            // An exported value against a blank current value is a change. The
                            // next test compares exact strings, so "A1" against "a1", or a null
                            // exported value against an empty current one, also counts as
                            // different.
                            if (!string.IsNullOrWhiteSpace(pi.ApiValue) && string.IsNullOrWhiteSpace(innerRawValue))
                            {
                                return true;
                            }

                            if (pi.ApiValue != innerRawValue)
                            {
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                            //ignored
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }

        return false;
    }

    #endregion

}
