using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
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
    }
}
