/*
 * Computes how much an opening must grow along its W and H directions so that it covers both
 * intersection points on the host. Provide sends each side vector and the two intersection points
 * to CalculateDelta, then stores the results in a DeltaWH. A null side vector leaves that
 * component at its default of zero.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation
{
    public class DeltaHWProvider : IValueProvider<OpeningCreationData, DeltaWH>
    {
        public DeltaWH Provide(OpeningCreationData item)
        {
            DeltaWH deltaWH = new DeltaWH();
            var hostPlane = Geometry.PlaneUtils.NewPlane(item.InsertionData.InsertionPointNormal, item.InsertionData.IntersectionPoint);

            if (item.InsertionData.WVonHost != null)
            {
                deltaWH.W = CalculateDelta(item.InsertionData.WVonHost, item.InsertionData.IntersectionPoint, item.InsertionData.IntersectionOppositePoint);
            }
            if (item.InsertionData.HVonHost != null)
            {
                deltaWH.H = CalculateDelta(item.InsertionData.HVonHost, item.InsertionData.IntersectionPoint, item.InsertionData.IntersectionOppositePoint);
            }
            return deltaWH;
        }

        /// <summary>
        /// Builds a plane through point from the side vector and measures how far each point lies
        /// from its projection. Because point lies on that plane, the opposite point sets the
        /// result. For example, side vector (1,0,0), point (0,0,0) and opposite point (0.2,0,1)
        /// give the plane x = 0 and a delta of 0.2.
        /// </summary>
        public static double CalculateDelta(XYZ sideVectorOnHost, XYZ point, XYZ pointOpposite)
        {
            if(sideVectorOnHost != null && point != null && pointOpposite != null)
            {
                Plane plane = PlaneUtils.NewPlane(sideVectorOnHost, point);
                XYZ projectedPoint1 = ProjectionUtils.PointProjectionOnPlane(plane, point);
                XYZ projectedPoint2 = ProjectionUtils.PointProjectionOnPlane(plane, pointOpposite);
                double deltaDelta = projectedPoint1.DistanceTo(point);
                double deltaDeltaOpposite = projectedPoint2.DistanceTo(pointOpposite);
                return Math.Max(deltaDelta, deltaDeltaOpposite);
            }    
            // Any null argument yields zero, so a missing vector or point adds no widening.
            return 0;
        }
    }
}
