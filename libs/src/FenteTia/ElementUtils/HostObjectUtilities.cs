using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Sizes of host elements.</summary>
    public static class HostObjectUtilities
    {
        /// <summary>
        /// The thickness of a host: a wall's width, a floor's, ceiling's or roof's thickness; for another element the
        /// smallest side of its bounding box; 0 when none is known.
        /// </summary>
        public static double GetHostThickness(Element host)
        {
            switch (host)
            {
                case HostObject hostObject:
                    return GetThickness(hostObject);
                case null:
                    return 0;
                default:
                    BoundingBoxXYZ box = host.get_BoundingBox(null);
                    if (box == null)
                    {
                        return 0;
                    }

                    XYZ size = box.Max - box.Min;
                    return Math.Min(size.X, Math.Min(size.Y, size.Z));
            }
        }

        /// <summary>A wall's width, a floor's, ceiling's or roof's thickness; 0 for other host objects.</summary>
        public static double GetThickness(HostObject host)
        {
            switch (host)
            {
                case Wall wall:
                    return wall.Width;
                case CeilingAndFloor slab:
                    return slab.Thickness;
                case RoofBase roof:
                    return roof.Thickness;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The direction from a host's bottom to its top along its faces: the model's up for a wall; up the slope of a
        /// sloped floor, ceiling or roof (from its largest upward face); null for a level one.
        /// </summary>
        public static XYZ GetHostObjectBottomToTopVector(HostObject host)
        {
            if (host is Wall)
            {
                return XYZ.BasisZ;
            }

            PlanarFace top = host?.get_Geometry(new Options())?.OfType<Solid>().SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.Z > 1e-6).OrderByDescending(f => f.Area).FirstOrDefault();
            if (top == null)
            {
                return null;
            }

            XYZ up = XYZ.BasisZ - top.FaceNormal * top.FaceNormal.Z;
            return up.GetLength() < 1e-6 ? null : up.Normalize();
        }

        /// <summary>The cylinder face the arc lies on: around the arc's axis through its centre, of its radius.</summary>
        public static CylindricalFace GetCylindricalFaceOnArc(Arc arc) => arc == null ? null : new CylindricalFace(arc.Center, arc.Normal, arc.Radius);
    }
}

namespace FenteTia.ElementUtils
{
    public static class HostObjectElementExtensions
    {
        private static IEnumerable<PlanarFace> TopFaces(HostObject host) =>
            Geometry.Extensions.FaceExtensions.GetSolids(host).SelectMany(s => s.Faces.OfType<PlanarFace>()).Where(f => f.FaceNormal.Z > 1e-6);

        /// <summary>True when every upward face of the host is planar with one normal (a flat, unsloped top).</summary>
        public static bool AllTopFacesArePlanarWithSameNormal(this HostObject host)
        {
            var faces = TopFaces(host).ToList();
            return faces.Count > 0 && faces.All(f => f.FaceNormal.IsAlmostEqualTo(faces[0].FaceNormal));
        }

        /// <summary>The normal of the host's top (a wall's orientation for a wall).</summary>
        public static XYZ GetHostObjectNormal(this HostObject host) =>
            host is Wall wall ? wall.Orientation : TopFaces(host).FirstOrDefault()?.FaceNormal ?? XYZ.BasisZ;

        /// <summary>The element's parameter, or its type's when the element has none.</summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, BuiltInParameter parameter) =>
            element?.get_Parameter(parameter) ?? element?.Document?.GetElement(element.GetTypeId())?.get_Parameter(parameter);

        /// <summary>True for a curtain wall (a wall whose type is of the curtain kind).</summary>
        public static bool IsCurtainWall(this Wall wall) => wall?.WallType?.Kind == WallKind.Curtain;

        /// <summary>True when the element is placed along a straight line.</summary>
        public static bool IsElementLineBased(this Element e) => (e?.Location as LocationCurve)?.Curve is Line;
    }
}
