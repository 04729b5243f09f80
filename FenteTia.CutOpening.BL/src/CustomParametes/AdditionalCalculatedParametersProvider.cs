/*
 * Collects the custom parameter descriptions used for cut openings. Each generator method calls a
 * fixed series of factory Construct methods with the same DocumentContainer and yields the results
 * in a fixed order. GenerateCustomParameters joins the main group and the approval group, while
 * the alternative and constant parameters come from separate methods. GetApprovalParametersUids
 * mirrors the approval group by Uid, so callers can pick out those parameters without building
 * them. A small extension class turns enum types into value and localized-description pairs for
 * WPF enumeration lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.ValueConverter;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters.AlternativeByProperty;
using FenteTia.CutOpening.Mui.Converters;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.CustomParametes
{
    public class AdditionalCalculatedParametersProvider
    {
        /// <summary>
        /// Yields the fourteen main parameters followed by the eight approval ones. Both sources
        /// and Concat are deferred, so no factory runs until the result is enumerated, and every
        /// new enumeration constructs fresh parameter objects again.
        /// </summary>
        public static IEnumerable<IParamInfo> GenerateCustomParameters(DocumentContainer docH)
        {
            return GenerateMainCustomParameters(docH).Concat(GenerateApprovalCustomParameters(docH));
        }

        /// <summary>
        /// Callers receive the parameters in the order of the yield statements. Every item is built
        /// from the same docH, so document-dependent settings such as the length display unit are
        /// read again on each enumeration.
        /// </summary>
        public static IEnumerable<IParamInfo> GenerateMainCustomParameters(DocumentContainer docH)
        {
            yield return CutOffsetParamFactory.Construct(docH);
            yield return OpeningShapeParamFactory.Construct(docH);
            yield return AdditionalTopCutOffsetParamFactory.Construct(docH);
            yield return AdditionalBottomCutOffsetParamFactory.Construct(docH);
            yield return AdditionalLeftCutOffsetParamFactory.Construct(docH);
            yield return AdditionalRightCutOffsetParamFactory.Construct(docH);
            yield return OpeningMarkParamFactory.Construct(docH);
            yield return DepthOffsetParamFactory.Construct(docH);
            yield return ElevationCalculationSystemParamFactory.Construct(docH);
            yield return OpeningDimensionsTypeParamFactory.Construct(docH);
            yield return OpeningDiameterParamFactory.Construct(docH);
            yield return OpeningWidthParamFactory.Construct(docH);
            yield return OpeningHeightParamFactory.Construct(docH);
            yield return FaceOffsetParamFactory.Construct(docH);
        }

        public static IEnumerable<IParamInfo> GenerateApprovalCustomParameters(DocumentContainer docH)
        {
            yield return ApprovedParamFactory.Construct(docH);
            yield return ApprovedByParamFactory.Construct(docH);
            yield return ApprovalCommentParamFactory.Construct(docH);
            yield return ApprovalCommentVisibleParamFactory.Construct(docH);
            yield return DeclinedParamFactory.Construct(docH);
            yield return DeclinedByParamFactory.Construct(docH);
            yield return DeclinedReasonParamFactory.Construct(docH);
            yield return DeclinedReasonVisibleParamFactory.Construct(docH);
        }

        /// <summary>
        /// Yields the Uid fields of the same eight factories, in the same order as
        /// GenerateApprovalCustomParameters, without touching any document. Keep the two lists in
        /// step when adding or removing an approval parameter.
        /// </summary>
        public static IEnumerable<string> GetApprovalParametersUids()
        {
            yield return ApprovedParamFactory.Uid;
            yield return ApprovedByParamFactory.Uid;
            yield return ApprovalCommentParamFactory.Uid;
            yield return ApprovalCommentVisibleParamFactory.Uid;
            yield return DeclinedParamFactory.Uid;
            yield return DeclinedByParamFactory.Uid;
            yield return DeclinedReasonParamFactory.Uid;
            yield return DeclinedReasonVisibleParamFactory.Uid;
        }
        
        /// <summary>
        /// Yields three IParamInfoCustom items, a narrower type than the other generators return,
        /// each built by its class's own static Construct method.
        /// </summary>
        public static IEnumerable<IParamInfoCustom> GenerateAlternativeParameters(DocumentContainer docH)
        {
            yield return FamilyNameByPropertyParam.Construct(docH);
            yield return TypeNameByPropertyParam.Construct(docH);
            yield return CategoryNameByPropertyParam.Construct(docH);
        }
        /// <summary>
        /// Yields a single item, kept apart from the main and approval groups.
        /// </summary>
        public static IEnumerable<IParamInfo> GenerateCustomConstantParameters(DocumentContainer docH)
        {
            yield return GroupMemberDescriptionParamFactory.Construct(docH);
        }
    }

    internal static class ParamInfoExtensionsCo
    {
        /// <summary>
        /// Pairs each value of the parameter's EnumType with the multilanguage string that
        /// EnumLocalizedAttribute gives for it. Values arrive in the order Enum.GetValues returns,
        /// which is sorted by underlying value rather than by declaration. Enum.GetValues throws if
        /// EnumType is null or is not an enum type.
        /// </summary>
        public static IEnumerable<Wpf.Extensions.Enums.EnumerationMember> GetEnumerationMembers(this IEnumParamInfo pi)
        {
            foreach (object e in Enum.GetValues(pi.EnumType))
                yield return new Wpf.Extensions.Enums.EnumerationMember
                {
                    Description = EnumLocalizedAttribute.GetMultilanguageString(e),
                    Value = e
                };
        }

        /// <summary>
        /// Same projection as the IEnumParamInfo overload, but it takes the enum Type directly, so
        /// it works on any enum type without a parameter description.
        /// </summary>
        public static IEnumerable<Wpf.Extensions.Enums.EnumerationMember> GetEnumerationMembers(this Type enumType)
        {
            foreach (object e in Enum.GetValues(enumType))
                yield return new Wpf.Extensions.Enums.EnumerationMember
                {
                    Description = EnumLocalizedAttribute.GetMultilanguageString(e),
                    Value = e
                };
        }
    }
}
