using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>Where curves cross planes, faces, curves and elements.</summary>
    public static class IntersectionUtils
    {
        /// <summary>
        /// The point where the curve crosses the plane; null when it does not. With <paramref name="asUnbound"/> a line
        /// is taken as unbound. A curve that is not a line is followed by its tessellation.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, bool asUnbound = false)
        {
            if (curve == null || plane == null)
            {
                return null;
            }

            if (curve is Line line)
            {
                double denominator = line.Direction.DotProduct(plane.Normal);
                if (Math.Abs(denominator) < 1e-12)
                {
                    return null;
                }

                double t = (plane.Origin - line.Origin).DotProduct(plane.Normal) / denominator;
                return asUnbound || line.IsInside(t) ? line.Origin + line.Direction * t : null;
            }

            IList<XYZ> points = curve.Tessellate();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                double d0 = (points[i] - plane.Origin).DotProduct(plane.Normal), d1 = (points[i + 1] - plane.Origin).DotProduct(plane.Normal);
                if (d0 * d1 <= 0 && Math.Abs(d0 - d1) > 1e-12)
                {
                    return points[i] + (points[i + 1] - points[i]) * (d0 / (d0 - d1));
                }
            }

            return null;
        }

        /// <summary>The points where the curve crosses the face; null when it misses it.</summary>
        public static List<XYZ> FindIntersectionMethod(this Curve curve, Face face)
        {
            if (curve == null || face == null || face.Intersect(curve, out IntersectionResultArray results) != SetComparisonResult.Overlap)
            {
                return null;
            }

            return results.Select(r => r.XYZPoint).ToList();
        }

        /// <summary>The point where the curve crosses the plane, as a list; null when it misses it.</summary>
        public static List<XYZ> FindIntersectionMethod(Curve curve, Plane plane)
        {
            XYZ point = CurvePlaneIntersection(curve, plane);
            return point == null ? null : new List<XYZ> { point };
        }

        /// <summary>The point where two curves cross; null when they do not.</summary>
        public static XYZ GetCurvesIntersectionPoint(Curve a, Curve b)
        {
            if (a == null || b == null || a.Intersect(b, out IntersectionResultArray results) != SetComparisonResult.Overlap)
            {
                return null;
            }

            return results.FirstOrDefault()?.XYZPoint;
        }

        /// <summary>The points where the line crosses the faces of the element's solids.</summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element element)
        {
            var faces = new List<Face>();
            return FindIntersectionsMethod(line, element, ref faces, null);
        }

        /// <summary>
        /// The points where the line crosses the faces of the element's solids, one per point; the faces crossed are
        /// added to <paramref name="faces"/>, in the same order.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element element, ref List<Face> faces, Autodesk.Revit.UI.UIApplication uiApp)
        {
            var points = new List<XYZ>();
            faces ??= new List<Face>();
            foreach (Solid solid in GeometrySolids(element))
            {
                foreach (Face face in solid.Faces)
                {
                    foreach (XYZ p in FindIntersectionMethod(line, face) ?? new List<XYZ>())
                    {
                        if (!points.Any(q => q.IsAlmostEqualTo(p, 1e-6)))
                        {
                            points.Add(p);
                            faces.Add(face);
                        }
                    }
                }
            }

            return points;
        }

        /// <summary>The lines where <paramref name="face"/> meets the other flat faces, within both faces' outlines.</summary>
        public static List<Curve> CollectIntersections(this Face face, List<Face> faces)
        {
            var result = new List<Curve>();
            if (!(face is PlanarFace a) || faces == null)
            {
                return result;
            }

            foreach (PlanarFace b in faces.OfType<PlanarFace>())
            {
                XYZ direction = a.FaceNormal.CrossProduct(b.FaceNormal);
                if (direction.IsZeroLength())
                {
                    continue;
                }

                // A point on both planes: the closest to a's origin.
                XYZ n1 = a.FaceNormal, n2 = b.FaceNormal;
                double d1 = n1.DotProduct(a.Origin), d2 = n2.DotProduct(b.Origin);
                XYZ point = (n2.CrossProduct(direction) * d1 + direction.CrossProduct(n1) * d2) / direction.DotProduct(direction);
                Line line = Line.CreateUnbound(point, direction);
                List<double> ts = new[] { a, b }.SelectMany(f => f.EdgeLoops.SelectMany(l => l))
                    .Select(e => e.AsCurve())
                    .Select(c => GetCurvesIntersectionPoint(line, c))
                    .Where(p => p != null && a.ContainsPlanePoint(p) && b.ContainsPlanePoint(p))
                    .Select(p => (p - point).DotProduct(line.Direction)).ToList();
                if (ts.Count >= 2 && ts.Max() - ts.Min() > 1e-9)
                {
                    result.Add(Line.CreateBound(point + line.Direction * ts.Min(), point + line.Direction * ts.Max()));
                }
            }

            return result;
        }

        /// <summary>The solids of an element's geometry, those of its instances placed in the model.</summary>
        internal static List<Solid> FindSolids(Element element) => GeometrySolids(element).ToList();

        private static IEnumerable<Solid> GeometrySolids(Element element)
        {
            GeometryElement geometry = element?.get_Geometry(new Options { ComputeReferences = true });
            if (geometry == null)
            {
                yield break;
            }

            foreach (GeometryObject o in geometry)
            {
                if (o is Solid s && s.Faces.Size > 0)
                {
                    yield return s;
                }
                else if (o is GeometryInstance gi)
                {
                    foreach (Solid si in gi.GetInstanceGeometry().OfType<Solid>())
                    {
                        yield return si;
                    }
                }
            }
        }

        /// <summary>The points where the curve crosses the solid's faces, each with its face (the transform placing it).</summary>
        public static List<FaceAndPoint> FindIntersectionsWithFaces(Solid solid, Curve curve, Transform transform = null, bool transformPoints = false)
        {
            var result = new List<FaceAndPoint>();
            if (solid == null || curve == null)
            {
                return result;
            }

            foreach (Face face in solid.Faces)
            {
                var faceAndTransform = new FaceAndTransfom(face, transform);
                foreach (XYZ point in FindIntersectionMethod(curve, face) ?? new List<XYZ>())
                {
                    result.Add(new FaceAndPoint { Face = faceAndTransform, Point = transformPoints ? faceAndTransform.T.OfPoint(point) : point });
                }
            }

            return result;
        }

        /// <summary>
        /// The points where the line crosses the faces of the element's solids. A solid of an instance's symbol is met
        /// in the symbol's coordinates (the line taken there); its face keeps the instance transform and the point stays
        /// in the face's coordinates.
        /// </summary>
        public static List<FaceAndPoint> FindIntersectionsWithFacesWithSolidsWithTransform(Line line, Element element)
        {
            var result = new List<FaceAndPoint>();
            GeometryElement geometry = element?.get_Geometry(new Options { ComputeReferences = true });
            if (geometry == null || line == null)
            {
                return result;
            }

            foreach (GeometryObject o in geometry)
            {
                if (o is Solid solid)
                {
                    result.AddRange(FindIntersectionsWithFaces(solid, line));
                }
                else if (o is GeometryInstance instance)
                {
                    Curve local = line.CreateTransformed(instance.Transform.Inverse);
                    foreach (Solid symbolSolid in instance.GetSymbolGeometry().OfType<Solid>())
                    {
                        result.AddRange(FindIntersectionsWithFaces(symbolSolid, local, instance.Transform));
                    }
                }
            }

            return result;
        }
    }
}
