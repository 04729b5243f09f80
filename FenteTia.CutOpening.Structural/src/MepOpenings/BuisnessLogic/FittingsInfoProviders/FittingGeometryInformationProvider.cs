/*
 * Measures a Revit MEP fitting family instance from its own solids and edge points and writes the
 * result onto an element pair that cuts a host. Provide picks a connector whose Z axis lines up
 * with the instance's hand orientation to get width and height directions. It then spans the edge
 * points along those directions to get the extents, a centre and a location line along the hand
 * orientation, and caches the result per element UID. FillFittingElementsInfo copies that cached
 * result onto the pair and then measures again in host coordinates, keeping only the part between
 * the host's front and back faces. Every failure is swallowed, leaving the pair partly filled or
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Revit.Extentions.InsertElements;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using FenteTia.Utilities;
using FenteTia.MepUtils;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.FittingsInfoProviders
{
    public class FittingGeometryInformationProvider
    {
        /// <summary>
        /// Shared core whose BimParser supplies the host face provider, the shape provider and the
        /// functions that carry vectors and curves into the pair's frame.
        /// </summary>
        private CoBimCoreManager _coCore;
        /// <summary>
        /// Keyed by element UID. Only successful measurements are stored, so a fitting that failed
        /// is measured again on the next call. Nothing in this class removes entries.
        /// </summary>
        private Dictionary<string, FittingGeometryInfo> _cached = new Dictionary<string, FittingGeometryInfo>();
        public FittingGeometryInformationProvider(CoBimCoreManager docH)
        {
            _coCore = docH;
        }

        /// <summary>
        /// Runs Provide, then AssignInitialFittingInfoForPair, then CalculateActualDimensions. This
        /// order is required because the last step reads the info, WH vectors and current shape
        /// that the assignment sets. The same pair is always returned; if an exception is thrown
        /// midway, assignments already made stay in place.
        /// </summary>
        public ElementPair FillFittingElementsInfo(ElementPair pair)
        {
            try
            {
                var info = Provide(BimCore.Models.BimElement.ElementAndDocInstance.Create(pair.CuttingElement.oElement,
                    pair.CuttingElement.DocInfo));
                if (info != null)
                {
                    // The copy gets its own property slots, so CalculateActualDimensions can
                    // reassign WhVectors, GeometryCenterPoint and the adjusted members without
                    // changing the cached entry. Its lists are still the same List objects as the
                    // cache's.
                    AssignInitialFittingInfoForPair(pair, CopyInfo(info));
                    CalculateActualDimensions(pair);
                }
            }
            catch (Exception)
            {
            }
            return pair;
        }

        /// <summary>
        /// Shallow copy: property values are assigned as they are, so the Solids, Faces, Connectors
        /// and Points lists are shared with the source.
        /// </summary>
        private static FittingGeometryInfo CopyInfo(FittingGeometryInfo src)
        {
            return new FittingGeometryInfo()
            {
                Fitting = src.Fitting,
                LP = src.LP,
                Solids = src.Solids,
                Faces = src.Faces,
                DummyLocationCurve = src.DummyLocationCurve,
                AdjustedDummyLocationCurve = src.AdjustedDummyLocationCurve,
                Connectors = src.Connectors,
                SolidDimensions = src.SolidDimensions,
                WhVectors = src.WhVectors,
                GeometryCenterPoint = src.GeometryCenterPoint,
                AdjustedDimensions = src.AdjustedDimensions,
                Points = src.Points
            };
        }

        /// <summary>
        /// Returns the cached info when present. Otherwise each stage must yield a non-empty
        /// result: a FamilyInstance, its connectors, solids, faces and distinct edge points. If any
        /// stage is empty, or an exception is thrown, null is returned and nothing is cached.
        /// </summary>
        public FittingGeometryInfo Provide(BimCore.Models.BimElement.IBimElement fittingBimElement)
        {
            FittingGeometryInfo info = null;
            try
            {
                if (_cached.ContainsKey(fittingBimElement.UID) && _cached[fittingBimElement.UID] != null)
                {
                    info = _cached[fittingBimElement.UID];
                }
                else
                {
                    var fi = fittingBimElement.E as FamilyInstance;
                    if (fi != null)
                    {
                        var connectors = fi.GetConnectors();
                        if (!connectors.IsNullOrEmptyIList())
                        {
                            var solids = fittingBimElement.E.GetSolids(false);
                            if (!solids.IsNullOrEmptyIList())
                            {
                                var faces = solids.GetFaces();
                                if (!faces.IsNullOrEmptyIList())
                                {
                                    var points = faces.GetPointsOfFaceEadges().GetDistinctPoints()?.ToList();
                                    if (!points.IsNullOrEmptyIList())
                                    {
                                        var lp = fi.GetLocationPointPoint();
                                        // An exact match with the hand orientation is tried first.
                                        // Only if none exists is a match in either direction
                                        // allowed, with a 0.0001 tolerance.
                                        var connAligned =
                                            connectors
                                            .Find(x =>
                                            fi.HandOrientation.AreEqual(x.CoordinateSystem.BasisZ));
                                        if (connAligned == null)
                                        {                    
                                            connAligned =
                                                connectors
                                                .Find(x =>
                                                fi.HandOrientation.AreEqualInAnyDirection(x.CoordinateSystem.BasisZ, 0.0001));
                                        }

                                        MepCurveWHVectors mepVecotrs = null;
                                        if(connAligned != null)
                                        {
                                            // The connector's X and Y axes become the width and
                                            // height directions, and its Z axis becomes the basis
                                            // (flow) direction.
                                            mepVecotrs = new MepCurveWHVectors(connAligned.CoordinateSystem.BasisX, connAligned.CoordinateSystem.BasisY);
                                            mepVecotrs.BasisVector = connAligned.CoordinateSystem.BasisZ;
                                            mepVecotrs.Connector = connAligned;
                                        }
                                        else
                                        {
                                            // With no aligned connector, width is the facing
                                            // orientation, height is facing crossed with hand, and
                                            // the basis is the hand orientation.
                                            mepVecotrs = new MepCurveWHVectors(fi.FacingOrientation, fi.FacingOrientation.CrossProduct(fi.HandOrientation));
                                            mepVecotrs.BasisVector = fi.HandOrientation;
                                        }

                                        // Width is the distance between the two edge points on the
                                        // line through the location point along the width vector
                                        // that lie farthest apart. If fewer than two points lie on
                                        // it, the indexing throws and the method returns null.
                                        var widthLine = lp.NewLine(mepVecotrs.WidthVector, false);
                                        var widthPoints = points.GetOnCurve(widthLine).GetMostDistantTwoPoints().ToList();
                                        var widthDist = widthPoints[0].DistanceTo(widthPoints[1]);

                                        var heightLine = lp.NewLine(mepVecotrs.HeigthVector, false);
                                        var heightPoints = points.GetOnCurve(heightLine).GetMostDistantTwoPoints()?.ToList();
                                        var heightDist = heightPoints[0].DistanceTo(heightPoints[1]);

                                        // Lines along the height vector through each width
                                        // extreme, together with lines along the width vector
                                        // through each height extreme, bound a rectangle. Its four
                                        // corners give the geometric centre, which need not equal
                                        // the location point. For example, width extremes at -2
                                        // and 4 and height extremes at -1 and 3 give corners whose
                                        // middle is (1, 1).
                                        var hL1 = widthPoints[0].NewLine(mepVecotrs.HeigthVector, false);
                                        var hL2 = widthPoints[1].NewLine(mepVecotrs.HeigthVector, false);

                                        var wL1 = heightPoints[0].NewLine(mepVecotrs.WidthVector, false);
                                        var wL2 = heightPoints[1].NewLine(mepVecotrs.WidthVector, false);

                                        var midPoint =
                                            new List<XYZ>()
                                            {
                                                hL1.GetIntersectionPoint(wL1),
                                                hL1.GetIntersectionPoint(wL2),
                                                hL2.GetIntersectionPoint(wL1),
                                                hL2.GetIntersectionPoint(wL2),
                                            }.GetMiddlePoint();

                                        // The location line runs through the centre along the hand
                                        // orientation. Its ends are the two farthest edge points
                                        // on that axis, ordered along the hand orientation so the
                                        // curve points the same way.
                                        var dummyLocLine = midPoint.NewLine(fi.HandOrientation, false);
                                        var onDummyLine = points.GetOnCurve(dummyLocLine)
                                            .GetMostDistantTwoPoints()
                                            .ToList()
                                            .OrderPoints(fi.HandOrientation);

                                        var dummyLoc = onDummyLine[0].NewLine(onDummyLine[1], true);
                                        // Height goes first and width second in DimensionsInfo.
                                        var di = new DimensionsInfo(heightDist, widthDist, 0, DimensionsSource.FittingRecognition);

                                        info = new FittingGeometryInfo()
                                        {
                                            Fitting = fittingBimElement,
                                            LP = lp,
                                            GeometryCenterPoint = midPoint,
                                            Connectors = connectors,
                                            Solids = solids,
                                            Faces = faces,
                                            Points = points,
                                            DummyLocationCurve = dummyLoc,
                                            WhVectors = mepVecotrs,
                                            SolidDimensions = di
                                        };
                                        _cached[fittingBimElement.UID] = info;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            return info;
        }

        /// <summary>
        /// Re-measures the fitting in the host document's coordinates, limited to the slab of host
        /// material between the front and back faces returned by
        /// InitialHostDatumInfoForFittingsProvider. It does nothing when no faces come back. Its
        /// results overwrite the pair's dimensions, location line and the adjusted members of the
        /// fitting info.
        /// </summary>
        private void CalculateActualDimensions(ElementPair pair)
        {
            try
            {
                var result =
                    _coCore
                    .BimParser
                    .InitialHostDatumInfoForFittingsProvider
                    .Provide(
                        new ElementPairAndCuttingElement(pair, new List<Structural.Models.CuttingElements.CuttingElement>() { pair.CuttingElement })
                        );
                if (result != null && !result.FrontBackFaces.IsNullOrEmptyIList())
                {
                    // The host-derived WH vectors are adopted only when their basis vector is
                    // parallel to the fitting's width or height vector in either direction. The
                    // pair's width and height vectors are then recomputed through
                    // TransformPairVecFunc.
                    if(result.WhVectorsResult.WhVectors.BasisVector.AreEqualInAnyDirection(pair.CuttingElement.FittingGeometryInfo.WhVectors.WidthVector, 0.0001) ||
                        result.WhVectorsResult.WhVectors.BasisVector.AreEqualInAnyDirection(pair.CuttingElement.FittingGeometryInfo.WhVectors.HeigthVector, 0.0001))
                    {
                        pair.CuttingElement.FittingGeometryInfo.WhVectors = result.WhVectorsResult.WhVectors;
                        pair.WHV = result.WhVectorsResult.WhVectors;
                        pair.WidthVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.WidthVector));
                        pair.HeightVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.HeigthVector));
                    }
                    
                    var f1 = result.FrontBackFaces[0];
                    var f2 = result.FrontBackFaces[1];

                    // Maps from the cutting element's document to the host's document. It is
                    // applied to the stored points and centre, and is passed to the visible-solid
                    // query.
                    var transform = pair.CuttingElement.DocInfo.GetTransform(pair.HostElement.DocInfo);
                    
                    // Keeps only the transformed edge points that lie between the two host faces.
                    var points = 
                        transform.GetPointsTransformed(pair.CuttingElement.FittingGeometryInfo.Points)
                                 .FindPointsBetweenFaces(f1, f2);

                    // Faces from the visible solids are used when there are any; otherwise the
                    // stored fitting faces are used. Intersection points of each host face with
                    // these faces are added, so the measured outline includes where the fitting
                    // crosses each face.
                    var faces = pair.CuttingElement.FittingGeometryInfo.Faces;
                    var visibleSolids = pair.CuttingElement.oElement.GetVisibleSolids(transform);
                    if (!visibleSolids.IsNullOrEmptyIList())
                    {
                        var visibleFaces = visibleSolids.GetFaces();
                        if (!visibleFaces.IsNullOrEmptyIList())
                        {
                            faces = visibleFaces;
                        }
                    }
                    points.AddRange(f1.CollectIntersections(faces).GetAllPoints());
                    points.AddRange(f2.CollectIntersections(faces).GetAllPoints());
                    
                    if (!points.IsNullOrEmptyIList())
                    {
                        // These vectors are read after any replacement above, so they may be the
                        // host-derived ones.
                        var widthVec = pair.CuttingElement.FittingGeometryInfo.WhVectors.WidthVector;
                        var heightVec = pair.CuttingElement.FittingGeometryInfo.WhVectors.HeigthVector;

                        // The stored geometric centre, moved into host coordinates, is where the
                        // width and height lines are anchored. The extents and centre are then
                        // found the same way as in Provide, but from the clipped point set.
                        var lp = transform.OfPoint(pair.CuttingElement.FittingGeometryInfo.GeometryCenterPoint);

                        var widthLine = lp.NewLine(widthVec, false);
                        var widthPoints = points.GetOnCurve(widthLine).GetMostDistantTwoPoints().ToList();
                        var widthDist = widthPoints[0].DistanceTo(widthPoints[1]);

                        var heightLine = lp.NewLine(heightVec, false);
                        var heightPoints = points.GetOnCurve(heightLine).GetMostDistantTwoPoints()?.ToList();
                        var heightDist = heightPoints[0].DistanceTo(heightPoints[1]);

                        var hL1 = widthPoints[0].NewLine(heightVec, false);
                        var hL2 = widthPoints[1].NewLine(heightVec, false);

                        var wL1 = heightPoints[0].NewLine(widthVec, false);
                        var wL2 = heightPoints[1].NewLine(widthVec, false);

                        var midPoint =
                            new List<XYZ>()
                            {
                                hL1.GetIntersectionPoint(wL1),
                                hL1.GetIntersectionPoint(wL2),
                                hL2.GetIntersectionPoint(wL1),
                                hL2.GetIntersectionPoint(wL2),
                            }.GetMiddlePoint();
                        var dummyLocLine = midPoint.NewLine(pair.WHV.BasisVector, false);

                        Curve dummyLoc = null;
                        // When the point count equals the fitting's own point count, the location
                        // line spans from where the axis meets the first face to where it meets
                        // the second. It is reversed if it does not run along the basis vector.
                        // Otherwise its ends are the two farthest points on the axis, ordered
                        // along the basis vector.
                        if (points.Count == pair.CuttingElement.FittingGeometryInfo.Points.Count)
                        {
                            var onF1 = dummyLocLine.GetIntersectionPoint(f1).FirstOrDefault();
                            var onF2 = dummyLocLine.GetIntersectionPoint(f2).FirstOrDefault();
                            dummyLoc = onF1.NewLine(onF2, true);
                            if (!dummyLoc.Direction().AreEqual(pair.WHV.BasisVector))
                            {
                                dummyLoc = dummyLoc.CreateReversed();
                            }
                        }
                        else
                        {
                            var onDummyLine = points.GetOnCurve(dummyLocLine)
                            .GetMostDistantTwoPoints()
                            .ToList()
                            .OrderPoints(pair.WHV.BasisVector);
                            dummyLoc = onDummyLine[0].NewLine(onDummyLine[1], true);
                        }
                        // A round opening uses the rectangle's diagonal for both dimensions, so it
                        // encloses the whole cross-section. For example, height 3 and width 4
                        // become 5 and 5.
                        if(pair.CurrentElementForm == Domain.Enums.OpeningShape.Round)
                        {                            
                            heightDist = widthDist = Math.Sqrt(Math.Pow(heightDist, 2) + Math.Pow(widthDist, 2));
                        }
                        var di = new DimensionsInfo(heightDist, widthDist, 0, DimensionsSource.FittingRecognition);


                        // The original DummyLocationCurve and SolidDimensions are kept. Only the
                        // adjusted members, the centre and the pair's values are replaced.
                        pair.CuttingElement.FittingGeometryInfo.GeometryCenterPoint = midPoint;
                        pair.CuttingElement.FittingGeometryInfo.AdjustedDummyLocationCurve = dummyLoc;
                        pair.Dimentions = di;
                        pair.CuttingElement.LocationLine = new LinePoints(CurveUtils.GetEndPoint(dummyLoc, 0), CurveUtils.GetEndPoint(dummyLoc, 1));
                        pair.CuttingElement.FittingGeometryInfo.AdjustedDimensions = di;
                    }
                }
            }            
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Seeds the pair and its cutting element from the fitting info. The dimensions all start
        /// from SolidDimensions, and CurrentElementForm starts equal to ElementForm. The shape
        /// provider receives the pair after the info, dimensions and insulation thickness are set.
        /// </summary>
        public void AssignInitialFittingInfoForPair(ElementPair pair, FittingGeometryInfo fittingGeometryInfo)
        {
            pair.CuttingElement.FittingGeometryInfo = fittingGeometryInfo;
            pair.CuttingElement.FittingDimentions = fittingGeometryInfo.SolidDimensions;
            pair.CuttingElement.FittingLp = new XYZPoint(fittingGeometryInfo.LP);
            pair.FillInsulationThicness(pair.CuttingElement.oElement);
            pair.Dimentions = fittingGeometryInfo.SolidDimensions;
            pair.CuttingElement.Dimensions = fittingGeometryInfo.SolidDimensions;
            pair.ElementForm = _coCore.BimParser.ShapeByCuttingElementCachedProvider.Provide(pair);
            pair.CurrentElementForm = pair.ElementForm;

            pair.WHV = fittingGeometryInfo.WhVectors;
            // Vectors and the location curve are stored in the pair's frame through the BimParser
            // transform functions, not in the fitting's own coordinates.
            pair.WidthVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.WidthVector));
            pair.HeightVector = new XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.HeigthVector));
            var lc = _coCore.BimParser.TransformPairLcFunc(pair, fittingGeometryInfo.DummyLocationCurve);
            // LocationLine and LocationLineFitting start with the same endpoints.
            // CalculateActualDimensions may later replace only LocationLine.
            pair.CuttingElement.LocationLine = new LinePoints(CurveUtils.GetEndPoint(lc, 0), CurveUtils.GetEndPoint(lc, 1));
            pair.CuttingElement.LocationLineFitting = new LinePoints(CurveUtils.GetEndPoint(lc, 0), CurveUtils.GetEndPoint(lc, 1));
        }

    }

    /// <summary>
    /// Measurement result for one fitting. It is shared through the cache and copied per pair.
    /// </summary>
    public class FittingGeometryInfo
    {
        public BimCore.Models.BimElement.IBimElement Fitting { get; set; }
        /// <summary>
        /// The instance's location point, used as the anchor for the first width and height
        /// measurement.
        /// </summary>
        public XYZ LP { get; set; }
        public List<Solid> Solids { get; set; }
        public List<Face> Faces { get; set; }
        /// <summary>
        /// Location line measured from the fitting's full geometry in its own coordinates.
        /// AdjustedDummyLocationCurve holds the host-clipped version.
        /// </summary>
        public Curve DummyLocationCurve { get; set; }
        public Curve AdjustedDummyLocationCurve { get; set; }
        public List<Connector> Connectors { get; set; }
        public Domain.DTO.DimensionsInfo SolidDimensions { get; set; }
        public MepCurveWHVectors WhVectors { get; set; }
        /// <summary>
        /// Centre of the measured width-height rectangle. After CalculateActualDimensions it is
        /// replaced by the centre measured in host coordinates.
        /// </summary>
        public XYZ GeometryCenterPoint { get; set; }
        public Domain.DTO.DimensionsInfo AdjustedDimensions { get; set; }
        /// <summary>
        /// Distinct points from the edges of the fitting's faces, in the fitting's coordinates.
        /// They are the point set measured by both Provide and CalculateActualDimensions.
        /// </summary>
        public List<XYZ> Points { get; set; }
    }
}
