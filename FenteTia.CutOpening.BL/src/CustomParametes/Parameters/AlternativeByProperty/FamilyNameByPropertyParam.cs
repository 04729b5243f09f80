/*
 * Builds a custom parameter description that exposes and edits an insert's FamilyName property,
 * with the built-in family-name parameter recorded as its Revit counterpart. Reads and writes go
 * through the static delegates below rather than a Revit parameter, since the parameter provider
 * is an empty provider. Elements that are not inserts read as null and ignore writes.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using System;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters.AlternativeByProperty
{
    public class FamilyNameByPropertyParam
    {
        /// <summary>
        /// Fixed identifier that is copied into the parameter description as its Uid.
        /// </summary>
        public static string Uid = "DA2E2A02-161B-4FFF-8AF8-217A00F5C88A";
        public static IParamInfoCustom Construct(DocumentContainer docH)
        {
            var provider = new Common.ValueProviders.Implementations.EmptyValueProvider<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>
            {
                ParameterProvider = new EmptyParameterProvider()
            };
            var p = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString("labelFamilyName", "Family Name"),
                Uid = Uid,
                Source = BimCore.Enums.ParameterSource.PropertyOfElement,
                ValueType = BimCore.Enums.ParameterValueType.String,
                ParamStorageType = Autodesk.Revit.DB.StorageType.String,
                Type = Autodesk.Revit.DB.SpecTypeId.String.Text,
                OriginalBiP = Autodesk.Revit.DB.BuiltInParameter.ALL_MODEL_FAMILY_NAME,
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
        /// Reads FamilyName from the insert; for any non-insert the null-conditional yields null.
        /// </summary>
        private static object GetValue(IBimElement e)
            => (e as IInsert)?.FamilyName;
        /// <summary>
        /// Casts the value to string, so a non-string value throws InvalidCastException, while null
        /// passes and clears FamilyName. Non-insert elements are left unchanged.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert)
            {
                insert.FamilyName = (String)value;
            };
        }
        /// <summary>
        /// Reports true only for IInsert elements.
        /// </summary>
        private static bool IsValidForElement(IBimElement element)
        {
            return (element is IInsert);
        }
    }
}
