/*
 * Builds the description of the "inserted by" string parameter, which is read from real Revit
 * parameters instead of a property delegate. The same name constant serves three purposes: it is
 * the localization key for the display name, which falls back to an empty string; it is split on
 * ';' into alternative names, so "A;B" becomes ["A", "B"]; and it is handed to the multi-name
 * parameter provider that StringByParamValueProvider wraps to read the value.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class UserNameParamFactory
    {
        /// <summary>
        /// Fixed identifier that is copied into the parameter description as its Uid.
        /// </summary>
        public static string Uid = "681CFD83-A58C-4D86-83DD-036D88CFDD7A";
        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString(
                GlobalParametersOpenings.ParameterNameInsertedBy, ""),
                AlternativeNames = StringUtils.SplitByCharToList(
                GlobalParametersOpenings.ParameterNameInsertedBy, ';'),
                Uid = Uid,
                Source = BimCore.Enums.ParameterSource.ObjectParameters,
                ValueType = BimCore.Enums.ParameterValueType.String,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = new StringByParamValueProvider(
                     new ParameterByMultiParameterNamesProvider(
                        GlobalParametersOpenings.ParameterNameInsertedBy, false)),
            };
            return p;

        }
    }
}
