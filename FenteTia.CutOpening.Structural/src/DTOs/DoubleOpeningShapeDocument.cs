/*
 * Carries an insulation value, an opening shape and a Revit document as one object. The
 * parameterless constructor leaves Insulation at 0, Doc null and OpeningShape at RECTANGLE.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Structural.DTOs
{
    public class DoubleOpeningShapeDocument
    {
        public double Insulation { get; set; }
        public Document Doc { get; set; }
        public OpeningShape OpeningShape = OpeningShape.RECTANGLE;
        public DoubleOpeningShapeDocument()
        {
        }

        public DoubleOpeningShapeDocument(double insulation, OpeningShape openingShape, Document doc)
        {
            Insulation = insulation;
            OpeningShape = openingShape;
            Doc = doc;
        }
    }
}
