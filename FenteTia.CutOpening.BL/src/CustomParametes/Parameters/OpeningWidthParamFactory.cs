/*
 * Describes the computed opening width as a length parameter that maps an insert's
 * Dimensions.WidthConst onto a Revit shared parameter stored as a double. Construct builds one
 * ParamInfoCustom per call, taking the display unit and both length converters from the given
 * document. GetValue and SetValue are supplied as delegates for the model side, and ItemIsInsert
 * restricts the info to inserts.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Structural;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class OpeningWidthParamFactory
  {
    public static string UID = "2E9E33F4-8326-482E-A0D4-6ABCA253E9E5";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // ParameterNameWidthComputed provides the Name, the AlternativeNames and the lookup name for
      // the Revit parameter alike. DUT reflects the project's length format at the moment of this
      // call, so an info built earlier keeps the old unit after a units change.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = GlobalParametersOpenings.ParameterNameWidthComputed,
        AlternativeNames = GlobalParametersOpenings.ParameterNameWidthComputed.SplitByCharToList(),

        Uid = UID,
        Source = ParameterSource.RevitShared,
        ValueType = ParameterValueType.RealNumber,

        ParamStorageType = StorageType.Double,
        Type = SpecTypeId.Length,
        UT = SpecTypeId.Length,
        DUT = docH.Doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(),

        IsParamValidForElement = InsertExtensions.ItemIsInsert,
        PropertyValueProvider = GetValue,
        PropertyValueSetter = SetValue,

        ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
        ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),

        ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameWidthComputed)),
      };

      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // Yields null when e is null or is not an IInsert.
      return (e as IInsert)?.Dimensions.WidthConst;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // Elements that are not inserts are skipped; value must be a boxed double, otherwise the
      // cast throws.
      if (e is IInsert element)
        element.Dimensions.WidthConst = (double) value;
    }
  }
}
