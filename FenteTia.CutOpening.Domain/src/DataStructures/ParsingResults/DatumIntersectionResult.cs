namespace FenteTia.CutOpening.Domain.DataStructures.ParsingResults
{
    using FenteTia.CutOpening.Domain.Enums;
    using FenteTia.GeometryAnalyzer.Models;

    using Autodesk.Revit.DB;

    /// <summary>
    /// Carries the point, face and solid where a cutting element meets a host, besides the analysis
    /// outcome.
    /// </summary>
    public class DatumIntersectionResult : AnalysisResult
    {
        /// <summary>
        ///     Пересечение.
        /// </summary>
        public XYZ Intersection { get; set; }

        /// <summary>
        ///     Грань пересечения.
        /// </summary>
        public FaceInfo IntersectionFace { get; set; }

        /// <summary>
        ///     Определяет полное ли пересечение.
        /// </summary>
        public bool FullIntersection { get; set; } = true;

        /// <summary>
        ///     Ближайшая точка.
        /// </summary>
        public XYZ IntersectionNearestPoint { get; set; }

        /// <summary>
        /// Пересечение соолида.
        /// </summary>
        public Solid IntersectionSolid { get; set; }
    }
}
