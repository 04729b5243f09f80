/*
 * Builds a global text parameter descriptor for the host name, reading a string from a parameter
 * found by the host name constant. The display Name is passed through CutOpeningMui.GetString
 * while AlternativeNames uses the raw constant with SplitByCharToList and ';'. Values go through
 * EmptyValueConverter in both directions, and no storage type, units, validity check or property
 * delegates are assigned.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class HostNameParamFactory
    {
        public static string Uid = "C734C212-ABA6-4FEB-822E-5E6669A56019";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            // Only Name is localized. Matching by AlternativeNames and by the names provider uses
            // the untranslated constant.
            var param = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString(GlobalParametersOpenings.ParameterNameHost),
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameHost.SplitByCharToList(
                        ';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.TextType,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = new StringByParamValueProvider(
                    new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameHost, true))
            };

            return param;
        }
    }
}
