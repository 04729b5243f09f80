using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class RoofUtilities
    {
        /// <summary>
        /// The direction down the roof's slope, in plan: from its top face's normal; null for a flat roof or a roof
        /// without geometry.
        /// </summary>
        public static XYZ GetSlopeArrowDirection(RoofBase roof)
        {
            PlanarFace top = roof?.get_Geometry(new Options())?.OfType<Solid>().SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.Z > 1e-6).OrderByDescending(f => f.Area).FirstOrDefault();
            if (top == null)
            {
                return null;
            }

            XYZ plan = new XYZ(top.FaceNormal.X, top.FaceNormal.Y, 0);
            return plan.IsZeroLength() ? null : plan.Normalize();
        }
    }
}
