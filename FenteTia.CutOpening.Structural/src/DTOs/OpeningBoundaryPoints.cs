/*
 * Links an element pair to the boundary points on the insertion side and the opposite side of an
 * opening.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.Utilities;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.DTOs
{
    public class OpeningBoundaryPoints
    {
        public ElementPair Pair { get; set; }
        public BoundaryPoints InsertionSide { get; set; }
        public BoundaryPoints OpositeSide { get; set; }

        /// <summary>
        /// Builds a new list on every read, with insertion-side points first and then opposite-side
        /// points. A side that is null or has no points is skipped, so with both missing the result
        /// is an empty list, never null.
        /// </summary>
        public List<XYZ> AllPoints
        {
            get
            {
                List<XYZ> pnts = new List<XYZ>();
                if (!CollectionUtils.IsNullOrEmptyIList(InsertionSide?.AllPoints))
                {
                    pnts.AddRange(InsertionSide.AllPoints);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(OpositeSide?.AllPoints))
                {
                    pnts.AddRange(OpositeSide.AllPoints);
                }
                return pnts;
            }
        }
    }
}
