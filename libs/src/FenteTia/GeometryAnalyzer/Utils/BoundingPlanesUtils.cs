using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.Utils
{
    public static class BoundingPlanesUtils
    {
        /// <summary>The planes that bound the faces across <paramref name="direction"/>; null when no face is square to it.</summary>
        public static BoundingPlanes CreateBoundingPlanes(List<FaceInfo> faces, XYZ direction) => new BoundingPlanesParser().Parse(direction, faces);
    }
}
