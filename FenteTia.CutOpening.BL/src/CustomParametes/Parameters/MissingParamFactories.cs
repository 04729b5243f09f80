using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters.ParameterValues;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Double;
using FenteTia.BimCore.Services.Parameters.ParameterValues.Integer;
using FenteTia.BimCore.Services.Parameters.ParameterValues.String;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    // The parameter factories that the rules, the registry (AdditionalCalculatedParametersProvider) and the
    // approval reader name but that have no file: built as their neighbours are, each on its model parameter of
    // GlobalParametersOpenings.

    internal static class ParamFactoryParts
    {
        internal static ParamInfoCustom Length(DocumentContainer docH, string name, string uid) => new ParamInfoCustom
        {
            Name = name.SplitByCharToList()[0],
            AlternativeNames = name.SplitByCharToList(),
            Uid = uid,
            Source = ParameterSource.ExecutiveDocument,
            ValueType = ParameterValueType.LengthOrDimension,
            ParamStorageType = StorageType.Double,
            Type = SpecTypeId.Length,
            UT = SpecTypeId.Length,
            DUT = docH.Doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(),
            IsParamValidForElement = InsertExtensions.ItemIsInsert,
            ValueConverterFromApi = FromApiValueConverter.ConstructLenghtConverter(docH.Doc),
            ValueConverterToApi = ToApiValueConverter.ConstructLenghtConverter(docH.Doc),
            ParameterProvider = new DoubleByParamValueProvider(new ParameterByMultiParameterNamesProvider(name), true)
        };

        internal static ParamInfoCustom Text(string name, string uid) => new ParamInfoCustom
        {
            Name = name.SplitByCharToList()[0],
            AlternativeNames = name.SplitByCharToList(),
            Uid = uid,
            Source = ParameterSource.ExecutiveDocument,
            ValueType = ParameterValueType.String,
            ParamStorageType = StorageType.String,
            Type = SpecTypeId.String.Text,
            IsParamValidForElement = InsertExtensions.ItemIsInsert,
            ParameterProvider = new StringByParamValueProvider(new ParameterByMultiParameterNamesProvider(name))
        };

        internal static ParamInfoCustom Flag(string name, string uid) => new ParamInfoCustom
        {
            Name = name.SplitByCharToList()[0],
            AlternativeNames = name.SplitByCharToList(),
            Uid = uid,
            Source = ParameterSource.ExecutiveDocument,
            ValueType = ParameterValueType.Bool,
            ParamStorageType = StorageType.Integer,
            IsParamValidForElement = InsertExtensions.ItemIsInsert,
            ValueConverterFromApi = new IntAsBoolValueConverter(),
            ValueConverterToApi = new BoolAsIntValueConverter(),
            ParameterProvider = new IntegerByParamValueProvider(new ParameterByMultiParameterNamesProvider(name))
        };

        /// <summary>The insert's approval information; null for an element that is not an insert.</summary>
        internal static ApprovalInformation Approval(IBimElement e) => (e as IInsert)?.ApprovalInfo;
    }

    /// <summary>The opening's cut offset (the gap around the crossing element), kept on the insert's dimensions.</summary>
    public class CutOffsetParamFactory
    {
        public static string Uid = "E77346F5-2DFD-4DCF-9672-FFA6B2F47705";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Length(docH, GlobalParametersOpenings.ParameterNameCutOffset, Uid);
            p.PropertyValueProvider = e => (e as IInsert)?.Dimensions.CutOffset;
            p.PropertyValueSetter = (e, v) => { if (e is IInsert i) i.Dimensions.CutOffset = (double)v; };
            return p;
        }
    }

    /// <summary>The opening's depth offset, kept on the insert's dimensions.</summary>
    public class DepthOffsetParamFactory
    {
        public static string Uid = "52A6A997-77E3-4DD5-8946-69A9B7E34C1D";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Length(docH, GlobalParametersOpenings.ParameterNameDepthOffset, Uid);
            p.PropertyValueProvider = e => (e as IInsert)?.Dimensions.DepthOffset;
            p.PropertyValueSetter = (e, v) => { if (e is IInsert i) i.Dimensions.DepthOffset = (double)v; };
            return p;
        }
    }

    /// <summary>The date the opening was inserted, a text parameter of the placed opening.</summary>
    public class DateCreatedParamFactory
    {
        public static string Uid = "1C242E3B-56C7-4A45-AE31-0A48CFA8A8C0";

        public static IParamInfo Construct(DocumentContainer docH) => ParamFactoryParts.Text(GlobalParametersOpenings.ParameterNameDateCreated, Uid);
    }

    /// <summary>The name of the configuration the opening was inserted with, a text parameter of the placed opening.</summary>
    public class ConfigurationNameParamFactory
    {
        public static string Uid = "BA6D3F3A-CF8A-43A9-9EE1-9C32F0745258";

        public static IParamInfo Construct(DocumentContainer docH) => ParamFactoryParts.Text(GlobalParametersOpenings.ParameterNameConfigurationName, Uid);
    }

    /// <summary>Approved flag, stored as 1/0.</summary>
    public class ApprovedParamFactory
    {
        public static string Uid = "673D191E-BEB6-4561-9AED-7E120B018713";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Flag(GlobalParametersOpenings.ParameterNameApproved, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.Approved;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.Approved = (int)v == 1; };
            return p;
        }
    }

    /// <summary>Who approved the opening.</summary>
    public class ApprovedByParamFactory
    {
        public static string Uid = "DC53C0A6-948E-45CC-B7F3-A519ED573A97";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Text(GlobalParametersOpenings.ParameterNameApprovedBy, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.ApprovedBy;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.ApprovedBy = (string)v; };
            return p;
        }
    }

    /// <summary>Declined flag, stored as 1/0.</summary>
    public class DeclinedParamFactory
    {
        public static string Uid = "024C65E9-67B4-41EA-A32E-43DDE5FB0859";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Flag(GlobalParametersOpenings.ParameterNameDeclined, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.Declined;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.Declined = (int)v == 1; };
            return p;
        }
    }

    /// <summary>Who declined the opening.</summary>
    public class DeclinedByParamFactory
    {
        public static string Uid = "1CDD9A5C-083A-4552-B6BE-C2E73B356629";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Text(GlobalParametersOpenings.ParameterNameDeclinedBy, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.DeclinedBy;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.DeclinedBy = (string)v; };
            return p;
        }
    }

    /// <summary>Why the opening was declined.</summary>
    public class DeclinedReasonParamFactory
    {
        public static string Uid = "A9E44194-B41D-4363-8B17-6AEB079DE0B9";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Text(GlobalParametersOpenings.ParameterNameDeclineReason, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.DeclinedReason;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.DeclinedReason = (string)v; };
            return p;
        }
    }

    /// <summary>Whether the decline reason is shown, stored as 1/0.</summary>
    public class DeclinedReasonVisibleParamFactory
    {
        public static string Uid = "9F66F3F9-6C74-43E2-B23D-5170DF15F2C6";

        public static IParamInfo Construct(DocumentContainer docH)
        {
            var p = ParamFactoryParts.Flag(GlobalParametersOpenings.ParameterNameDeclineReasonVisible, Uid);
            p.PropertyValueProvider = e => ParamFactoryParts.Approval(e)?.DeclinedReasonVisible;
            p.PropertyValueSetter = (e, v) => { if (ParamFactoryParts.Approval(e) is ApprovalInformation a) a.DeclinedReasonVisible = (int)v == 1; };
            return p;
        }
    }
}
