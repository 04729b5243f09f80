using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry.Extensions;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;

namespace FenteTia.CutOpening.Structural.Utils
{
    /// <summary>
    /// Geometry steps shared by the older opening insertion code (walls, floors, ceilings and roofs). The size
    /// recalculation now lives in <see cref="DimensionsAndShape"/>; this class passes it on.
    /// </summary>
    public static class CommonOpening
    {
        /// <summary>
        /// Same as <see cref="DimensionsAndShape.GetWHRecalculated"/>: widens the opening of an element slanting
        /// through a host of <paramref name="hostThickness"/>.
        /// </summary>
        public static void GetWHRecalculated(double width, double height, double horizontal_delta, double vertical_delta,
            double hostThickness, out double widthRecalculated, out double heightRecalculated)
        {
            DimensionsAndShape.GetWHRecalculated(width, height, horizontal_delta, vertical_delta, hostThickness,
                out widthRecalculated, out heightRecalculated);
        }

        /// <summary>
        /// Reads the inputs of the two host planes from the crossed faces: <paramref name="topFace"/> and
        /// <paramref name="bottomFace"/> get a point of the first and of the second planar face, and
        /// <paramref name="insertionFace"/> the normal of the first, each in model coordinates (through the face's
        /// transform, when it has one). With fewer than two planar faces nothing is set.
        /// </summary>
        public static void ExtractTopBottomFacesForPlaneCreation(List<Tuple<Face, Transform>> intersectingFaces,
            ref XYZ topFace, ref XYZ bottomFace, ref XYZ insertionFace)
        {
            if (intersectingFaces == null)
            {
                return;
            }

            List<Tuple<PlanarFace, Transform>> planarFaces = intersectingFaces
                .Where(f => f?.Item1 is PlanarFace)
                .Select(f => Tuple.Create((PlanarFace)f.Item1, f.Item2))
                .ToList();
            if (planarFaces.Count < 2)
            {
                return;
            }

            Transform first = planarFaces[0].Item2 ?? Transform.Identity;
            Transform second = planarFaces[1].Item2 ?? Transform.Identity;
            topFace = first.OfPoint(planarFaces[0].Item1.Origin);
            bottomFace = second.OfPoint(planarFaces[1].Item1.Origin);
            insertionFace = first.OfVector(planarFaces[0].Item1.FaceNormal).Normalize();
        }

        /// <summary>
        /// For a floor, ceiling or roof: the crossed face on the upper side of the host, i.e. the face of the highest
        /// crossing point, which becomes <paramref name="insertPoint"/>. Faces and points go by index; with no pair of
        /// them, null is returned and <paramref name="insertPoint"/> is kept.
        /// </summary>
        public static Face GetPointAndFaceForRoofFloor(List<Face> intersectingFaces, List<XYZ> intersectingPoints, ref XYZ insertPoint)
        {
            if (intersectingFaces == null || intersectingPoints == null)
            {
                return null;
            }

            int count = Math.Min(intersectingFaces.Count, intersectingPoints.Count);
            int upper = -1;
            for (int i = 0; i < count; i++)
            {
                if (intersectingFaces[i] == null || intersectingPoints[i] == null)
                {
                    continue;
                }

                if (upper < 0 || intersectingPoints[i].Z > intersectingPoints[upper].Z)
                {
                    upper = i;
                }
            }

            if (upper < 0)
            {
                return null;
            }

            insertPoint = intersectingPoints[upper];
            return intersectingFaces[upper];
        }

        /// <summary>
        /// The crossing of <paramref name="line"/> (bounded, as given) with the planes of the host's planar faces: the
        /// points of the planes that the line reaches inside the host's bounding box, ordered from the line's start, go
        /// into <paramref name="intersectionPoints"/> and their faces into <paramref name="faces"/>. Unlike the face
        /// search, a point counts even where the face itself has a hole, so a line through a wall gives its entry and
        /// exit points.
        /// </summary>
        public static void FindIntersectionDataByPlanes(Element host, ref List<Face> faces, Line line, ref List<XYZ> intersectionPoints)
        {
            faces = faces ?? new List<Face>();
            intersectionPoints = intersectionPoints ?? new List<XYZ>();
            if (host == null || line == null)
            {
                return;
            }

            const double tolerance = 1.0e-6;
            BoundingBoxXYZ box = host.get_BoundingBox(null);
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ direction = end - start;
            var hits = new List<Tuple<double, XYZ, Face>>();
            foreach (PlanarFace face in host.GetSolids().GetFaces().OfType<PlanarFace>())
            {
                double along = direction.DotProduct(face.FaceNormal);
                if (Math.Abs(along) < tolerance)
                {
                    continue;
                }

                double t = (face.Origin - start).DotProduct(face.FaceNormal) / along;
                if (t < -tolerance || t > 1 + tolerance)
                {
                    continue;
                }

                XYZ point = start + direction * t;
                if (box != null && (point.X < box.Min.X - tolerance || point.Y < box.Min.Y - tolerance || point.Z < box.Min.Z - tolerance
                    || point.X > box.Max.X + tolerance || point.Y > box.Max.Y + tolerance || point.Z > box.Max.Z + tolerance))
                {
                    continue;
                }

                if (hits.Any(h => h.Item2.IsAlmostEqualTo(point, tolerance)) || intersectionPoints.Any(p => p.IsAlmostEqualTo(point, tolerance)))
                {
                    continue;
                }

                hits.Add(Tuple.Create(t, point, (Face)face));
            }

            foreach (Tuple<double, XYZ, Face> hit in hits.OrderBy(h => h.Item1))
            {
                intersectionPoints.Add(hit.Item2);
                faces.Add(hit.Item3);
            }
        }

