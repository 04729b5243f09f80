/*
 * Describes the system name as a string shared parameter with no link to element properties.
 * Construct assigns no PropertyValueProvider, PropertyValueSetter or IsParamValidForElement, so
 * the value is read only through the StringByParamValueProvider. ParameterNameSystemName supplies
 * the localised Name key, the alternative names and the lookup name.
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
  public class SystemNameParamFactory
  {
    public static string Uid = "C1EB4860-3840-4072-AF75-B20E0592971C";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // Built with true for the lookup provider, like the service type factory.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameSystemName),
        AlternativeNames = GlobalParametersOpenings.ParameterNameSystemName.SplitByCharToList(),
        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameSystemName, true)),
      };
      return paramInfo;
    }
  }
}
