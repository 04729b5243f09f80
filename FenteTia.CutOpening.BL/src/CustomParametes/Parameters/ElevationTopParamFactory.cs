/*
 * Builds a global length parameter descriptor for the top elevation of openings. It reads a double
 * from a parameter found by the top-elevation name constant and converts it with the document's
 * length converters. Like the other elevation factories, it assigns no element validity check or
 * property getter and setter. The display Name is passed through CutOpeningMui.GetString while
 * AlternativeNames uses the raw constant split at ';'.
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
    public class ElevationTopParamFactory
    {
        public static string Uid = "3B4DA15C-73FF-4BC1-94B2-83F16E25980A";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var parameterUt = SpecTypeId.Length;

            // The bool passed to ParameterByMultiParameterNamesProvider is false here, as for the
            // other length descriptors, while the text descriptors pass true.
            var param = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameOpeningElevationTop),
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameOpeningElevationTop.SplitByCharToList(';'),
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
                            .ParameterNameOpeningElevationTop, false), true)
            };

            return param;
        }
    }
}
