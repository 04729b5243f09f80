/*
 * Builds a global text parameter descriptor for fire rating that reads a string from a parameter
 * found by the fire-rating name constant. Both API converters are EmptyValueConverter, so values
 * pass through without unit handling. Unlike the length descriptors, the names provider receives
 * true as its second argument, and no storage type, unit members, validity check or property
 * delegates are assigned.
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
    public class FireRatingParamFactory
    {
        public static string Uid = "13FA286B-794F-44F6-BD69-5A76C45EEBF0";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            // The StringByParamValueProvider wraps the names provider directly with no extra flag,
            // unlike the double providers, which take a second true.
            var param = new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameFireRating,
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameFireRating.SplitByCharToList(';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.TextType,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = new StringByParamValueProvider(
                    new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameFireRating, true))
            };

            return param;
        }
    }
}
