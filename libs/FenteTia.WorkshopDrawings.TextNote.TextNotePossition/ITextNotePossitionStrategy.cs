using Autodesk.Revit.DB;

namespace FenteTia.WorkshopDrawings.TextNote.TextNotePossition
{
    /// <summary>
    /// Defines a strategy for positioning text notes relative to a dimension.
    /// </summary>
    public interface ITextNotePossitionStrategy
    {
        /// <summary>
        /// Gets the origin point of the text note for the given dimension and simplified position.
        /// </summary>
        /// <param name="dimension">The dimension to which the text note is related.</param>
        /// <param name="simplifiedPosition">The simplified position type indicating first/second endpoint and inner/outer.</param>
        /// <returns>The XYZ coordinates of the text note origin.</returns>
        XYZ GetTextNotePositionOrigin(Autodesk.Revit.DB.Dimension dimension, PositionType simplifiedPosition);

        /// <summary>
        /// Gets the start position in the text note where the underline starts.
        /// </summary>
        /// <param name="dimension">The dimension to which the text note is related.</param>
        /// <param name="simplifiedPosition">The simplified position type.</param>
        /// <returns>The XYZ coordinates where the underline starts.</returns>
        XYZ TextNodeUnderlineStartPossition(Autodesk.Revit.DB.Dimension dimension, PositionType simplifiedPosition);

        /// <summary>
        /// Gets the text alignment used for the text note based on the simplified position.
        /// </summary>
        /// <param name="simplifiedPosition">The simplified position type.</param>
        /// <returns>The text align flags representing alignment.</returns>
        TextAlignFlags GetTextNoteTextAlignment(PositionType simplifiedPosition);
        /// <summary>
        /// Gets the direction of the text note's line for the given simplified position. Like the
        /// alignment, it takes no dimension, so an implementation must choose the direction from
        /// the position alone: the first or second endpoint, and inner or outer.
        /// </summary>
        XYZ GetTextNoteLineDirection(PositionType simplifiedPosition);
    }

}
