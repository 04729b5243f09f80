/*
 * Fine-grained reasons a pair gets no opening, each tagged with a LocalizedAttribute caption key
 * and an English text; IOpeningInsertionData stores one as InsertionStatus next to a coarser
 * ExcludeCategory. NotExcluded is declared first, so a default ExcludeReason means the pair was
 * not excluded. Reasons cover host and cutting element support, intersection geometry, missing
 * settings, linked elements and errors. Values follow declaration order, so a new member added at
 * the end keeps every earlier value unchanged.
 */
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace FenteTia.CutOpening.Structural.Enums {
    public enum ExcludeReason {
        /// <summary>
        /// Not excluded
        /// </summary>
        [LocalizedAttribute("globalCaptionNotExluded", "Not excluded")]
        NotExcluded,
        [LocalizedAttribute("globalCaptionNotSupportedHost", "Not supported Host")]
        NotSupportedHost,
        /// <summary>
        /// The caption leaves out the location line and reads only as a missing intersection.
        /// </summary>
        [LocalizedAttribute("globalCaptionIntersectionNotFoundForLocationLine", "Intersection not found")]
        IntersectionNotFoundForLocationLine,
        [LocalizedAttribute("globalCaptionIntersectingCylindrical", "Not supported cylindrical face intersection")]
        IntersectingCylindrical,
        [LocalizedAttribute("globalCaptionParallelToLocationLine", "Parallel location lines")]
        ParallelToLocationLine,
        [LocalizedAttribute("globalCaptionHostIsFaceWall", "Not supported \"Slanted Wall\" intersection")]
        HostIsFaceWall,
        [LocalizedAttribute("globalCaptionIntersectingRuledFace", "Not supported \"Ruled Face\" intersection")]
        IntersectingRuledFace,
        [LocalizedAttribute("globalCaptionIntersectingHorizontalHostNotVertical", "Vertical element is required for intersection with host")]
        IntersectingHorizontalHostNotVertical,
        [LocalizedAttribute("globalCaptionOpeningIsToSmall", "To small opening")]
        OpeningIsToSmall,
        [LocalizedAttribute("globalCaptionNotSupportedCuttingElement", "Not supported cutting element")]
        NotSupportedCuttingElement,
        /// <summary>
        /// This reason, NoInterferenceSettings, InsulationNotFound and NoJoinSettings have captions
        /// that name only the configuration that was lacking, without saying it is missing.
        /// </summary>
        [LocalizedAttribute("globalCaptionCutElementOffsetConfigNotFound", "Offset configuration")]
        CutElementOffsetConfigNotFound,
        [LocalizedAttribute("globalCaptionDoesNotMeetInterferenceRequirements", "Full intersection expected")]
        DoesNotMeetInterferenceRequirements,
        /// <summary>
        /// Covers offset, interference and join settings all being absent, unlike the
        /// single-setting reasons around it.
        /// </summary>
        [LocalizedAttribute("globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound", "Offsets, Interference check and Join configurations not found")]
        OffsetInterferenceJoinOpeningsSettingsNotFound,
        [LocalizedAttribute("globalCaptionNoInterferenceSettings", "Intereference configuration")]
        NoInterferenceSettings,
        [LocalizedAttribute("globalCaptionCuttingElementNotFound", "Cutting element not found")]
        CuttingElementNotFound,
        [LocalizedAttribute("globalCaptionHostElementNotFound", "Host element not found")]
        HostElementNotFound,
        [LocalizedAttribute("globalCaptionInsulationNotFound", "Insulation configuration")]
        InsulationNotFound,
        [LocalizedAttribute("globalCaptionNoJoinSettings", "Join configuration")]
        NoJoinSettings,
        [LocalizedAttribute("globalCaptionLinkedCuttingElement", "Linked cutting elements are not supported")]
        LinkedCuttingElementNotSupported,
        [LocalizedAttribute("globalCaptionUnexpectedErrorOccured", "Unexpected error")]
        UnexpectedErrorOccured,
        [LocalizedAttribute("globalCaptionNotMapped", "No mapping data")]
        NoMappingInfo,

        /// <summary>
        /// These two reuse the caption keys of NotSupportedCuttingElement and NotSupportedHost, so
        /// their captions cannot tell an HTML-read case from the general one.
        /// </summary>
        [LocalizedAttribute("globalCaptionNotSupportedCuttingElement", "Not supported cutting element")]
        CuttingElementNotSupportedInHtmlRead,
        [LocalizedAttribute("globalCaptionNotSupportedHost", "Not supported Host")]
        HostElementNotSupportedInHtmlRead,

        /// <summary>
        /// Same keys and texts as ExcludeCategory.MissingConfiguration and
        /// ExcludeCategory.RejectedByConfiguration.
        /// </summary>
        [LocalizedAttribute("globalCaptionMissingConfigurations", "Missing configurations")]
        MissingConfiguration,
        [LocalizedAttribute("globalCaptionRejectedByConfig", "Rejected by configuration")]
        RejectedByConfiguration,
        [LocalizedAttribute("globalCaptionLinkedHostElement", "Linked host elements are not supported")]
        LinkedHostElementNotSupported,

        //FREEVERSION
        [LocalizedAttribute("globalCaptionNotSupportedCuttingElement", "Not supported cutting element")]
        NotSupportedCuttingElementFree,
        /// <summary>
        /// NotSupportedCuttingElementFree above and NotSupportedHostFree below reuse the standard
        /// keys, so among the Free-named reasons only the IFC one has its own caption; unlike in
        /// ExcludeCategory, none of these texts asks for an upgrade.
        /// </summary>
        [LocalizedAttribute("globalCaptionNotSupportedIfcCuttingElement", "Not supported IFC cutting element")]
        NotSupportedIfcCuttingElementFree,
        [LocalizedAttribute("globalCaptionNotSupportedHost", "Not supported Host")]
        NotSupportedHostFree,
        /// <summary>
        /// The remaining reasons carry no Free suffix, and each has a caption key of its own.
        /// </summary>
        [LocalizedAttribute("globalCaptionNotFullIntersection", "Not supported partial intersection")]
        NotFullIntersection,
         [LocalizedAttribute("globalCaptionNotSupportedCurvedElement", "Not supported curved cutting element")]
        NotSupportedCurvedCuttingElement,
         [LocalizedAttribute("globalCaptionCuttingElementSideVectorsNotCalculated", "Cutting element width and height vectors could not be calculated")]
        CuttingElementSideVectorsNotCalculated,
        [LocalizedAttribute("globalCaptionCouldNotParseHostElementGeometry", "Unable to parse host element geometry for insertion calculations")]
        CouldNotParseHostElementGeometry,
        [LocalizedAttribute("globalCaptionOutOfRevitBounds", "Out of Revit bounds")]
        OutOfRevitBounds,
    }
}
