/*
 * Exposes an insert's Dimensions.DimensionsType as an enumeration parameter over OpeningSizeType,
 * with a localised caption as its Name. Construct collects the enum members once and hands that
 * one list both to Members and to the string-to-enum converter, so the offered choices and the
 * accepted strings agree. GetValue and SetValue then read and write the enum on the insert.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.Wpf.Extensions.Enums;
using System.Linq;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class OpeningDimensionsTypeParamFactory
  {
    public static string Uid = "9FE6690F-5A00-417A-BB83-588E13395135";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // One list shared by Members and StringAsEnumValueConverter below.
      var sizeTypeMembers = typeof(OpeningSizeType).GetEnumerationMembers().ToList();

      // Unlike the other opening factories, no AlternativeNames or ParameterProvider are set, and
      // the source is SharedParameters rather than RevitShared.
      var paramInfo = new ParamInfoCustomEnum
      {
        Name = CutOpeningMui.GetString("globalCaptionOpeningDimensionsType"),

        Uid = Uid,
        Source = ParameterSource.SharedParameters,
        ValueType = ParameterValueType.Enumeration,
        EnumType = typeof(OpeningSizeType),

        IsParamValidForElement = InsertExtensions.ItemIsInsert,
        PropertyValueProvider = GetValue,
        PropertyValueSetter = SetValue,
        Members = sizeTypeMembers,
        AdditionalInternalConverter = new StringAsEnumValueConverter(typeof(OpeningSizeType), sizeTypeMembers),
        
        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter()
      };
      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      return (e as IInsert)?.Dimensions.DimensionsType;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // Non-insert elements are ignored; a null value throws on the unboxing cast.
      if (e is IInsert element)
        element.Dimensions.DimensionsType = (OpeningSizeType) value;
    }
  }
}
