/*
 * Builds a local enum parameter descriptor over CalculationSystem that reads and writes
 * ElevationInfo.ElevationSystem on inserts. The member list from GetEnumerationMembers is
 * materialized once and shared by Members and the StringAsEnumValueConverter. Both API converters
 * are EmptyValueConverter instances, so, unlike the length descriptors, no document units are
 * involved.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using System.Linq;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class ElevationCalculationSystemParamFactory
    {
        public static string Uid = "B734B27A-B36D-4636-8C02-FE268985F01C";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var members = typeof(CalculationSystem).GetEnumerationMembers().ToList();

            var parameter = new ParamInfoCustomEnum
            {
                Name = CutOpeningMui.GetString("globalElevationCalculationType"),
                Uid = Uid,
                Source = ParameterSource.Local,
                ValueType = ParameterValueType.EnumType,
                EnumType = typeof(CalculationSystem),
                IsParamValidForElement = InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                Members = members,
                AdditionalInternalConverter =
                    new StringAsEnumValueConverter(typeof(CalculationSystem), members),
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter()
            };

            return parameter;
        }

        /// <summary>
        /// Null for non-inserts. For an insert, it returns the current ElevationSystem boxed as a
        /// CalculationSystem.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            return (e as IInsert)?.ElevationInfo.ElevationSystem;
        }

        /// <summary>
        /// Only IInsert elements are written. value must be a boxed CalculationSystem or its
        /// underlying integral type, because the unboxing cast throws for null or for a boxed
        /// string such as a member name.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert) insert.ElevationInfo.ElevationSystem = (CalculationSystem)value;
        }
    }
}
