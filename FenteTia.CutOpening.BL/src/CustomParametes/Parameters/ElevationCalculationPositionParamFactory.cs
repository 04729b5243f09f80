/*
 * Builds a local enum parameter descriptor over CalculationType whose value is fixed and does not
 * depend on the element. Construct lists the enum members once and hands that same list to both
 * Members and the StringAsEnumValueConverter. Both API directions use EmptyValueConverter, so no
 * Revit unit conversion is set up.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using System;
using System.Linq;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    [Obsolete("Bottom, Center and Top possitions are evaluated simultaneously")]
    public class ElevationCalculationPositionParamFactory
    {
        public static string Uid = "A8543795-DC1D-4286-ACF5-E1D1D5C9864D";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            // ToList materializes the members so Members and the converter share one list instance
            // instead of each re-enumerating.
            var members = typeof(CalculationType).GetEnumerationMembers().ToList();

            var parameter = new ParamInfoCustomEnum
            {
                Name = CutOpeningMui.GetString("globalElevationCalculationPosition"),
                Uid = Uid,
                Source = ParameterSource.Local,
                ValueType = ParameterValueType.EnumType,
                EnumType = typeof(CalculationType),
                IsParamValidForElement = InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                Members = members,
                AdditionalInternalConverter =
                    new StringAsEnumValueConverter(typeof(CalculationType), members),
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter()
            };

            return parameter;
        }

        /// <summary>
        /// e is not inspected. Every element, insert or not, reads as WidestGroupSketchPoints.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            return CalculationType.WidestGroupSketchPoints;
        }

        /// <summary>
        /// Both arguments are discarded, so a written value never reaches an element and the next
        /// read still gives WidestGroupSketchPoints.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
        }
    }
}
