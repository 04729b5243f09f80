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

        /// <summary>The shape and sizes the opening had before they were last changed; null when none are kept.</summary>
        public ShapeAndDimensions Previous { get; set; }
    }

    /// <summary>
    /// The elevations of an opening.
    /// </summary>
    public class InsertElevation
    {
        public CalculationSystem ElevationSystem { get; set; }
        public double ElevationBottom { get; set; }
        public double ElevationCenter { get; set; }
        public double ElevationTop { get; set; }
    }

    /// <summary>
    /// Who approved an opening, and when.
    /// </summary>
    public class ApprovalInformation
    {
        public bool Approved { get; set; }
        public string ApprovedBy { get; set; }
        public string ApprovedComment { get; set; }
        public bool ApprovalCommentVisible { get; set; }
        public bool Declined { get; set; }
        public string DeclinedBy { get; set; }
        public string DeclinedReason { get; set; }
        public bool DeclinedReasonVisible { get; set; }
    }

    /// <summary>
    /// Sizes, directions and placement read from a crossing element's geometry.
    /// </summary>
    public class DimensionsInfo
    {
        public DimensionsInfo()
        {
        }

        /// <summary>
        /// Sizes of a cutting element: its height or outer diameter, its width or inner diameter and the thickness of
        /// its wall or insulation (a missing value counts as 0), and where they were read from. The outer diameter
        /// (<see cref="DimOD"/>) starts as the height or outer diameter.
        /// </summary>
        public DimensionsInfo(double? heightOrOuterDiameter, double? widthOrInnerDiameter, double? thickness, DimensionsSource source)
        {
            HeightOrOuterDiameter = heightOrOuterDiameter ?? 0;
            WidthOrInnerDiameter = widthOrInnerDiameter ?? 0;
            Thickness = thickness ?? 0;
            DimOD = HeightOrOuterDiameter;
            Source = source;
        }

        /// <summary>Height of a rectangular section, or outer diameter of a round one.</summary>
        public double HeightOrOuterDiameter { get; set; }

        /// <summary>Width of a rectangular section, or inner diameter of a round one.</summary>
        public double WidthOrInnerDiameter { get; set; }

        /// <summary>Thickness of the wall or the insulation of the section.</summary>
        public double Thickness { get; set; }

        /// <summary>
        /// Outer diameter the opening is made for; it can differ from <see cref="HeightOrOuterDiameter"/>, e.g. the
        /// reference diameter of a hanger or the largest size of joined openings.
        /// </summary>
        public double DimOD { get; set; }

        /// <summary><see cref="DimOD"/> when it is set (not 0), otherwise <see cref="HeightOrOuterDiameter"/>.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public double ActualHeightOrOuterDiameter => Math.Abs(DimOD) > 1.0e-9 ? DimOD : HeightOrOuterDiameter;

        /// <summary>Depth of the opening.</summary>
        /// <summary>The width (or the diameter of a round section), as the setting searches read it.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Width => WidthOrInnerDiameter;

        /// <summary>The height (or the outer diameter of a round section).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Height => HeightOrOuterDiameter;

        public double Depth { get; set; }

        /// <summary>True when the opening cuts only part of the host's depth.</summary>
        public bool PartialDepthCutout { get; set; }

        /// <summary>Side the opening size setting is chosen by.</summary>
        public OpeningSizeBy SizeBy { get; set; }

        /// <summary>Where the sizes were read from.</summary>
        public DimensionsSource Source { get; set; }

        /// <summary>
        /// True when <paramref name="other"/> has the same height or outer diameter, width or inner diameter and outer
        /// diameter, within the tolerance of <see cref="FenteTia.Utilities.DoubleUtilities.IsDoublesEqual"/>; false
        /// for null.
        /// </summary>
        public bool AreEqualBySizes(DimensionsInfo other)
        {
            return other != null
                && FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(HeightOrOuterDiameter, other.HeightOrOuterDiameter)
                && FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(WidthOrInnerDiameter, other.WidthOrInnerDiameter)
                && FenteTia.Utilities.DoubleUtilities.IsDoublesEqual(ActualHeightOrOuterDiameter, other.ActualHeightOrOuterDiameter);
        }
    }
}
