/*
 * Describes whether the approval comment is shown, as a yes/no parameter stored as an integer on
 * inserts. It maps the parameter onto the insert's ApprovalInfo.ApprovalCommentVisible flag
 * through the getter and setter below.
 */
using System;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Integer;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class ApprovalCommentVisibleParamFactory
    {
        public static IParamInfo Construct(DocumentContainer docH)
        {
            // ValueType is Bool while storage is Integer. Values read from the API pass through
            // IntAsBoolValueConverter, and values written pass through BoolAsIntValueConverter.
            // The element's parameter is found by the configured name through an
            // IntegerByParamValueProvider, and only elements accepted by ItemIsInsert qualify.
            return new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameApprovalCommentVisible,
                AlternativeNames = GlobalParametersOpenings.ParameterNameApprovalCommentVisible.SplitByCharToList(),
                Uid = Uid,
                Source = ParameterSource.ExecutiveDocument,
                ValueType = ParameterValueType.Bool,
                ParamStorageType = StorageType.Integer,
                IsParamValidForElement = ExtensionMethods.InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = new IntAsBoolValueConverter(),
                ValueConverterToApi = new BoolAsIntValueConverter(),
                ParameterProvider = new IntegerByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameApprovalCommentVisible))
            };
        }

        /// <summary>
        /// Listed by GetApprovalParametersUids alongside the other approval identifiers.
        /// </summary>
        public static string Uid = "E10977DF-7D3E-4E17-A5D2-413E224C620C";

        private static object GetValue(IBimElement e)
        {
            // Null when the element is not an IInsert. ApprovalInfo is read without a null check.
            return (e as IInsert)?.ApprovalInfo.ApprovalCommentVisible;
        }

        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert)
            {
                // The setter expects a boxed int, not a bool. A value of 1 gives true, while 0, 2
                // or -1 all give false. A boxed bool or null throws at the cast.
                insert.ApprovalInfo.ApprovalCommentVisible = (int)value == 1;
            }
        }
    }
}
