/*
 * Describes the service type as a string shared parameter without element-side accessors.
 * Construct sets no validity check, PropertyValueProvider or PropertyValueSetter, so the value
 * comes only through the string ParameterProvider. ParameterNameServiceType plays three roles:
 * localisation key for Name, source of AlternativeNames, and lookup name for the Revit parameter.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class ServiceTypeParamFactory
  {
    public static string Uid = "59B4949C-30A5-4B69-8E0A-9999B58ADFB4";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // The lookup provider takes the extra true argument, as in the system classification, name
      // and type factories.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameServiceType),
        AlternativeNames = GlobalParametersOpenings.ParameterNameServiceType.SplitByCharToList(),
        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameServiceType, true)),
      };
      return paramInfo;
    }
  }
}
