/*
 * Describes the system type as a string shared parameter whose value is reached only through the
 * string ParameterProvider, as Construct wires no element accessors. ParameterNameSystemType is
 * used three ways: as the localisation key for Name, as the text split into AlternativeNames, and
 * as the Revit lookup name.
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
  public class SystemTypeParamFactory
  {
    public static string Uid = "F4565E46-00E5-4E04-8AE9-B13F0C3A8372";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // The lookup passes true, matching the service type and other system factories.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameSystemType),
        AlternativeNames = GlobalParametersOpenings.ParameterNameSystemType.SplitByCharToList(),
        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameSystemType, true)),
      };
      return paramInfo;
    }
  }
}
