using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    public static class FaceUtils
    {
        /// <summary>The normal of a flat face; null for a curved face, which has no single normal.</summary>
        public static XYZ GetNormal(this Face face) => face is PlanarFace planar && !planar.FaceNormal.IsZeroLength() ? planar.FaceNormal : null;
    }
}
