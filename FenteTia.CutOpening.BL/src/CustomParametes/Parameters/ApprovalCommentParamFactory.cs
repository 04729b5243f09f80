/*
 * Describes the approval comment as a text parameter on inserts. It binds the parameter to the
 * insert's ApprovalInfo.ApprovedComment string through the getter and setter below.
 */
using System;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class ApprovalCommentParamFactory
    {
        public static IParamInfo Construct(DocumentContainer docH)
        {
            // Unlike the length parameters, Name is the raw GlobalParametersOpenings name rather
            // than a localized caption, and no unit fields are set. Values pass through
            // EmptyValueConverter instances in both directions. The element's parameter is found
            // by that same name through a StringByParamValueProvider, and only elements accepted
            // by ItemIsInsert qualify.
            return new ParamInfoCustom
            {
                Name = GlobalParametersOpenings.ParameterNameApprovalComment,
                AlternativeNames = GlobalParametersOpenings.ParameterNameApprovalComment.SplitByCharToList(),
                Uid = Uid,
                Source = ParameterSource.ExecutiveDocument,
                ValueType = ParameterValueType.Text,
                ParamStorageType = StorageType.String,
                IsParamValidForElement = ExtensionMethods.InsertExtensions.ItemIsInsert,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(GlobalParametersOpenings.ParameterNameApprovalComment))
            };
        }

        /// <summary>
        /// Also yielded by GetApprovalParametersUids, which lets callers recognise approval
        /// parameters by this value without constructing them.
        /// </summary>
        public static string Uid = "32269D16-DAF3-4CC6-AC07-663D29860F64";

        private static object GetValue(IBimElement e)
        {
            // Null for non-inserts. ApprovalInfo is dereferenced without a null check.
            return (e as IInsert)?.ApprovalInfo.ApprovedComment;
        }

        private static void SetValue(IBimElement e, object value)
        {
            if (e is IInsert insert)
            {
                // A null value casts to a null string. Any non-string object throws
                // InvalidCastException. Elements that are not inserts are ignored.
                insert.ApprovalInfo.ApprovedComment = (string)value;
            }
        }
    }
}
