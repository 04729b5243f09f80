/*
 * Builds a custom parameter description that shows a category value for insert elements. Its value
 * comes from a property delegate rather than from a Revit parameter, because the parameter
 * provider is an empty provider. Every insert reports the same localized "Clash" text, and writing
 * the value does nothing.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters.AlternativeByProperty
{
    public class CategoryNameByPropertyParam
    {
        /// <summary>
        /// Fixed identifier that is copied into the parameter description as its Uid.
        /// </summary>
        public static string Uid = "2B7186BB-A295-4A5C-973E-B990B7DC4C87";
        public static IParamInfoCustom Construct(DocumentContainer docH)
        {
            // Empty value provider wrapping an empty parameter provider, so no Revit parameter
            // supplies the value. The delegates below do.
            var provider = new Common.ValueProviders.Implementations.EmptyValueProvider<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>
            {
                ParameterProvider = new EmptyParameterProvider()
            };
            var p = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString("labelTypeName", "Category"),
                Uid = Uid,
                Source = BimCore.Enums.ParameterSource.ObjectParameters,
                ValueType = BimCore.Enums.ParameterValueType.String,
                ParamStorageType = Autodesk.Revit.DB.StorageType.String,
                Type = Autodesk.Revit.DB.SpecTypeId.String.Text,
                OriginalBiP = Autodesk.Revit.DB.BuiltInParameter.ELEM_CATEGORY_PARAM,
                IsParamValidForElement = InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = provider,
            };
            return p;
        }
        /// <summary>
        /// Returns the same localized label for every IInsert, whatever its actual category, and
        /// returns null for any other element.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            if (e is IInsert insert)
            {
                return CutOpeningMui.GetString("labelClash", "Clash");
            };
            return null;
        }
        /// <summary>
        /// Writes are accepted and discarded.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
        }
    }
}
