/*
 * Builds a global length parameter descriptor for the center elevation of openings, reading a
 * double from a parameter found by the elevation name constant. It follows the same shape as the
 * bottom and top elevation factories and differs only in the name constant and Uid. No element
 * validity check or property delegates are assigned. The display Name is localized through
 * CutOpeningMui.GetString while AlternativeNames comes from the raw constant.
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
    public class ElevationCenterParamFactory
    {
        public static string Uid = "3D7A51C3-6966-43A1-BD4E-11D74D9C8C42";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var parameterUt = SpecTypeId.Length;

            // Each call creates new converter and provider instances bound to docH.Doc. Two
            // Construct calls on different documents therefore yield descriptors with their own
            // units.
            var param = new ParamInfoCustom()
            {
                Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameOpeningElevation),
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameOpeningElevation.SplitByCharToList(';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.NumberType,
                ParamStorageType = StorageType.Double,
                Type = parameterUt,
                UT = parameterUt,
                DUT = docH.Doc.GetUnits().GetFormatOptions(parameterUt).GetUnitTypeId(),
                ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ParameterProvider =
                    new DoubleByParamValueProvider(
                        new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings
                            .ParameterNameOpeningElevation, false), true),
            };

            return param;
        }
    }
}
