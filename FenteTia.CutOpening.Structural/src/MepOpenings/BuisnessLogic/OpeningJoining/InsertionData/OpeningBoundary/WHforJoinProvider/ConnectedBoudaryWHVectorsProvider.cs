/*
 * Chooses the width and height directions for an opening that joins several element pairs in one
 * host. Provide branches on the host kind. A wall takes a horizontal width from the insertion
 * plane normal and Z as height. Other HostObjects build a frame from an upward plane normal and a
 * slope, taken from the roof slope arrow, the pairs' shared height vector or the face plane. Hosts
 * of any other kind go to the beam bounding-plane parser. Cases these rules don't cover use
 * WHByPoints, which works from the spread of the pairs' location points and the boundary points,
 * and every failure ends in null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Utilities;
using Autodesk.Revit.UI;
using FenteTia.ElementUtils;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.GeometryAnalyzer.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.WHforJoinProvider
{
    public class ConnectedBoudaryWHVectorsProvider : IConnectedBoudaryWHVectorsProvider
    {
        private CoBimCoreManager _docH;

        /// <summary>
        /// Built once in the constructor and reused by every call to
        /// WhByStructuralFramingBoundingPlanes.
        /// </summary>
        private IBeamParserBase _beamBoundingPlanesParser;

        public ConnectedBoudaryWHVectorsProvider(CoBimCoreManager docH)
        {
            _docH = docH;

            _beamBoundingPlanesParser = new BeamParserOnlyBoundigPlanesProvider().Construct(null);
        }

        public MepCurveWHVectors Provide(JoinOpeningInsertionData insertionData)
        {
            MepCurveWHVectors faceVectors = null;
            try
            {
                // Wall is tested before HostObject because Revit's Wall derives from HostObject. A
                // wall without an insertion plane returns null.
                if (insertionData.Host.E is Wall)
                {
                    if (insertionData.InsertionPlane != null)
                    {
                        // Rotating the plane normal a quarter turn about Z gives the width along
                        // the wall face. E.g. normal (1,0,0) gives width (0,1,0), with height
                        // (0,0,1).
                        return new MepCurveWHVectors(Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2)
                            .OfVector(insertionData.InsertionPlane.Normal), XYZ.BasisZ);
                    }
                }
                else if (insertionData.Host.E is HostObject)
                {
                    // The arrow is the slope only in the branch for a vertical normal. A non-null
                    // arrow also rules out the first branch.
                    var forcedSlopeDirection =
                        RoofUtilities.GetSlopeArrowDirection(insertionData.Host.E as RoofBase);

                    var hostFaceInfo = new FaceInfo(insertionData.F, null, insertionData.Host.E);

                    var insertionPlaneNormal = insertionData.InsertionPlane.Normal;
                    // A downward normal is flipped, so the frame and the left-right correction
                    // below always work with an upward normal, whichever face was hit.
                    if (insertionPlaneNormal.Z < 0) insertionPlaneNormal = insertionPlaneNormal.Negate();

                    // Without a slope arrow, a height vector shared by all pairs (each checked
                    // against the first) becomes the slope and fixes the right direction on the
                    // face plane. An empty Pairs list passes All, then Pairs[0] throws; the catch
                    // leaves null.
                    if (forcedSlopeDirection == null &&
                        insertionData.Pairs.All(x => x.WHV.HeigthVector.IsVectorsEqual(insertionData.Pairs[0].WHV.HeigthVector)))
                    {
                        forcedSlopeDirection = insertionData.Pairs[0].WHV.HeigthVector;
                        XYZ rightDirectionVector = null;
                        FaceInfo.DefineRightDirectionVectorByFacePlaneAndSlopeDirection(hostFaceInfo,
                            insertionData.InsertionPlane, forcedSlopeDirection, ref rightDirectionVector);

                        FrameVectorBase faceVectorsForLine = FrameVectorBase.Create(insertionPlaneNormal, rightDirectionVector, forcedSlopeDirection);
                        faceVectorsForLine = CorrectLeftToRightVectorByBottomToTop(faceVectorsForLine);

                        faceVectors = new MepCurveWHVectors(faceVectorsForLine.LeftToRight, faceVectorsForLine.BottomToTop);
                    }
                    else if(!insertionPlaneNormal.IsVertical())
                    {
                        XYZ slopeVectorByFacePlane = null;
                        XYZ rightDirectionVector = null;
                        FaceInfo.DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(hostFaceInfo,
                            insertionData.InsertionPlane, out slopeVectorByFacePlane, out rightDirectionVector);

                        FrameVectorBase faceVectorsForLine = FrameVectorBase.Create(insertionPlaneNormal, rightDirectionVector, slopeVectorByFacePlane);
                        faceVectorsForLine = CorrectLeftToRightVectorByBottomToTop(faceVectorsForLine);

                        faceVectors = new MepCurveWHVectors(faceVectorsForLine.LeftToRight, faceVectorsForLine.BottomToTop);
                    }
                    else if (insertionPlaneNormal.IsVertical() && forcedSlopeDirection != null)
                    {
                        XYZ rightDirectionVector = null;
                        FaceInfo.DefineRightDirectionVectorByFacePlaneAndSlopeDirection(hostFaceInfo,
                            insertionData.InsertionPlane, forcedSlopeDirection, ref rightDirectionVector);

                        FrameVectorBase faceVectorsForLine = FrameVectorBase.Create(insertionPlaneNormal, rightDirectionVector, forcedSlopeDirection);
                        faceVectorsForLine = CorrectLeftToRightVectorByBottomToTop(faceVectorsForLine);

                        faceVectors = new MepCurveWHVectors(faceVectorsForLine.LeftToRight, faceVectorsForLine.BottomToTop);
                    }
                    else if (insertionData.Pairs.All(x => x.WHV.HeigthVector.IsVectorsEqual(insertionData.Pairs[0].WHV.HeigthVector)))
                    {
                        forcedSlopeDirection = insertionData.Pairs[0].WHV.HeigthVector;
                        XYZ rightDirectionVector = null;
                        FaceInfo.DefineRightDirectionVectorByFacePlaneAndSlopeDirection(hostFaceInfo,
                            insertionData.InsertionPlane, forcedSlopeDirection, ref rightDirectionVector);

                        FrameVectorBase faceVectorsForLine = FrameVectorBase.Create(insertionPlaneNormal, rightDirectionVector, forcedSlopeDirection);
                        faceVectorsForLine = CorrectLeftToRightVectorByBottomToTop(faceVectorsForLine);

                        faceVectors = new MepCurveWHVectors(faceVectorsForLine.LeftToRight, faceVectorsForLine.BottomToTop);
                    }
                    else
                    {
                        // Remaining cases derive the vectors from point positions.
                        faceVectors = WHByPoints(insertionData);
                    }
                }
                else
                {
                    if (insertionData.Pairs.All(x => x.WHV.HeigthVector.IsVectorsEqual(insertionData.Pairs[0].WHV.HeigthVector)))
                    {
                        FrameVectorBase faceVectorsForLine = FrameVectorBase.Create(insertionData.InsertionPlane.Normal, insertionData.Pairs[0].WHV.WidthVector, insertionData.Pairs[0].WHV.HeigthVector);

                        faceVectorsForLine = CorrectLeftToRightVectorByBottomToTop(faceVectorsForLine);

                        faceVectors = new MepCurveWHVectors(faceVectorsForLine.LeftToRight, faceVectorsForLine.BottomToTop);
                    }

                    // For hosts that are neither walls nor HostObjects, the framing's bounding
                    // planes give the vectors. WHByPoints runs only when they yield null.
                    faceVectors = WhByStructuralFramingBoundingPlanes(insertionData);

                    if (faceVectors == null)
                    {
                        faceVectors = WHByPoints(insertionData);
                    }
                }
                    
            }
            catch
            {

            }

            return faceVectors;
        }

        /// <summary>
        /// Matches pairs against the Right plane of the parsed bounding planes in three tries, each
        /// with tolerance 0.0001 in either direction. First, a pair whose own width or height
        /// vector matches returns that pair's vectors. Next, a family instance whose hand or facing
        /// orientation matches returns hand as width and facing as height. Last, a family instance
        /// whose location point moved 1000 units along hand or facing lies in front of Right:
        /// Right's normal becomes the width and the left side plane's normal the height. No parsed
        /// planes, no match or an exception gives null.
        /// </summary>
        private MepCurveWHVectors WhByStructuralFramingBoundingPlanes(JoinOpeningInsertionData insertionData)
        {
            MepCurveWHVectors faceVectorsForLine = null;
            try
            {
                var beamParsedElement = _beamBoundingPlanesParser.Parse(insertionData.Host.E, Transform.Identity);
                var bp = beamParsedElement?.BP;
                if (bp != null)
                {
                    var cutPosition = insertionData.Pairs.Find(x => x.WHV.HeigthVector.AreEqualInAnyDirection(bp.Right, 0.0001) ||
                                                                    x.WHV.WidthVector.AreEqualInAnyDirection(bp.Right, 0.0001));
                    if (cutPosition != null) return cutPosition.WHV;

                    // If no pair with WH vector, then try by element position
                    if (cutPosition == null)
                    {
                        cutPosition = insertionData.Pairs.Find(x => x.oElement != null &&
                                                                    x.oElement is FamilyInstance &&
                                                                    ((x.oElement as FamilyInstance)
                                                                        .HandOrientation.AreEqualInAnyDirection(bp.Right, 0.0001)
                                                                     || (x.oElement as FamilyInstance)
                                                                         .FacingOrientation.AreEqualInAnyDirection(bp.Right, 0.0001)));

                        if (cutPosition != null) 
                            return new MepCurveWHVectors((cutPosition.oElement as FamilyInstance).HandOrientation,
                                (cutPosition.oElement as FamilyInstance).FacingOrientation);
                    }

                    // If no pair with WH vector and no familyInstance, then try by element position
                    if (cutPosition == null)
                    {
                        cutPosition = insertionData.Pairs.Find(x => x.oElement != null &&
                                                                    x.oElement is FamilyInstance &&
                                                                    (((x.oElement as FamilyInstance).HandOrientation * 1000 +
                                                                      x.oElement.GetLocationPointPoint())
                                                                        .IsPointInFrontOfPlane(bp.Right)
                                                                     || ((x.oElement as FamilyInstance).FacingOrientation * 1000 +
                                                                         x.oElement.GetLocationPointPoint())
                                                                         .IsPointInFrontOfPlane(bp.Right)));

                        if (cutPosition != null)
                        {
                            // The bounding plane nearest the instance's location point decides
                            // which side planes come back. A missing nearest plane or left plane
                            // falls through to null.
                            var nearestFarPlane = bp.FindNearestPlaneToPoint(cutPosition.oElement.GetLocationPointPoint());

                            if (nearestFarPlane != null)
                            {
                                Plane leftPlane;
                                Plane rightPlane;
                                bp.FindLeftRightSidePlanesForCutPosition(nearestFarPlane, out leftPlane, out rightPlane);

                                if (leftPlane != null)
                                {
                                    return new MepCurveWHVectors(bp.Right.Normal, leftPlane.Normal);
                                }
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                
            }

            return faceVectorsForLine;
        }

        /// <summary>
        /// Negates LeftToRight when the angle from BottomToTop to LeftToRight, measured about
        /// Normal, is below π. E.g. π/2 becomes 3π/2 after the flip, so each frame corrected here
        /// ends with LeftToRight on the same side of BottomToTop. On an exception the frame comes
        /// back unchanged.
        /// </summary>
        private FrameVectorBase CorrectLeftToRightVectorByBottomToTop(FrameVectorBase faceVectors)
        {
            try
            {
                if (AngleUtils.GetAngleOnPlane(faceVectors.BottomToTop, faceVectors.LeftToRight, faceVectors.Normal) <
                    Math.PI)
                    faceVectors.LeftToRight = faceVectors.LeftToRight.Negate();
            }
            catch
            {
            }

            return faceVectors;
        }

        /// <summary>
        /// Projects each pair's CurrentLP onto the insertion plane and takes the two points
        /// farthest apart. If every projected point lies within 0.01 of the line through them, the
        /// pairs form a row and CalculateWHVectorsByMostDistantPoints decides. Otherwise the host's
        /// bottom-to-top vector is the height, and its cross product with the plane normal is the
        /// width. When the host gives no such vector, the row method is used. Fewer than two
        /// points, or any exception, gives null.
        /// </summary>
        private MepCurveWHVectors WHByPoints(JoinOpeningInsertionData insertionData)
        {
            try
            {
                List<XYZ> planePoints = insertionData.Pairs.Select(x => x.CurrentLP).ToList();

                planePoints =
                    insertionData.InsertionPlane.PointsProjectionOnPlane(planePoints);

                var mostDistPoints = planePoints.GetMostDistantTwoPoints();
                if (mostDistPoints?.Count == 2)
                {
                    // If all points are on line
                    var line = mostDistPoints[0].NewLineBound(mostDistPoints[1]);
                    if (planePoints.All(x => line
                            .IsOnCurve(x, 0.01)))
                        return CalculateWHVectorsByMostDistantPoints(insertionData);

                    var hostBottomToTopVector = HostObjectUtilities
                        .GetHostObjectBottomToTopVector(insertionData.Host.E as HostObject);

                    if (hostBottomToTopVector != null)
                    {
                        return new MepCurveWHVectors(hostBottomToTopVector.GetCrossProduct(insertionData.InsertionPlane
                            .Normal), hostBottomToTopVector);
                    }

                    return CalculateWHVectorsByMostDistantPoints(insertionData);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Makes the line through the two farthest projected location points unbounded. It projects
        /// the boundary points perpendicularly onto that line and keeps their farthest pair, so the
        /// segment spans the whole opening along the row; its direction is the width. The height
        /// points from the segment to the boundary point farthest from it. E.g. location points
        /// (0,0) and (10,0), with boundary points from x −1 to 11 and y from 0 to 2, give a segment
        /// from (−1,0) to (11,0): width along +X, height toward y 2. Exceptions end in WHByPoints's
        /// catch.
        /// </summary>
        private MepCurveWHVectors CalculateWHVectorsByMostDistantPoints(JoinOpeningInsertionData insertionData)
        {
            MepCurveWHVectors faceVectors = null;
            List<XYZ> planePoints = insertionData.Pairs.Select(x => x.CurrentLP).ToList();

            planePoints =
                insertionData.InsertionPlane.PointsProjectionOnPlane(planePoints);
            var mostDistPoints = planePoints.GetMostDistantTwoPoints();
            var lineOnInnerSide = mostDistPoints[0].NewLineBound(mostDistPoints[1]);
            lineOnInnerSide.MakeUnbound();
            
            // Build line on opening boundary outer curve.
            var borderPoints = insertionData.InsertionPlane.PointsProjectionOnPlane(insertionData.OpeningsBoundaryPoints.SelectMany(x => x.InsertionSide.AllPoints).ToList());

            if (borderPoints != null)
            {
                var lineOnBoderSide = lineOnInnerSide.GetPointsProjectedPerpendicular(borderPoints).GetMostDistantTwoPoints();
                Line line = lineOnBoderSide[0].NewLineBound(lineOnBoderSide[1]);
                var pBounder =
                    line.GetMostDistantPoint(insertionData.OpeningsBoundaryPoints.SelectMany(x => x.InsertionSide.AllPoints).ToList());
                var firstLetSecondVector = line.GetVectorOfCurve();

                var bounderPointVector =
                    line.GetPointProjected(pBounder).GetVector(pBounder);
                
                faceVectors = new MepCurveWHVectors(firstLetSecondVector, bounderPointVector);
            }

            return faceVectors;
        }
    }
}
