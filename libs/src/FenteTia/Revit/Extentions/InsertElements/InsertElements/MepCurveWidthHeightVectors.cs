using Autodesk.Revit.DB;
using FenteTia.MepUtils;

namespace FenteTia.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The width and height directions of an MEP curve, from a connector's coordinate system: width along its BasisX,
    /// height along its BasisY.
    /// </summary>
    public static class MepCurveWidthHeightVectors
    {
        private static MepCurveWHVectors From(Connector c) =>
            c == null ? null : new MepCurveWHVectors(c.CoordinateSystem.BasisX, c.CoordinateSystem.BasisY, c);

        /// <summary>From the first connector of the curve; null for an element without connectors.</summary>
        public static MepCurveWHVectors GetMepCurveWHVectors(MEPCurve mepCurve) => From(mepCurve?.GetConnectors().FirstOrDefault());

        /// <summary>From the connector at the start point of the curve.</summary>
        public static MepCurveWHVectors GetMepCurveWHVectorsByConnectorOnStartPoint(MEPCurve mepCurve)
        {
            XYZ start = (mepCurve?.Location as LocationCurve)?.Curve.GetEndPoint(0);
            return start == null ? null : From(mepCurve.GetConnectors().OrderBy(c => c.Origin.DistanceTo(start)).FirstOrDefault());
        }

        /// <summary>
        /// From the connector that points along the curve's positive direction (start to end), so that curves drawn either
        /// way give the same vectors for the same direction.
        /// </summary>
        public static MepCurveWHVectors GetMepCurveWHVectorsByPositiveDirection(this Element mepCurve)
        {
            Curve curve = (mepCurve?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }

            XYZ direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            return From(mepCurve.GetConnectors().OrderByDescending(c => c.CoordinateSystem.BasisZ.DotProduct(direction)).FirstOrDefault());
        }
    }
}
