/*
 * Links an insert's Marking text to a Revit shared string parameter found through
 * ParameterNameOpeningMark, with a localised caption as its Name. Construct returns a
 * ParamInfoCustom that ItemIsInsert limits to inserts, and both API converters are
 * EmptyValueConverter instances. GetValue and SetValue carry the string between that info and the
 * insert.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.Utilities;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Structural;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class OpeningMarkParamFactory
  {
    public static string Uid = "7B9C68F2-1321-4286-B496-9E82A675BA08";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = CutOpeningMui.GetString("globalCaptionMarking"),
        AlternativeNames = GlobalParametersOpenings.ParameterNameOpeningMark.SplitByCharToList(),

        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.String,

        IsParamValidForElement = InsertExtensions.ItemIsInsert,
        PropertyValueProvider = GetValue,
        PropertyValueSetter = SetValue,

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),

        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameOpeningMark)),
      };
      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // Null when e is not an IInsert; a null Marking is also passed on as null.
      return (e as IInsert)?.Marking;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // A null value is stored as a null Marking, while a value of any other non-string type
      // throws InvalidCastException.
      if (e is IInsert element) element.Marking = (string) value;
    }
  }
}
