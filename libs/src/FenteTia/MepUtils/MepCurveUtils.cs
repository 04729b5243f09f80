using Autodesk.Revit.DB;

namespace FenteTia.MepUtils
{
    /// <summary>Sizes of MEP curves.</summary>
    public static class MepCurveUtils
    {
        /// <summary>The duct or pipe an insulation or lining covers; null when it is gone.</summary>
        public static Element GetMepCurveElement(this InsulationLiningBase insulation) => insulation?.Document.GetElement(insulation.HostElementId);

        /// <summary>
        /// A stand-in axis for a fitting without one: the line through its location point along its hand orientation, as
        /// long as the distance between its first two connectors (1 ft without them).
        /// </summary>
        public static Line GetFittingDummyLocationCurveByHandOrientationAndLocationPoint(this FamilyInstance fitting)
        {
            XYZ point = (fitting?.Location as LocationPoint)?.Point;
            if (point == null)
            {
                return null;
            }

            List<Connector> connectors = fitting.GetConnectors();
            double length = connectors.Count >= 2 ? connectors[0].Origin.DistanceTo(connectors[1].Origin) : 1;
            XYZ d = fitting.HandOrientation * (Math.Max(length, 1e-3) / 2);
            return Line.CreateBound(point - d, point + d);
        }

        /// <summary>The thickness of the insulation around a duct or pipe; 0 when it has none.</summary>
        public static double GetInsullationThickness(this Element element)
        {
            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS, BuiltInParameter.RBS_INSULATION_THICKNESS_FOR_DUCT, BuiltInParameter.RBS_INSULATION_THICKNESS_FOR_PIPE })
            {
                Parameter parameter = element?.get_Parameter(p);
                if (parameter != null && parameter.HasValue)
                {
                    return parameter.AsDouble();
                }
            }

            return 0;
        }

        /// <summary>
        /// The outside diameter of a round MEP curve: a pipe's outside-diameter parameter, the diameter of a round duct,
        /// flex duct or conduit; null for an element without one (a rectangular duct, a cable tray). With
        /// <paramref name="withInsulation"/> the insulation is added on both sides.
        /// </summary>
        public static double? GetPipeOuterDiameter(this Element element, bool withInsulation = true)
        {
            double? diameter = null;
            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_PIPE_OUTER_DIAMETER, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM })
            {
                Parameter parameter = element?.get_Parameter(p);
                if (parameter != null && parameter.HasValue)
                {
                    diameter = parameter.AsDouble();
                    break;
                }
            }

            if (!diameter.HasValue)
            {
                return null;
            }

            return diameter.Value + (withInsulation ? 2 * GetInsullationThickness(element) : 0);
        }

        /// <summary>A pipe's inside diameter: its diameter parameter, else its connector size; null for other elements.</summary>
        public static double? GetPipeInnerDiameter(this Element element)
        {
            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM })
            {
                Parameter parameter = element?.get_Parameter(p);
                if (parameter != null && parameter.HasValue)
                {
                    return parameter.AsDouble();
                }
            }

            return element is MEPCurve { Shape: ConnectorProfileType.Round } curve ? curve.Diameter : (double?)null;
        }
    }
}
