using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    public class BoundingPlanesParser
    {
        /// <summary>
        /// Of the flat faces square to <paramref name="direction"/>, the lowest and the highest along it bound the host;
        /// null when no face is square to it.
        /// </summary>
        public BoundingPlanes Parse(XYZ direction, List<FaceInfo> faces)
        {
            XYZ d = direction.Normalize();
            List<PlanarFace> square = faces.Select(f => f.F).OfType<PlanarFace>()
                .Where(f => Math.Abs(Math.Abs(f.FaceNormal.DotProduct(d)) - 1) < 1e-6)
                .OrderBy(f => f.Origin.DotProduct(d))
                .ToList();
            if (square.Count == 0)
            {
                return null;
            }

            return new BoundingPlanes(
                Plane.CreateByNormalAndOrigin(d.Negate(), square.First().Origin),
                Plane.CreateByNormalAndOrigin(d, square.Last().Origin));
        }
    }
}
