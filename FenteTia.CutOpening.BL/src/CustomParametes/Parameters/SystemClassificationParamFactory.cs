/*
 * Describes the system classification as a string shared parameter read only through its
 * ParameterProvider, since Construct assigns no element accessors or validity predicate. The
 * constant ParameterNameSystemClassification is both the localisation key for the displayed Name
 * and the name used to find the parameter and split into alternative names. Both API converters
 * are EmptyValueConverter instances.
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
  public class SystemClassificationParamFactory
  {
    public static string Uid = "19B5F81C-2121-414A-861C-D070788EFBA7";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // The extra true argument to the lookup matches the other system factories.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameSystemClassification),
        AlternativeNames = GlobalParametersOpenings.ParameterNameSystemClassification.SplitByCharToList(),
        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameSystemClassification, true)),
      };
      return paramInfo;
    }
  }
}
