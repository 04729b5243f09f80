/*
 * Finds the insertion plane for a joined opening in a wall whose location curve is an arc. Provide
 * checks the host, then CalculatePlaneForArcWall picks the exterior or interior cylindrical face
 * that holds the opening face. It casts a horizontal line from the arc centre through the middle
 * of the opening boundary points. The plane sits at the first hit on that face, with the line's
 * direction as its normal. Any other host, and any exception, gives null.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;
using Autodesk.Revit.UI;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.InsertionPlaneProvider
{
    public class ArcWallPlaneProvider : IInsertionPlaneProvider
    {
        private CoBimCoreManager _docH;
        public ArcWallPlaneProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Позволяет получить плоскость вставки в случае арочной стены
        /// </summary>
        public Plane Provide(JoinOpeningInsertionData item)
        {
            Plane plane = null;
            try
            {
                // Wall is tested first, so GetLocationCurveCurve is only reached for walls. A
                // straight wall's location curve fails the Arc test and leaves null.
                if (item.Host.E is Wall && item.Host.E.GetLocationCurveCurve() is Arc)
                {
                    plane = CalculatePlaneForArcWall(item);
                }
            }
            catch
            {
            }

            return plane;
        }

        private Plane CalculatePlaneForArcWall(JoinOpeningInsertionData item)
        {
            Plane plane = null;
            try
            {
                var externalFaceCylinder =
                    (item.Host.E as Wall).GetWallExteriorCylindricalFacePlane();
                var internalFaceCylinder =
                    (item.Host.E as Wall).GetWallInteriorCylindricalFacePlane();

                Curve locationCurveClosestToFace = null;
                CylindricalFace cylindricalFace = null;

                // The exterior face is tried first. If item.F lies on neither cylinder,
                // cylindricalFace stays null and the method returns null. Each face is paired with
                // the location curve on its own side, so the centre below comes from the arc on
                // that same side.
                if (externalFaceCylinder.IsOnFace(item.F))
                {
                    cylindricalFace = externalFaceCylinder;
                    locationCurveClosestToFace = (item.Host.E as Wall).GetWallExteriorLocationCurve();
                }
                else if (internalFaceCylinder.IsOnFace(item.F))
                {
                    cylindricalFace = internalFaceCylinder;
                    locationCurveClosestToFace = (item.Host.E as Wall).GetWallInteriorLocationCurve();
                }

                if (cylindricalFace != null)
                {
                    var pointMidle = CalculateOpeningBoundaryPointsMidlePoint(item.OpeningsBoundaryPoints);
                    var centre = (locationCurveClosestToFace as Arc).Center;

                    // The centre is raised to the midpoint's height so the direction vector is
                    // horizontal. E.g. centre (0,0,0) and midpoint (5,0,3) give centre (0,0,3) and
                    // direction (5,0,0).
                    centre = new XYZ(centre.X, centre.Y, pointMidle.Z);

                    var directionVector = centre.GetVector(pointMidle);
                    // The unbound line crosses the cylinder where the radial line meets the wall
                    // face. The first intersection becomes the plane origin and the radial
                    // direction its normal. No intersection leaves null.
                    var ints = LineUtils.NewLineUnbound(centre, directionVector)
                        .FindIntersectionMethod(cylindricalFace);

                    if (!ints.IsNullOrEmptyIList())
                    {
                        plane = PlaneUtils.NewPlane(directionVector, ints[0]);
                    }
                }
            }
            catch
            {
            }

            return plane;
        }

        /// <summary>
        /// Gathers the insertion-side points of all boundaries and drops duplicates, so a point
        /// shared by several boundaries counts once, then takes their middle point. When called
        /// from CalculatePlaneForArcWall, its exceptions end in that method's catch.
        /// </summary>
        public XYZ CalculateOpeningBoundaryPointsMidlePoint(List<OpeningBoundaryPoints> boundaryPoints)
        {
            var points = boundaryPoints.SelectMany(x => x.InsertionSide.AllPoints).ToList();

            var pointMidle = points
                .GetDistinctPoints()
                .GetMiddlePoint();

            return pointMidle;
        }
    }
}
