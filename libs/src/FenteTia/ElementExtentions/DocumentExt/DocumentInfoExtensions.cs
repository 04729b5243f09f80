using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions.DocumentExt
{
    public static class DocumentInfoExtensions
    {
        /// <summary>The map from the coordinates of <paramref name="from"/>'s document into those of <paramref name="to"/>'s.</summary>
        public static Transform GetTransform(this DocumentInfo from, DocumentInfo to) =>
            (to?.GetTransform() ?? Transform.Identity).Inverse.Multiply(from?.GetTransform() ?? Transform.Identity);

        public static XYZ TransformPointToDocument(this XYZ point, DocumentInfo from, DocumentInfo to) => from.GetTransform(to).OfPoint(point);

        public static List<XYZ> TransformPointToDocument(this IEnumerable<XYZ> points, DocumentInfo from, DocumentInfo to)
        {
            Transform transform = from.GetTransform(to);
            return points.Select(transform.OfPoint).ToList();
        }

        public static XYZ TransformVectorToDocument(this XYZ vector, DocumentInfo from, DocumentInfo to) => from.GetTransform(to).OfVector(vector);

        public static Curve TransformCurveToDocument(this Curve curve, DocumentInfo from, DocumentInfo to) => curve.CreateTransformed(from.GetTransform(to));

        public static Transform TransformTransformToDocument(this Transform transform, DocumentInfo from, DocumentInfo to) => from.GetTransform(to).Multiply(transform);

        /// <summary>The box holding the outline's corners moved into <paramref name="to"/>'s coordinates.</summary>
        public static Outline TransformOutlineToDocument(this Outline outline, DocumentInfo from, DocumentInfo to)
        {
            if (outline == null)
            {
                return null;
            }

            Transform transform = from.GetTransform(to);
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            Outline result = null;
            foreach (double x in new[] { min.X, max.X })
            foreach (double y in new[] { min.Y, max.Y })
            foreach (double z in new[] { min.Z, max.Z })
            {
                XYZ p = transform.OfPoint(new XYZ(x, y, z));
                if (result == null)
                {
                    result = new Outline(p, p);
                }
                else
                {
                    result.AddPoint(p);
                }
            }

            return result;
        }


        /// <summary>True when the document's elements can be searched through <paramref name="viewId"/>: the view is the main model's and this is the main model.</summary>
        public static bool ValidForView(this DocumentInfo docInfo, ElementId viewId) => docInfo.LinkDocInst == null && docInfo.Doc?.GetElement(viewId) is View;
    }
}
