using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>The curves and faces of a wall's sides.</summary>
    public static class WallUtilities
    {
        /// <summary>The wall's location curve moved up by its base offset (the "Base Offset" parameter, 0 when absent).</summary>
        public static Curve GetLocationCurveByBaseOffset(this Wall wall)
        {
            Curve curve = (wall?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }

            double offset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0;
            return curve.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * offset));
        }

        /// <summary>The location curve moved half the width to the exterior side.</summary>
        public static Curve GetWallExteriorLocationCurve(this Wall wall) => OffsetCurve(wall, wall == null ? 0 : wall.Width / 2);

        /// <summary>The location curve moved half the width to the interior side.</summary>
        public static Curve GetWallInteriorLocationCurve(this Wall wall) => OffsetCurve(wall, wall == null ? 0 : -wall.Width / 2);

        /// <summary>The cylinder of an arc wall's exterior face; null for a straight wall.</summary>
        public static CylindricalFace GetWallExteriorCylindricalFacePlane(this Wall wall) => HostObjectUtilities.GetCylindricalFaceOnArc(GetWallExteriorLocationCurve(wall) as Arc);

        /// <summary>The cylinder of an arc wall's interior face; null for a straight wall.</summary>
        public static CylindricalFace GetWallInteriorCylindricalFacePlane(this Wall wall) => HostObjectUtilities.GetCylindricalFaceOnArc(GetWallInteriorLocationCurve(wall) as Arc);

        /// <summary>
        /// The location curve moved by <paramref name="distance"/> towards the exterior: a line sideways along the
        /// wall's orientation, an arc to a larger or smaller radius.
        /// </summary>
        private static Curve OffsetCurve(Wall wall, double distance)
        {
            Curve curve = (wall?.Location as LocationCurve)?.Curve;
            switch (curve)
            {
                case Line line:
                    return line.CreateTransformed(Transform.CreateTranslation(wall.Orientation * distance));
                case Arc arc:
                    XYZ middle = arc.Evaluate(0.5, true);
                    bool exteriorOutwards = (middle - arc.Center).DotProduct(wall.Orientation) > 0;
                    double radius = arc.Radius + (exteriorOutwards ? distance : -distance);
                    return Arc.Create(arc.Center, radius, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
                default:
                    return null;
            }
        }
    }
}
