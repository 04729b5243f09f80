namespace FenteTia.WorkshopDrawings.TextNote.TextNotePossition
{
    /// <summary>Where a text note stands at a dimension: at its first or second end point, inside or outside.</summary>
    public enum PositionType
    {
        FirstInner,
        FirstOuter,
        SecondInner,
        SecondOuter
    }
}
