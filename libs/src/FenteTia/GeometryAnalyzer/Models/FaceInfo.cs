using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;

namespace FenteTia.GeometryAnalyzer.Models
{
    /// <summary>A face of a host element, with its reference, the element and the document it was read through.</summary>
    public class FaceInfo
    {
        private const double Tolerance = 1e-6;

        public FaceInfo(Face face)
        {
            F = face;
            R = face?.Reference;
        }

        public FaceInfo(Face face, Reference reference, Element element) : this(face)
        {
            R = reference ?? face?.Reference;
            E = element;
        }

        /// <summary>A face of <paramref name="element"/> placed in the document by <paramref name="transform"/>.</summary>
        public FaceInfo(Face face, Element element, Transform transform) : this(face, face?.Reference, element)
        {
            T = transform ?? Transform.Identity;
        }

        public Transform T { get; set; } = Transform.Identity;

        /// <summary>The face's reference as stable text; faces found again on the same element give the same text.</summary>
        public string StableRepresentationGuid => GUID;

        /// <summary>The faces of the host on each of the sides.</summary>
        public static List<FaceInfo> GetFacesInfo(HostObject host, IEnumerable<LayerType> sides) =>
            sides.SelectMany(side => GetFacesInfo(host, side)).ToList();

        public Face F { get; set; }
        public Reference R { get; set; }
        public Element E { get; set; }
        public DocumentInfo HostDocInfo { get; set; }

        /// <summary>The face's normal; null for a curved face.</summary>
        public XYZ N => F.GetNormal();

        /// <summary>The plane of a flat face; null for a curved face.</summary>
        public Plane P => PlaneUtils.GetPlane(F);

        /// <summary>Names the face: its element's unique id and the face's place in the element's geometry (or its plane).</summary>
        public string GUID => $"{E?.UniqueId}:{R?.ConvertToStableRepresentation(E?.Document) ?? (F is PlanarFace p ? $"{p.Origin}{p.FaceNormal}" : F?.GetHashCode().ToString())}";

        /// <summary>The edges of the face, as curves.</summary>
        public List<Curve> EdgesAllAsCurves => F?.EdgeLoops.SelectMany(l => l).Select(e => e.AsCurve()).ToList() ?? new List<Curve>();

        /// <summary>
        /// The host's faces on one side: exterior or interior for a wall (by its orientation), top or bottom for a floor,
        /// ceiling or roof (by the model's up); the faces square to that side's direction.
        /// </summary>
        public static List<FaceInfo> GetFacesInfo(HostObject host, LayerType side)
        {
            if (host == null)
            {
                return new List<FaceInfo>();
            }

            XYZ direction;
            switch (side)
            {
                case LayerType.Exterior:
                case LayerType.Outer:
                    direction = (host as Wall)?.Orientation;
                    break;
                case LayerType.Interior:
                case LayerType.Inner:
                    direction = (host as Wall)?.Orientation.Negate();
                    break;
                case LayerType.Top:
                case LayerType.Coating1:
                    direction = XYZ.BasisZ;
                    break;
                case LayerType.Bottom:
                    direction = XYZ.BasisZ.Negate();
                    break;
                default:
                    direction = null;
                    break;
            }

            if (direction == null)
            {
                return new List<FaceInfo>();
            }

            IEnumerable<PlanarFace> faces = host.GetSolids().SelectMany(s => s.Faces.OfType<PlanarFace>());
            if (host is Wall wall && (wall.Location as LocationCurve)?.Curve is Arc arc && (side == LayerType.Exterior || side == LayerType.Outer || side == LayerType.Interior || side == LayerType.Inner))
            {
                // An arc wall's side is curved: each face of it looks away from (or towards) the arc's centre where it
                // lies, the way the wall's orientation does at the middle of the wall.
                XYZ middle = arc.Evaluate(0.5, true);
                double sign = (middle - arc.Center).DotProduct(direction) > 0 ? 1 : -1;
                return faces.Where(f => f.FaceNormal.DotProduct(RadialAt(arc, Centre(f)) * sign) > 1 - Tolerance)
                    .Select(f => new FaceInfo(f, f.Reference, host)).ToList();
            }

            return faces
                .Where(f => f.FaceNormal.DotProduct(direction) > 1 - Tolerance)
                .Select(f => new FaceInfo(f, f.Reference, host)).ToList();
        }

        /// <summary>The direction away from the arc's centre at <paramref name="point"/>, square to the arc's axis.</summary>
        private static XYZ RadialAt(Arc arc, XYZ point)
        {
            XYZ v = point - arc.Center;
            v -= arc.Normal * v.DotProduct(arc.Normal);
            return v.IsZeroLength() ? v : v.Normalize();
        }

