/*
 * Builds a global length parameter descriptor for the bottom elevation of openings, reading a
 * double from a parameter found by the bottom-elevation name constant. No IsParamValidForElement,
 * PropertyValueProvider or PropertyValueSetter is assigned, so those members keep whatever
 * ParamInfoCustom defaults to. The display Name goes through CutOpeningMui.GetString.
 * AlternativeNames uses the raw constant passed through SplitByCharToList with ';'.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class ElevationBottomParamFactory
    {
        public static string Uid = "022B1790-E20C-4CE0-A93E-FAE14C16AE25";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var parameterUt = SpecTypeId.Length;

            // Units and both Lenght converters are taken from docH.Doc when this runs, so the
            // descriptor does not pick up later changes to the document's length units.
            var param = new ParamInfoCustom()
            {
                Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameOpeningElevationBottom),
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameOpeningElevationBottom.SplitByCharToList(';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.NumberType,
                ParamStorageType = StorageType.Double,
                Type = parameterUt,
                UT = parameterUt,
                DUT = docH.Doc.GetUnits().GetFormatOptions(parameterUt).GetUnitTypeId(),
                ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(
                    GlobalParametersOpenings
                        .ParameterNameOpeningElevationBottom, false), true)
            };

            return param;
        }
    }
}
