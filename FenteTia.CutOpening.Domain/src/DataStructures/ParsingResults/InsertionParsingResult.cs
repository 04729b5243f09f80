namespace FenteTia.CutOpening.Domain.DataStructures.ParsingResults
{
    using System;

    using FenteTia.BimCore.Models.BimElement;
    using FenteTia.CutOpening.Domain.Enums;
    using FenteTia.GeometryAnalyzer.Models;

    using Autodesk.Revit.DB;

    /// <summary>
    /// Cutter size and placement for one crossing; W and H are the section sizes and Depth runs
    /// along the cutter axis.
    /// </summary>
    public class InsertionParsingResult : AnalysisResult
    {
        /// <summary>
        ///     Определяет форму проемования.
        /// </summary>
        public OpeningShape CutterShape { get; set; } = OpeningShape.Rectangle;

        /// <summary>
        ///     Ширина.
        /// </summary>
        public double W { get; set; }

        /// <summary>
        ///     Высота.
        /// </summary>
        public double H { get; set; }

        /// <summary>
        ///     Трансформация ориентации.
        /// </summary>
        public Transform OrientationTr { get; set; } = Transform.Identity;

        /// <summary>
        ///     Трансформации переноса.
        /// </summary>
        public Transform TranslationTr { get; set; } = Transform.Identity;

        /// <summary>
        ///     Результат пересечения.
        /// </summary>
        public DatumIntersectionResult Intersection { get; set; } = new DatumIntersectionResult();

        /// <summary>
        ///     Фактический хост.
        /// </summary>
        public IBimElement ActualHost { get; set; }

        /// <summary>
        ///     Максимальное смещение в направлении толщины.
        /// </summary>
        public double FaceOffset { get; set; }

        /// <summary>
        ///     Максимальная глубина смещения элемента.
        /// </summary>
        public double DepthOffset { get; set; }

        /// <summary>
        ///     Глубина габарита.
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// Private so instances come from the factories, which set the shape or the not-found
        /// category.
        /// </summary>
        private InsertionParsingResult()
        {
        }

        private InsertionParsingResult(OpeningShape cutterShape)
        {
            CutterShape = cutterShape;
        }

        /// <summary>
        ///     Создает представление с определенную формой.
        /// </summary>
        /// <param name="cutterShape">Форма проемования.</param>
        /// <returns></returns>
        public static InsertionParsingResult CreateForShapeOfCutter(OpeningShape cutterShape) =>
            new InsertionParsingResult(cutterShape);

        /// <summary>
        ///     Возвращает диаметр.
        /// </summary>
        /// <returns></returns>
        public double GetDiameter()
        {
            if (CutterShape == OpeningShape.Rectangle)
            {
                // A rectangle's diameter is its diagonal, so it covers the section at any
                // rotation; W 3 and H 4 give 5.
                return Math.Sqrt(Math.Pow(H, 2) + Math.Pow(W, 2));
            }

            // Round and other shapes take the larger side as the diameter.
            return Math.Max(H, W);
        }

        /// <summary>
        ///     Возвращает направление ориентации.
        /// </summary>
        /// <returns></returns>
        public XYZ GetReferenceDirection() => OrientationTr.BasisX;

        /// <summary>
        ///     Возвращает направление осевого вектора.
        /// </summary>
        /// <returns></returns>
        public XYZ GetNormal() => OrientationTr.BasisZ;

        /// <summary>
        /// Делает невалидный результат - Not found.
        /// </summary>
        /// <returns></returns>
        public static InsertionParsingResult CreateInsertionPointNotFound()
        {
            return new InsertionParsingResult
            {
                Category = AnalysisCategory.InvalidIntersection,
                Subgroup = AnalysisSubgroup.IntersectionNotFoundForLocationLine
            };
        }

        /// <summary>
        /// Добавляет толщину.
        /// </summary>
        /// <param name="thickness"> </param>
        public void AddThickness(double thickness)
        {
            // Thickness is added once to each side length, so a clearance per side must be passed
            // in doubled.
            W += thickness;
            H += thickness;
        }
    }
}
