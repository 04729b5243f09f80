/*
 * Describes the additional bottom cut offset as a length parameter on inserts. It maps the
 * parameter onto the insert's Dimensions.AdditionalBottomCutOffset through the getter and setter
 * below, and its units come from the document passed to Construct.
 */
using System;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class AdditionalBottomCutOffsetParamFactory
    {
        public static BimCore.Models.Parameters.IParamInfo Construct(DocumentContainer docH)
        {
            // Type and UT are both length, and DUT is the unit the document formats lengths in.
            // Both converters are built from the same document. The configured
            // GlobalParametersOpenings name drives the lookup and is also split into
            // AlternativeNames. Only elements that ItemIsInsert accepts qualify.
            return new BimCore.Models.Parameters.ParamInfoCustom
            {
                Name = CutOpeningMui.GetString("globalCaptionAdditionalBottomCutOffset"),
                AlternativeNames = GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset.SplitByCharToList(),
                Uid = Uid,
                Source = ParameterSource.ExecutiveDocument,
                ValueType = ParameterValueType.LengthOrDimension,
                ParamStorageType = StorageType.Double,
                Type = SpecTypeId.Length,
                UT = SpecTypeId.Length,
                DUT = docH.Doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(),
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),
                IsParamValidForElement = ExtensionMethods.InsertExtensions.ItemIsInsert,
                ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset), true)
            };
        }

        /// <summary>
        /// Fixed identifier that recognises this parameter apart from its localized caption.
        /// </summary>
        public static string Uid = "83220A20-85D6-4A5A-A5E9-FF5CDC6850CA";

        private static object GetValue(IBimElement e)
        {
            // Returns null for any element that is not an IInsert. For an insert, Dimensions is
            // dereferenced with no null check.
            return (e as IInsert)?.Dimensions.AdditionalBottomCutOffset;
        }

        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert)
            {
                // value must be a boxed double. A boxed int throws InvalidCastException and null
                // throws NullReferenceException at the unboxing cast. Elements that are not
                // inserts are left unchanged.
                insert.Dimensions.AdditionalBottomCutOffset = (double)value;
            }
        }
    }
}
