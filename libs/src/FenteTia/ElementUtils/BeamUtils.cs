using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementUtils
{
    /// <summary>Beams and columns crossed by MEP lines.</summary>
    public static class BeamUtils
    {
        public static Curve GetLocationCurveForBeam(Element beam) => (beam?.Location as LocationCurve)?.Curve;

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