        /// <summary>The mean of the face's edge end points.</summary>
        private static XYZ Centre(Face face)
        {
            List<XYZ> points = face.EdgeLoops.SelectMany(l => l).Select(e => e.AsCurve().GetEndPoint(0)).ToList();
            return points.Count == 0 ? XYZ.Zero : points.Aggregate(XYZ.Zero, (a, b) => a + b) / points.Count;
        }

        /// <summary>
        /// All faces of the element. For a family instance they are the faces of its type's geometry, and
        /// <paramref name="transform"/> is set to the instance's placement; otherwise model faces, the transform unchanged.
        /// </summary>
        public static List<FaceInfo> GetFacesAll(Element element, ref Transform transform)
        {
            GeometryElement geometry = element?.get_Geometry(new Options { ComputeReferences = true });
            var result = new List<FaceInfo>();
            if (geometry == null)
            {
                return result;
            }

            foreach (GeometryObject o in geometry)
            {
                if (o is Solid solid)
                {
                    result.AddRange(solid.Faces.Select(f => new FaceInfo(f, f.Reference, element)));
                }
                else if (o is GeometryInstance instance)
                {
                    transform = instance.Transform;
                    result.AddRange(instance.GetSymbolGeometry().OfType<Solid>().SelectMany(s => s.Faces).Select(f => new FaceInfo(f, f.Reference, element)));
                }
            }

            return result;
        }

        /// <summary>
        /// Where the curve crosses the faces, within their outlines: each face hit with its points. With
        /// <paramref name="startFromZero"/> the whole line through the curve is searched, not only the curve.
        /// </summary>
        public static List<Tuple<FaceInfo, List<XYZ>>> FindIntersections(Curve curve, List<FaceInfo> faces, bool startFromZero = false)
        {
            var result = new List<Tuple<FaceInfo, List<XYZ>>>();
            if (curve == null || faces == null)
            {
                return result;
            }

            Curve probe = curve;
            if (startFromZero && curve is Line line)
            {
                probe = Line.CreateUnbound(line.Origin, line.Direction);
            }

            foreach (FaceInfo face in faces.Where(f => f?.F != null))
            {
                List<XYZ> points = IntersectionUtils.FindIntersectionMethod(probe, face.F);
                if (points != null && points.Count > 0)
                {
                    result.Add(Tuple.Create(face, points));
                }
            }

            return result;
        }

        /// <summary>
        /// Where the curve crosses the planes of the flat faces, whatever the faces' outlines: each face with its point.
        /// With <paramref name="asUnbound"/> a line is taken as unbound.
        /// </summary>
        public static List<Tuple<FaceInfo, List<XYZ>>> FindIntersectionsByFacePlanes(Curve curve, List<FaceInfo> faces, bool asUnbound = true)
        {
            var result = new List<Tuple<FaceInfo, List<XYZ>>>();
            foreach (FaceInfo face in faces ?? new List<FaceInfo>())
            {
                if (face?.F is PlanarFace planar)
                {
                    XYZ point = IntersectionUtils.CurvePlaneIntersection(curve, PlaneUtils.GetPlane(planar), asUnbound);
                    if (point != null)
                    {
                        result.Add(Tuple.Create(face, new List<XYZ> { point }));
                    }
                }
            }

            return result;
        }

        /// <summary>The direction to the right on the plane, for a given slope (bottom to top) direction: slope × normal.</summary>
        public static void DefineRightDirectionVectorByFacePlaneAndSlopeDirection(FaceInfo face, Plane plane, XYZ slopeDirection, ref XYZ rightDirection)
        {
            XYZ normal = plane?.Normal ?? face?.N;
            if (normal == null || slopeDirection == null)
            {
                return;
            }

            XYZ right = slopeDirection.CrossProduct(normal);
            if (!right.IsZeroLength())
            {
                rightDirection = right.Normalize();
            }
        }

        /// <summary>
        /// The slope of the plane (the part of the model's up in it, bottom to top) and the direction to the right on it;
        /// for a level plane, which has no slope, the model's Y as slope.
        /// </summary>
        public static void DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(FaceInfo face, Plane plane, out XYZ slopeDirection, out XYZ rightDirection)
        {
            XYZ normal = (plane?.Normal ?? face?.N ?? XYZ.BasisZ).Normalize();
            XYZ up = XYZ.BasisZ - normal * XYZ.BasisZ.DotProduct(normal);
            slopeDirection = up.IsZeroLength() ? XYZ.BasisY : up.Normalize();
            rightDirection = slopeDirection.CrossProduct(normal).Normalize();
        }
    }
}
