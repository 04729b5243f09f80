using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// The shape of an opening and its sizes.
    /// </summary>
    public class ShapeAndDimensions
    {
        public OpeningShape Shape { get; set; }
        public ItemDimensions Dimensions { get; set; } = new ItemDimensions();
    }

    /// <summary>
    /// The elevations of an opening.
    /// </summary>
    public class InsertElevation
    {
    }

    /// <summary>
    /// Who approved an opening, and when.
    /// </summary>
    public class ApprovalInformation
    {
    }

    /// <summary>
    /// Sizes, directions and placement read from a crossing element's geometry.
    /// </summary>
    public class DimensionsInfo
    {
    }
}
