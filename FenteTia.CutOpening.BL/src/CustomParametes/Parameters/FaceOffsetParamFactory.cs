/*
 * Builds the descriptor for a face-offset length parameter on inserts. It is bound both to a
 * double read from a Revit parameter found by the face-offset name constant and to the insert's
 * Dimensions.FaceOffset property. Construct takes the document's length format options and Lenght
 * converters from docH.Doc. GetValue and SetValue are passed to the descriptor as delegates, and
 * IsParamValidForElement limits it to items InsertExtensions.ItemIsInsert accepts.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class FaceOffsetParamFactory
    {
        /// <summary>
        /// Not readonly; Construct copies whatever value it holds at call time into the descriptor.
        /// </summary>
        public static string Uid = "FB80BC08-D767-4DDB-A44A-1439B0256ED4";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var parameterUt = SpecTypeId.Length;

            // Name and AlternativeNames use the raw constant with no CutOpeningMui lookup, unlike
            // the elevation descriptors.
            var param = new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameFaceOffset,
                AlternativeNames =
                    GlobalParametersOpenings.ParameterNameFaceOffset.SplitByCharToList(';'),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.NumberType,
                ParamStorageType = StorageType.Double,
                Type = parameterUt,
                UT = parameterUt,
                DUT = docH.Doc.GetUnits().GetFormatOptions(parameterUt).GetUnitTypeId(),
                IsParamValidForElement = InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),
                ParameterProvider =
                    new DoubleByParamValueProvider(
                        new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameFaceOffset, false), true)
            };

            return param;
        }

        /// <summary>
        /// Null for non-inserts; for an insert, Dimensions.FaceOffset boxed as an object.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            return (e as IInsert)?.Dimensions.FaceOffset;
        }

        /// <summary>
        /// Non-inserts are ignored. value must be a boxed double, since unboxing null or a boxed
        /// int such as 0 throws instead of converting.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert) insert.Dimensions.FaceOffset = (double)value;
        }
    }
}
