/*
 * Describes the computed opening height as a length parameter that links an insert's
 * Dimensions.HeightConst to a Revit shared parameter stored as a double. Each Construct call reads
 * the document's length display unit and builds length converters in both directions. GetValue and
 * SetValue, passed in as delegates, move the height between the info and the insert, and only
 * elements accepted by ItemIsInsert qualify.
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
  public class OpeningHeightParamFactory
  {
    public static string Uid = "DCC2E75C-FA03-4E68-8545-4C9AB5410F4C";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // ParameterNameHeightComputed serves as Name, as the source of AlternativeNames and as the
      // lookup name for the Revit parameter. DUT is captured from the project's length format
      // options now, so a units change after this call is not seen.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = GlobalParametersOpenings.ParameterNameHeightComputed,
        AlternativeNames = GlobalParametersOpenings.ParameterNameHeightComputed.SplitByCharToList(),

        Uid = Uid,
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

        ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameHeightComputed)),
      };

      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // Null for a null element or one that is not an IInsert; otherwise the boxed height.
      return (e as IInsert)?.Dimensions.HeightConst;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // Other element types are left untouched; value must unbox to double, so null or a boxed int
      // throws.
      if (e is IInsert element) element.Dimensions.HeightConst = (double) value;
    }
  }
}
