/*
 * Coarse groups that explain why a pair was left out, each member tagged with a LocalizedAttribute
 * caption key and an English text; IOpeningInsertionData holds one as InsertionStatusCategory
 * beside a finer ExcludeReason. None is declared first, so it is the default value and means not
 * excluded. Members take implicit values in declaration order, so inserting one in the middle
 * shifts the value of every later member.
 */
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace FenteTia.CutOpening.Structural.Enums {
    public enum ExcludeCategory {
        /// <summary>
        /// Not excluded
        /// </summary>
        [LocalizedAttribute("globalCaptionNone", "None")]
        None,
        /// <summary>
        /// Shares its caption key and text with ExcludeReason.RejectedByConfiguration, just as
        /// MissingConfiguration below shares globalCaptionMissingConfigurations with ExcludeReason.
        /// </summary>
        [LocalizedAttribute("globalCaptionRejectedByConfig", "Rejected by configuration")]
        RejectedByConfiguration,
        [LocalizedAttribute("globalCaptionMissingConfigurations", "Missing configurations")]
        MissingConfiguration,
        [LocalizedAttribute("globalCaptionNotFoundInModel", "Not found elements")]
        NotFoundInModel,
        [LocalizedAttribute("globalCaptionInvalidIntersection", "Invalid intersections")]
        NotSupportedIntersection,
        [LocalizedAttribute("globalCaptionNotSupportedElements", "Not supported elements")]
        NotSupportedElement,
        [LocalizedAttribute("globalCaptionInvalidReport", "Pairs with errors")]
        Invalid,

        //FREEVERSION
        [LocalizedAttribute("globalCaptionNotSupportedLinkedCuttingElementsFree", "Linked cutting elements are not supported. Please consider purchasing standard version of this software.")]
        NotSupportedLinkedCuttingElementFree,
        /// <summary>
        /// Each Free member here covers linked, unsupported or IFC elements, or invalid
        /// intersections, and its caption adds a request to purchase the standard version.
        /// </summary>
        [LocalizedAttribute("globalCaptionNotSupportedLinkedHostElementsFree", "Linked host elements are not supported. Please consider purchasing standard version of this software.")]
        NotSupportedLinkedHostElementFree,
        [LocalizedAttribute("globalCaptionNotSupportedCuttingElementsFree", "Not supported cutting elements. Please consider purchasing standard version of this software.")]
        NotSupportedCuttingElementFree,
        [LocalizedAttribute("globalCaptionNotSupportedIfcCuttingElementsFree", "Not supported IFC cutting elements. Please consider purchasing standard version of this software.")]
        NotSupportedIfcCuttingElementFree,
        [LocalizedAttribute("globalCaptionNotSupportedHostElementsFree", "Not supported host elements. Please consider purchasing standard version of this software.")]
        NotSupportedHostElementFree,
        [LocalizedAttribute("globalCaptionInvalidIntersectionFree", "Invalid intersections. Please consider purchasing standard version of this software.")]
        NotSupportedIntersectionFree,
        /// <summary>
        /// Declared after the Free group, but its caption carries no such purchase request.
        /// </summary>
        [LocalizedAttribute("globalCaptionNotSupportedWallStructure", "Not supported wall structure")]
        NotSupportedWallStructure
    }
}
