/*
 * Exposes an insert's Shape as an enumeration parameter over OpeningShape, held in Revit as a
 * shared parameter and read through a string value provider. Construct builds the enum member list
 * once and gives it both to Members and to StringAsEnumValueConverter, so the offered choices and
 * the converted strings come from one source. The provider finds the Revit parameter through
 * ParameterNameOpeningShape. GetValue and SetValue carry the enum between the info and the insert.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Enums;
using System.Linq;
using FenteTia.CutOpening.Structural;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class OpeningShapeParamFactory
  {
    public static string Uid = "E8567DB7-0E8C-4275-A625-1766F9B34443";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // Shared by Members and the converter, so both see the same members in the same order.
      var shapeMembers = typeof(OpeningShape).GetEnumerationMembers().ToList();

      var paramInfo = new ParamInfoCustomEnum
      {
        Name = CutOpeningMui.GetString("globalCaptionOpeningShape"),
        AlternativeNames = GlobalParametersOpenings.ParameterNameOpeningShape.SplitByCharToList(),

        Uid = Uid,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.Enumeration,
        EnumType = typeof(OpeningShape),

        IsParamValidForElement = InsertExtensions.ItemIsInsert,
        PropertyValueProvider = GetValue,
        PropertyValueSetter = SetValue,
        Members = shapeMembers,
        AdditionalInternalConverter = new StringAsEnumValueConverter(typeof(OpeningShape), shapeMembers),

        ValueConverterFromApi = new EmptyValueConverter(),
        ValueConverterToApi = new EmptyValueConverter(),
        ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameOpeningShape)),
      };
      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // Null for non-inserts; otherwise the boxed shape.
      return (e as IInsert)?.Shape;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // Other elements are ignored; a null value throws on unboxing.
      if (e is IInsert element)
        element.Shape = (OpeningShape) value;
    }
  }
}
