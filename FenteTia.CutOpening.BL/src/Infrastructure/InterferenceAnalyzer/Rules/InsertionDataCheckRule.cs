/*
 * Validates how a cutter enters its host before the pair is accepted. Process gets insertion data
 * from the master controller's OpeningFullDepthCalculationProvider and then runs checks in a fixed
 * order: the data's own validity, then whether the cutter is parallel to the intersection face,
 * then a curve-based cutter's angle, and finally, for HostObject hosts only, whether the
 * intersection face is one of the host's layer faces. The first failing check writes its category
 * and subgroup and returns; only a pair passing all of them gets FullIntersection copied onto its
 * cutter. Both geometry checks build the cutter size information again through
 * CutterDimensionsParser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils;
using FenteTia.Geometry.Extensions;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils.MepExtensionMethods;
using FenteTia.Utilities.Extensions;
using RevitAPI = Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.InterferenceAnalyzer.Rules
{
    public class InsertionDataCheckRule : IInterferenceItemProcessing,
        ISetMasterElementParsingController<InsertionDataCheckRule>
    {
        private MasterElementParsingController _masterParser;
        /// <summary>
        /// π/3 radians, which is 60 degrees; a curve-based cutter whose smallest angle to the
        /// insertion normal reaches this value is rejected.
        /// </summary>
        private readonly double _curvedCutterMinIntersectionAngle = Math.PI / 3; //60 degrees in radians;

        private InsertionDataCheckRule() { }

        public static ISetMasterElementParsingController<InsertionDataCheckRule> Create() => new InsertionDataCheckRule();

        public InsertionDataCheckRule Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                InsertionParsingResult insertionDataCheck = _masterParser.OpeningFullDepthCalculationProvider.Construct(item);
                
                if (insertionDataCheck.Invalid())
                {
                    item.AnalysisResult.Category = insertionDataCheck.Category;
                    item.AnalysisResult.Subgroup = insertionDataCheck.Subgroup;
                    return item;
                }
                // Parallelism is tested before the angle, so a parallel curve-based cutter is
                // reported as FaceIntersectionIsParallelToHost, not as an invalid angle.
                if (IsItemParallelToHostFace(item, insertionDataCheck))
                {
                    item.AnalysisResult.Category = Domain.Enums.AnalysisCategory.Insertion;
                    item.AnalysisResult.Subgroup = Domain.Enums.AnalysisSubgroup.FaceIntersectionIsParallelToHost;
                    return item;
                }

                if (IsNotValidAngleForCurveBasedCutterWithHostFace(item, insertionDataCheck))
                {
                    item.AnalysisResult.Category = Domain.Enums.AnalysisCategory.Insertion;
                    item.AnalysisResult.Subgroup = Domain.Enums.AnalysisSubgroup.InvalidCurveBasedPairAngle;
                    return item;
                }

                // Hosts that are not HostObject skip this face check and go straight to accepting
                // the intersection.
                if (item.Host.E is RevitAPI.HostObject && !(IsValidInsertionFace(item, insertionDataCheck.Intersection.IntersectionFace)))
                {
                    item.AnalysisResult.Category = Domain.Enums.AnalysisCategory.Insertion;
                    item.AnalysisResult.Subgroup = Domain.Enums.AnalysisSubgroup.InsertionFaceNotFacingCutterCenter;
                    return item;
                }
                item.Cutter.FullIntersection = insertionDataCheck.Intersection.FullIntersection;
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }
            return item;
        }

        /// <summary>
        /// Returns true, meaning rejection, in two cases. The first is when no size information is
        /// built. The second is when a curve-based cutter's direction, converted from the cutter's
        /// to the host's DocInfo, makes a smallest angle with the insertion normal that
        /// IsMoreOrEqual finds at least π/3. For example, 0.2 radians passes, while 1.2 radians
        /// (above π/3 ≈ 1.047) is rejected. Any other non-null size information passes.
        /// </summary>
        private bool IsNotValidAngleForCurveBasedCutterWithHostFace(IInterferenceResult item, InsertionParsingResult insertionDataCheck)
        {
            ICutterSizeInformation cutterInfo = _masterParser.CutterDimensionsParser.Construct(item);
            if (cutterInfo == null) return true;
            if (cutterInfo is CurveBasedCutterSizeInformation curveBased)
            {
                RevitAPI.XYZ cutterDirection = curveBased.Lc.Direction().TransformVectorToDocument(item.Cutter.DocInfo, item.Host.DocInfo);
                double angle = insertionDataCheck.GetNormal().GetSmallestAngle(cutterDirection);
                if (angle.IsMoreOrEqual(_curvedCutterMinIntersectionAngle))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Only curve-based size information, or point-based size information with Approximate
        /// dimensions, can report parallel; null or any other result counts as not parallel.
        /// </summary>
        private bool IsItemParallelToHostFace(IInterferenceResult item, InsertionParsingResult insertionDataCheck)
        {
            ICutterSizeInformation cutterInfo = _masterParser.CutterDimensionsParser.Construct(item);
            if (cutterInfo == null) return false;
            if (cutterInfo is CurveBasedCutterSizeInformation curveBased)
            {
                return CheckIfCurvedBasesCutterIsParallel(item, insertionDataCheck, curveBased);
            }
            if (cutterInfo is PointBasedCutterSizeInformation pointBased && pointBased.Dimensions.Source == Domain.Enums.DimensionsSource.Approximate)
            {
                //fitting
                return CheckIfFittingIsParallel(item, insertionDataCheck);
            }
            return false;
        }

        /// <summary>
        /// Tests the cutter direction against a plane through the intersection with the insertion
        /// normal. If the host is a HostObject whose top faces are all planar with one normal, a
        /// plane using that host normal is tested instead, and its answer overrides the first.
        /// </summary>
        private bool CheckIfCurvedBasesCutterIsParallel(IInterferenceResult item, InsertionParsingResult insertionDataCheck, CurveBasedCutterSizeInformation curveBased)
        {
            RevitAPI.XYZ cuttersLineInHostCoords = curveBased.Lc.Direction().TransformVectorToDocument(item.Cutter.DocInfo, item.Host.DocInfo);
            bool isParallel = insertionDataCheck.Intersection.Intersection.NewPlane(insertionDataCheck.GetNormal()).IsVectorParallelToPlane(cuttersLineInHostCoords);
            if (item.Host.E is RevitAPI.HostObject hostObject)
            {
                if (hostObject.AllTopFacesArePlanarWithSameNormal())
                {
                    isParallel = insertionDataCheck.Intersection.Intersection.NewPlane(hostObject.GetHostObjectNormal()).IsVectorParallelToPlane(cuttersLineInHostCoords);
                }
            }
            return isParallel;
        }
        
        /// <summary>
        /// One connector uses its BasisZ, and two use the vector between their origins; either
        /// vector is tested for being parallel to the intersection plane. Three or more use the
        /// plane through the first three origins. That case counts as parallel when the plane's
        /// normal matches the intersection normal in either direction within 1e-4. A
        /// non-FamilyInstance, no connectors, or an exception gives false.
        /// </summary>
        private bool CheckIfFittingIsParallel(IInterferenceResult item, InsertionParsingResult insertionDataCheck)
        {
            try
            {
                RevitAPI.FamilyInstance cutter = item.Cutter.E as RevitAPI.FamilyInstance;
                if (cutter == null) return false;
                List<RevitAPI.Connector> connectors = cutter.GetConnectors();
                if (connectors.IsEmpty()) return false;
                RevitAPI.Plane interPlane = insertionDataCheck.Intersection.Intersection.NewPlane(insertionDataCheck.GetNormal());
                if (connectors.Count <= 2)
                {
                    RevitAPI.XYZ connectorsVec;
                    if (connectors.Count == 1) connectorsVec = connectors[0].CoordinateSystem?.BasisZ;
                    else connectorsVec = VectorExtentions.GetVector(connectors[1].Origin, connectors[0].Origin);

                    return interPlane.IsVectorParallelToPlane(connectorsVec.TransformVectorToDocument(item.Cutter.DocInfo, item.Host.DocInfo));
                }
                RevitAPI.Plane baseConnectorsPlane = RevitAPI.Plane.CreateByThreePoints(connectors[0].Origin, connectors[1].Origin, connectors[2].Origin);
                return VectorExtentions.AreEqualInAnyDirection(baseConnectorsPlane.Normal.TransformVectorToDocument(item.Cutter.DocInfo, item.Host.DocInfo), interPlane.Normal, 1e-4);
            }
            catch (Exception e)
            {
                Logger.WriteLine("Approximate fitting position normal extraction error", e);
            }
            return false;
        }
        
        /// <summary>
        /// Walls and arc walls are matched against their Inner and Outer layer faces; floors,
        /// ceilings and roofs are matched against Bottom and Coating1. Any other host kind yields
        /// no faces and fails. Faces are compared only by StableRepresentationGuid.
        /// </summary>
        private bool IsValidInsertionFace(IInterferenceResult item, GeometryAnalyzer.Models.FaceInfo intersectionFace)
        {
            List<GeometryAnalyzer.Models.FaceInfo> hostFaces = null;
            if (item.HostIsWall() || item.HostIsArcWall())
            {
                hostFaces = GeometryAnalyzer.Models.FaceInfo.GetFacesInfo(item.Host.E as RevitAPI.HostObject, new[] { LayerType.Inner, LayerType.Outer });
            }
            if (item.HostIsFloor() || item.HostIsCeiling() || item.HostIsRoof())
            {
                hostFaces = GeometryAnalyzer.Models.FaceInfo.GetFacesInfo(item.Host.E as RevitAPI.HostObject, new[] { LayerType.Bottom, LayerType.Coating1 });
            }
            if (hostFaces == null) return false;
            return hostFaces.Any(f => f.StableRepresentationGuid == intersectionFace.StableRepresentationGuid);
        }
    }
}
