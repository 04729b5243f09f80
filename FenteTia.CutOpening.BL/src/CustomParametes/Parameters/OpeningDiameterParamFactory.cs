/*
 * Describes the computed opening diameter as a length parameter that ties an insert's
 * Dimensions.DiameterConst to a Revit shared parameter stored as a double. Construct builds one
 * ParamInfoCustom per call from the given document. The private GetValue and SetValue are handed
 * to it as delegates that read and write the model value, and ItemIsInsert decides which elements
 * the info applies to.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.Common.ValueConverter;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Structural;

// ReSharper disable InconsistentNaming

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
  public class OpeningDiameterParamFactory
  {
    public static string Uid = "BE442814-D714-461D-8636-B94BC03CCEBE";

    public static IParamInfo Construct(DocumentContainer docH)
    {
      // ParameterNameDiameterComputed drives Name, AlternativeNames and the Revit lookup together,
      // so changing it moves all three. DUT and both length converters are taken from docH.Doc at
      // this call, so a later change of project units does not reach an info built earlier.
      ParamInfoCustom paramInfo = new ParamInfoCustom
      {
        Name = GlobalParametersOpenings.ParameterNameDiameterComputed,
        AlternativeNames = GlobalParametersOpenings.ParameterNameDiameterComputed.SplitByCharToList(),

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

        ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameDiameterComputed)),
      };

      return paramInfo;
    }

    private static object GetValue(IBimElement e)
    {
      // Yields null when e is null or is not an IInsert.
      return (e as IInsert)?.Dimensions.DiameterConst;
    }

    private static void SetValue(IBimElement e, object value)
    {
      // Elements that are not inserts are skipped silently; value must be a boxed double,
      // otherwise the unboxing cast throws.
      if (e is IInsert element)
        element.Dimensions.DiameterConst = (double)value;
    }
  }
}
