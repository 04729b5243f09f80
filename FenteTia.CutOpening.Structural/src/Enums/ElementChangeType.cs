namespace FenteTia.CutOpening.Structural.Enums {
    /// <summary>
    /// Members have no explicit values, so each value is its position; inserting or reordering
    /// members shifts every later value and breaks anything stored or compared as a number.
    /// </summary>
    public enum ElementChangeType {
        /// <summary>
        /// Value that the OpeningDataJsonDTO.ElementChangeType equals at the begining of the treatment of openings.
        /// </summary>
        INVALID,
        /// <summary>
        /// Initial value of the OpeningDataJsonDTO.Type.
        /// </summary>
        None,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        Delete,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        Add,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        Reinserted,

        /// <summary>
        /// Carries no summary; it sits among the detector results but the shown code does not say
        /// who sets it.
        /// </summary>
        TemporaryUnjoined,

        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        ChangePosition,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        ChangeDimension,

        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        ChangeDepth,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        NotFound,
        /// <summary>
        /// Value computed using changeDetector.GetChange(OpeningDataJsonDTO ec).
        /// </summary>
        ChangeForm,

        /// <summary>
        /// The members from here to ChangePositionSize carry no summary and are not marked as
        /// detector results like the ones above.
        /// </summary>
        ChangeHost,

        ChangeCutOffset,

        ChangeInsulationThickness,

        Unjoin,

        ChangedType,

        ChangePositionType,

        ChangePositionSize,


        #region DTO procesors (OpeningDataJsonDTOProcessor*.cs)
        /// <summary>
        /// The element for the id does not exist in Revit.
        /// OpeningDataJsonDTO.Type is self - defining type.
        /// </summary>
        Deleted,

        /// <summary>
        /// The inserted element was not conected to any host and cannot be found.
        ///  OpeningDataJsonDTO.Type is self - defining type.
        /// </summary>
        NotConnected,


        /// <summary>
        /// Sits in the processor region, separate from INVALID, which marks the start of treatment
        /// rather than a rejected change.
        /// </summary>
        InvalidChangeType,

        /// <summary>
        /// The structyural host element for the pipe is not found for the pipe, then it can't bee inserted.
        /// </summary>
        NotFoundStructuralHost,

        /// <summary>
        /// During the ReDo and UnDo operations, the element need to insert could not be found in the external json file 
        /// and can't be inserted.
        /// </summary>
        NotFoundInReadFile,

        DeletedLinkedWindow,

        DeletedLinkedFileInstance,

        ChangedConnectedElements,
        #endregion


        #region BtrElementChange types

        /// <summary>
        /// Members in this region describe changes to the cutting element and its system data
        /// rather than to the opening itself.
        /// </summary>
        CuttingElementChangedPosition,

        CuttingElementChangedDimensions,

        ChangedOpeningType,

        ChangedSystemType,

        ChangedServiceType,

        ChangedSystemName,

        ChangedSystemClassification,

        ChangeElevation,

        CuttingElementNotFound,

        /// <summary>
        /// A member added after the others keeps every earlier value unchanged.
        /// </summary>
        IdentityDataParameterValue,
        #endregion

        /// <summary>
        /// Kinds of change that InsertUpdatePair hands on to UpdatePair; Unchanged is a pair left as it is.
        /// </summary>
        Geometry,
        Type,
        Line,
        Position,
        Parameter,
        ExportParameter,
        Unchanged
    }
}
