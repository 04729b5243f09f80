/*
 * Builds one Outline around a group of element pairs before they are joined. Each pair is turned
 * into opening boundary points by the injected IOpeningBoundaryPointsProvider. The minimum and
 * maximum corners of every pair's bounding-box outline are then added. GetOutlineFromPoints spans
 * all of these points.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;
using Autodesk.Revit.UI;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.PreJoinOutlineSearch
{
    public class PreJoinOutlineProvider : IPreJoinOutlineProvider
    {
        private IOpeningBoundaryPointsProvider _pairBoundaryPointsProvider;
        public PreJoinOutlineProvider(IOpeningBoundaryPointsProvider pairBoundaryPointsProvider)
        {
            _pairBoundaryPointsProvider = pairBoundaryPointsProvider;
        }

        /// <summary>
        /// Returns null when no pair yields boundary points: a null provider, an empty list, or
        /// pairs the provider rejects. A null pairs list or any throwing step also gives null. The
        /// pairs' boxes alone never produce an outline.
        /// </summary>
        public Outline Provide(List<ElementPair> pairs)
        {
            Outline outline = null;
            try
            {
                List<OpeningBoundaryPoints> boundaryPoints = new List<OpeningBoundaryPoints>();

                foreach (ElementPair pair in pairs)
                {
                    // The null-conditional call makes a missing provider skip every pair instead
                    // of throwing.
                    var points = _pairBoundaryPointsProvider?.Provide(pair);
                    if (points != null)
                        boundaryPoints.Add(points);
                }

                if (!boundaryPoints.IsNullOrEmptyIList())
                {
                    var allPoints = boundaryPoints.SelectMany(x => x.AllPoints).ToList();
                    // All boundary points are kept; the pairs' bounding boxes widen the outline
                    // from there.
                    var pairPoints = allPoints;

                    foreach (var pair in pairs)
                    {
                        var outlinePair = pair.BBoxOutline;
                        // Null or empty bounding outlines are skipped, so only real boxes add
                        // corners.
                        if (outlinePair != null && !outlinePair.IsEmpty)
                        {
                            pairPoints.Add(outlinePair.MinimumPoint);
                            pairPoints.Add(outlinePair.MaximumPoint);
                        }
                    }

                    outline = pairPoints.ToArray().GetOutlineFromPoints();
                }
            }
            catch
            {
                outline = null;
            }

            return outline;
        }
    }
}
