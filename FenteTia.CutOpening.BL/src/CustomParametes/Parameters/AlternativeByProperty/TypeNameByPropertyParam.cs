/*
 * Builds a custom parameter description that exposes and edits an insert's TypeName property, with
 * the built-in type-name parameter recorded as its Revit counterpart. The value flows through the
 * GetValue and SetValue delegates, because the parameter provider is an empty provider. Elements
 * that are not inserts read as null and ignore writes.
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
    public class TypeNameByPropertyParam
    {
        /// <summary>
        /// Fixed identifier that is copied into the parameter description as its Uid.
        /// </summary>
        public static string Uid = "F5AE68A1-6474-491B-A7EA-AA27D220E8FB";
        public static IParamInfoCustom Construct(DocumentContainer docH)
        {
            var provider = new Common.ValueProviders.Implementations.EmptyValueProvider<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>
            {
                ParameterProvider = new EmptyParameterProvider()
            };
            var p = new ParamInfoCustom
            {
                Name = CutOpeningMui.GetString("labelTypeName", "Type Name"),
                Uid = Uid,
                Source = BimCore.Enums.ParameterSource.PropertyOfElement,
                ValueType = BimCore.Enums.ParameterValueType.String,
                ParamStorageType = Autodesk.Revit.DB.StorageType.String,
                Type = Autodesk.Revit.DB.SpecTypeId.String.Text,
                OriginalBiP = Autodesk.Revit.DB.BuiltInParameter.ALL_MODEL_TYPE_NAME,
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
        /// Reads TypeName from the insert and returns null for elements that are not inserts.
        /// </summary>
        private static object GetValue(IBimElement e)
            => (e as IInsert)?.TypeName;
        /// <summary>
        /// A non-string value throws InvalidCastException on the cast, and null sets TypeName to
        /// null. Elements that are not inserts are skipped.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert)
            {
                insert.TypeName = (String)value;
            };
        }
    }
}
