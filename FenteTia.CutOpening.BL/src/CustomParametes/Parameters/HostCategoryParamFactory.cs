/*
 * Builds a global text parameter descriptor for the host category. It reads a string from a
 * parameter found by the host-category name constant and passes it through EmptyValueConverter in
 * both directions. It sets no storage type, unit members, validity check or property delegates.
 * The Name is the raw constant, not a CutOpeningMui lookup, and docH is not read.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class HostCategoryParamFactory
    {
        public static string Uid = "F02573EF-DC42-4A7D-A2D8-B8DF4CEE53D5";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            // The names provider gets true as its second argument, like the other text
            // descriptors, whereas the length descriptors pass false.
            var param = new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameHostCategory,
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameHostCategory.SplitByCharToList(
                        ';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.TextType,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = new StringByParamValueProvider(
                    new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameHostCategory, true))
            };

            return param;
        }
    }
}
