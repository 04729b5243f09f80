/*
 * Builds the descriptor for a computed-depth length parameter on inserts. It links that parameter
 * to two sources: a double read from a Revit parameter found by the depth name constant, and the
 * insert's own Dimensions.Depth property. Construct reads the document's length format options and
 * builds both length converters from docH.Doc, so docH must carry a document. GetValue and
 * SetValue are not called here; they are handed to the descriptor as delegates.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class DepthParamFactory
    {
        /// <summary>
        /// Not readonly; its value at the moment Construct runs is what gets copied into the
        /// descriptor's Uid.
        /// </summary>
        public static string Uid = "B2A07391-5E36-492A-8393-FE240C111708";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var parameterUt = SpecTypeId.Length;

            // DUT is read from the document's current format options for Length, so it reflects
            // the units at build time; a descriptor built earlier keeps the older unit.
            var param = new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameDepthComputed,
                AlternativeNames = GlobalParametersOpenings.ParameterNameDepthComputed.SplitByCharToList(';'),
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
                        new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameDepthComputed, false), true)
            };

            return param;
        }

        /// <summary>
        /// Returns null for any element that is not an IInsert; for an insert it returns
        /// Dimensions.Depth boxed as an object.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            return (e as IInsert)?.Dimensions.Depth;
        }

        /// <summary>
        /// Elements that are not IInsert are ignored. For an insert, value must be a boxed double:
        /// the unboxing cast throws for null or for a boxed int such as 5 rather than converting it
        /// to 5.0.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert) insert.Dimensions.Depth = (double)value;
        }
    }
}
