using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    /// <summary>Beams and columns crossed by MEP lines.</summary>
    public static class BeamUtils
    {
        public static Curve GetLocationCurveForBeam(Element beam) => (beam?.Location as LocationCurve)?.Curve;

        /// <summary>
        /// The line along the middle of a beam's section: its location curve moved to the centre of its solids across the
        /// section; with <paramref name="bound"/> cut to the solids' length, otherwise as long as the location curve.
        /// </summary>
        public static Curve GetCenterLine(this Element beam, bool bound)
        {
            Curve curve = GetLocationCurveForBeam(beam);
            if (!(curve is Line line))
            {
                return curve;
            }

            List<XYZ> points = Geometry.IntersectionUtils.FindSolids(beam).SelectMany(s => s.Vertices).ToList();
            if (points.Count == 0)
            {
                return curve;
            }

            XYZ d = line.Direction;
            XYZ centre = points.Aggregate(XYZ.Zero, (s, p) => s + p) / points.Count;
            XYZ offset = centre - line.Origin - d * (centre - line.Origin).DotProduct(d);
            if (!bound)
            {
                return line.CreateTransformed(Transform.CreateTranslation(offset));
            }

            double t0 = points.Min(p => (p - line.Origin).DotProduct(d)), t1 = points.Max(p => (p - line.Origin).DotProduct(d));
            return Line.CreateBound(line.Origin + offset + d * t0, line.Origin + offset + d * t1);
        }

        /// <summary>A framing type's section height (its "h" parameter, on the instance or its type); null when it has none.</summary>
        public static double? GetH(this Element beam) => SectionSize(beam, "h");

        /// <summary>A framing type's section width (its "b" parameter, on the instance or its type); null when it has none.</summary>
        public static double? GetB(this Element beam) => SectionSize(beam, "b");

        private static double? SectionSize(Element beam, string name)
        {
            Parameter p = beam == null ? null : ParameterUtilsAc.GetMultiLanguageParameter(beam, name);
            return p != null && p.StorageType == StorageType.Double && p.HasValue ? p.AsDouble() : (double?)null;
        }

        /// <summary>A beam's section width and height measured on its solids, across and up from its location line; unchanged without solids.</summary>
        public static void GetBeamWHbySolid(this Element beam, ref double width, ref double height)
        {
            XYZ along = GetBeamLocationLineVector(beam);
            List<XYZ> points = Geometry.IntersectionUtils.FindSolids(beam).SelectMany(s => s.Vertices).ToList();
            if (along == null || points.Count == 0)
            {
                return;
            }

            XYZ up = GetVectorByZ(beam);
            XYZ across = up.CrossProduct(along).Normalize();
            width = points.Max(p => p.DotProduct(across)) - points.Min(p => p.DotProduct(across));
            height = points.Max(p => p.DotProduct(up)) - points.Min(p => p.DotProduct(up));
        }

        /// <summary>The direction of a beam's location line; null for an element without one.</summary>
        public static XYZ GetBeamLocationLineVector(Element beam)
        {
            Curve curve = GetLocationCurveForBeam(beam);
            return curve == null ? null : (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        /// <summary>
        /// The beam's "up" across its section: its transform's Z for an instance, otherwise the model's Z made square to
        /// the location line.
        /// </summary>
        public static XYZ GetVectorByZ(Element beam)
        {
            XYZ along = GetBeamLocationLineVector(beam);
            XYZ up = beam is Instance instance ? instance.GetTransform().BasisZ : XYZ.BasisZ;
            if (along != null)
            {
                up = up - along * up.DotProduct(along);
            }

            return up.IsZeroLength() ? XYZ.BasisX : up.Normalize();
        }

        /// <summary>True when the line runs along the beam's (or column's) location line, either way, within 0.001 rad.</summary>
        public static bool CheckLocationLineColinearityWithBeamLocationLine(Line line, Element beam)
        {
            XYZ along = GetBeamLocationLineVector(beam);
            if (along == null || line == null)
            {
                return false;
            }

            return line.Direction.CrossProduct(along).GetLength() < 1e-3;
        }

        /// <summary>
        /// The first and last points where the line crosses the beam's solids, and the faces there with the transform
        /// of the solid (identity for solids already in model coordinates). Both lists are replaced.
        /// </summary>
        public static void GetOuterIntersectionDataFromBeam(UIApplication uiApp, Element beam, Line line, ref List<XYZ> points, ref List<Tuple<Face, Transform>> faces)
        {
            var hits = new List<(XYZ Point, Face Face)>();
            var allFaces = new List<Face>();
            List<XYZ> all = Geometry.IntersectionUtils.FindIntersectionsMethod(line, beam, ref allFaces, uiApp);
            for (int i = 0; i < all.Count; i++)
            {
                hits.Add((all[i], allFaces[i]));
            }

            points = new List<XYZ>();
            faces = new List<Tuple<Face, Transform>>();
            if (hits.Count == 0)
            {
                return;
            }

            XYZ origin = line.Origin, direction = line.Direction;
            var ordered = hits.OrderBy(h => (h.Point - origin).DotProduct(direction)).ToList();
            foreach (var hit in ordered.Count == 1 ? new[] { ordered[0] } : new[] { ordered.First(), ordered.Last() })
            {
                points.Add(hit.Point);
                faces.Add(Tuple.Create(hit.Face, Transform.Identity));
            }
        }
    }
}
