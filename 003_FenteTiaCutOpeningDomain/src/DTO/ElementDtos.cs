using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// Stored record of a crossing element: its category, its kind and the shape of its section.
    /// </summary>
    public class CutterDto
    {
        public ElementCategory SourceCategory { get; set; }
        public CuttingElementType SourceType { get; set; }
        public OpeningShape Shape { get; set; }

        /// <summary>
        /// The connector profile as an int; -1 when none was read.
        /// </summary>
        public int ProfileShape { get; set; } = -1;
    }

    /// <summary>
    /// Stored record of a host (wall, floor, beam or column).
    /// </summary>
    public class HostDto
    {
    }

    /// <summary>
    /// Stored record of a stacked wall seen as one host.
    /// </summary>
    public class MultiHostDto
    {
    }

    /// <summary>
    /// Stored record of one member of a stacked wall.
    /// </summary>
    public class SubHostDto
    {
    }

    /// <summary>
    /// Stored record of an inserted opening: its family and type names and its placement.
    /// </summary>
    public class InsertDto
    {
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public GeometryInformationDto GeometryInfo { get; set; }
    }

    /// <summary>
    /// Placement of an inserted opening: its location point and the directions of its width, height and depth.
    /// </summary>
    public class GeometryInformationDto
    {
        public SizeVectorsDto Vectors { get; set; }

        /// <summary>
        /// Null when no directions were stored.
        /// </summary>
        public GeometryAnalyzer.ValueObjects.SizeVectors GetSizeVectors()
        {
            return Vectors?.GetSizeVectors();
        }
    }

    /// <summary>
    /// Stored record of one crossing: host, crossing element and opening, with the configuration applied.
    /// </summary>
    public class InterferenceResultDto
    {
        public string Uid { get; set; }
        public ItemState State { get; set; }
        public AppliedConfiguration AppliedConfig { get; set; }
    }

    /// <summary>
    /// The configuration that an opening was made with, by name and id.
    /// </summary>
    public class AppliedConfiguration
    {
    }
}