        /// <summary>
        /// Same as <see cref="FindIntersectionDataByPlanes(Element, ref List{Face}, Line, ref List{XYZ})"/> for a
        /// location curve: a straight curve is crossed with the host's face planes; any other curve by the line between
        /// its ends.
        /// </summary>
        public static void FindIntersectionDataByPlanes(UIApplication uiApp, Element host, Curve curve, ref List<XYZ> intersectionPoints)
        {
            if (curve == null)
            {
                return;
            }

            Line line = curve as Line ?? Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
            var faces = new List<Face>();
            FindIntersectionDataByPlanes(host, ref faces, line, ref intersectionPoints);
        }

        /// <summary>
        /// Value of the opening family's rotate parameter: the angle from the instance's hand orientation to
        /// <paramref name="widthVector"/>, measured on the plane of the opening profile (normal facing x hand).
        /// </summary>
        public static double GetFamilyRotateAngle(XYZ widthVector, FamilyInstance familyInstance)
        {
            XYZ hand = familyInstance.HandOrientation;
            XYZ normal = familyInstance.FacingOrientation.CrossProduct(hand);
            return hand.AngleOnPlaneTo(widthVector.Normalize(), normal);
        }

        /// <summary>
        /// Same as <see cref="GetFamilyRotateAngle(XYZ, FamilyInstance)"/> with the width vector of the MEP profile.
        /// </summary>
        public static double GetFamilyRotateAngle(MepCurveWHVectors mepCurveWHVectors, FamilyInstance familyInstance)
        {
            return GetFamilyRotateAngle(mepCurveWHVectors.WidthVector, familyInstance);
        }

        /// <summary>
        /// Same as <see cref="FenteTia.Geometry.IntersectionUtils.FindIntersectionsMethod(Line, Element, ref List{Face}, UIApplication)"/>:
        /// the points where <paramref name="line"/> crosses the faces of <paramref name="host"/>, the faces crossed
        /// going into <paramref name="faces"/> in the same order.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Line line, Element host, ref List<Face> faces, UIApplication uiApp)
        {
            return FenteTia.Geometry.IntersectionUtils.FindIntersectionsMethod(line, host, ref faces, uiApp);
        }

        /// <summary>
        /// Where the line of an element crossing a beam or column enters and leaves it: the line is extended by 1000
        /// at both ends and crossed with the host's faces; <paramref name="pointsAndFaces"/> gets every crossing in the
        /// order of the line, <paramref name="outerPoints"/> and <paramref name="outerFaces"/> the first and the last of
        /// them (faces without transform: the host's own coordinates). With fewer than two crossings the outer lists
        /// stay empty. The caller compares the outer points with the unextended line to tell whether the element passes
        /// right through.
        /// </summary>
        public static void GetOuterIntersectionDataFromBeamByColumn(UIApplication uiApp, Element host, Line line,
            ref List<XYZ> outerPoints, ref List<Tuple<Face, Transform>> outerFaces, ref List<PointAndFace> pointsAndFaces)
        {
            const double extension = 1000.0;
            outerPoints = new List<XYZ>();
            outerFaces = new List<Tuple<Face, Transform>>();
            pointsAndFaces = new List<PointAndFace>();
            if (host == null || line == null)
            {
                return;
            }

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ direction = (end - start).Normalize();
            Line extended = Line.CreateBound(start - direction * extension, end + direction * extension);
            var faces = new List<Face>();
            List<XYZ> points = FindIntersectionsMethod(extended, host, ref faces, uiApp) ?? new List<XYZ>();
            for (int i = 0; i < points.Count; i++)
            {
                pointsAndFaces.Add(new PointAndFace(points[i], i < faces.Count ? faces[i] : null));
            }

            pointsAndFaces = pointsAndFaces.OrderBy(p => (p.Point - start).DotProduct(direction)).ToList();
            if (pointsAndFaces.Count < 2)
            {
                return;
            }

            PointAndFace first = pointsAndFaces[0];
            PointAndFace last = pointsAndFaces[pointsAndFaces.Count - 1];
            outerPoints.Add(first.Point);
            outerPoints.Add(last.Point);
            outerFaces.Add(Tuple.Create(first.Face, (Transform)null));
            outerFaces.Add(Tuple.Create(last.Face, (Transform)null));
        }

        /// <summary>
        /// True when the grid row's element is the opening of its pair: a Generic Model family instance that is the
        /// pair's inserted element.
        /// </summary>
        public static bool IsOpening(this FenteTia.ElementExtentions.ElementInfoCS info)
        {
            var pair = info?.AdditionalData as FenteTia.CutOpening.Structural.Models.Pair.ElementPair;
            Element element = info?.Element;
            return pair?.oElement != null && element is FamilyInstance && element.Id == pair.oElement.Id &&
                   element.Category?.Id.Value == (long)BuiltInCategory.OST_GenericModel;
        }
    }
}
