/*
 * Describes the opening level as a string shared parameter, located in Revit through
 * ParameterNameOpeningLevel while its displayed Name comes from a localised caption. Construct
 * builds a ParamInfoCustom with a string value provider and empty converters in both directions.
 * The element-side delegates neither read from nor write to the element.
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
  public class OpeningLevelParamFactory
  {
    public static string Uid = "EAF7E17D-CE46-4377-861F-D497A75B3AAB";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString("globalCaptionOpeningLevel"),
        AlternativeNames = GlobalParametersOpenings.ParameterNameOpeningLevel.SplitByCharToList(),

        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        PropertyValueProvider = GetValue,
        PropertyValueSetter = SetValue,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameOpeningLevel)),
      };
      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // The result is the same for every element, including null.
      return string.Empty;
    }

    /// <summary>
    /// The body is empty, so the assigned value is dropped and the element stays unchanged.
    /// </summary>
    private static void SetValue(IBimElement e, object value)
    {
    }
  }
}
