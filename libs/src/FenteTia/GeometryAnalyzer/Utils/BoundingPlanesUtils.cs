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

        /// <summary>The box of the frame's directions around <paramref name="points"/>.</summary>
        public static BoundingPlanes CreateBoundingPlanes(this List<XYZ> points, FrameVectorBase frame) => BoundingPlanes.Create(points, frame);

        /// <summary>The box of the frame's directions around the element's solids.</summary>
        public static BoundingPlanes CreateBoundingPlanes(Element element, FrameVectorBase frame) =>
            BoundingPlanes.Create(Geometry.Extensions.FaceExtensions.GetSolids(element).SelectMany(s => s.Vertices), frame);
    }
}
