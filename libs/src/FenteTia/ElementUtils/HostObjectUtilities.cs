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

        /// <summary>The cylinder face the arc lies on: around the arc's axis through its centre, of its radius.</summary>
        public static CylindricalFace GetCylindricalFaceOnArc(Arc arc) => arc == null ? null : new CylindricalFace(arc.Center, arc.Normal, arc.Radius);
    }
}
