/*
 * Places a family-instance opening where an MEP element crosses its host, sizes it, and records
 * the result on the pair. InsertUpdatePair drives everything from PairStateType. For an Add state,
 * AddOpening picks a placement routine by host type. AddOpeningInWall finds the crossing points
 * and faces, places the instance and sizes it with SetOpeningDimmensionsAndParametersInWall.
 * AssignOpeningInfoAfterInsertion then resets the pair state and stamps identity, offsets, system
 * data and copied parameters onto the new element. Each parameter writer looks up a parameter by
 * name, checks its storage type and writes only when it exists.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui.Resources;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.LoggingUtility;
using FenteTia.Revit.Extentions.Common.Enums;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    public partial class ElementPair : IPair, IEquatable<IPair>
    {

        /// <summary>
        /// Places a wall opening on the crossing between the cutting element and the wall. It takes
        /// the entry and exit points, derives the extra width and height that a skewed crossing
        /// needs, creates the instance on a wall face (through a link reference when the wall is
        /// linked), and then sizes it. It returns without creating anything if the points or faces
        /// are unusable or if no opening symbol matches CurrentElementForm.
        /// </summary>
        private void AddOpeningInWall(UIApplication uiApp)
        {
            List<Autodesk.Revit.DB.Face> faces = new List<Autodesk.Revit.DB.Face>();
            List<Autodesk.Revit.DB.XYZ> xyzPoints = new List<Autodesk.Revit.DB.XYZ>();
            // Both lists are filled by reference: xyzPoints holds the crossing points and faces
            // holds the wall faces they lie on, with index 0 and 1 read below as entry and exit.
            this.FindIntersectionPointAndFaces(uiApp, ref faces, ref xyzPoints);
            // Placement needs the entry and exit points of the crossing and at least one face. A
            // Cutting opening reuses its stored insertion point, so it also goes ahead with more
            // than two points.
            if (xyzPoints != null && xyzPoints.Count >= 2 && faces != null && faces.Count > 0 &&
                (xyzPoints.Count == 2 || OpeningStatus == OpeningType.Cutting))
            {
                double hostThickness = 1;
                // The initial 1 is always replaced; the wall thickness is the divisor for the skew
                // ratios computed later.
                hostThickness = HostObjectUtilities.GetHostThickness(this.HostElement.oElement);
                Autodesk.Revit.DB.XYZ insertionPoint = null;
                // The first face is the default placement face. It can be swapped for the face the
                // MEP axis actually enters when the crossing is only partial.
                Autodesk.Revit.DB.Face insertionFace = faces[0];
                if (OpeningStatus == OpeningType.Cutting)
                {
                    // A Cutting pair reuses the point stored when it was last inserted, so the
                    // opening keeps its position regardless of how many crossing points were
                    // found.
                    insertionPoint = InsertedPoint.GetXYZ();
                }
                else
                {
                    // خط میانی
                    insertionPoint = (xyzPoints[0] + xyzPoints[1]) / 2;
                    // Example: crossing points (0,0,3) and (0.5,0,3) give a midpoint of
                    // (0.25,0,3). If only one of them lies on the MEP axis, the point and face are
                    // moved to that one, and FullIntersect becomes false.
                    FullIntersect = RecalculateInsertionPointAndFaceForNotFullIntersection(faces, xyzPoints, ref insertionPoint, ref insertionFace);
                }
                var distance = xyzPoints[0].DistanceTo(xyzPoints[1]);

                XYZ xyz1 = new XYZ(xyzPoints[0].X, xyzPoints[0].Y, 0);
                XYZ xyz2 = new XYZ(xyzPoints[1].X, xyzPoints[1].Y, 0);
                // The entry and exit points are flattened to Z=0, so distance1 is the plan length
                // of the crossing through the wall.
                double distance1 = xyz1.DistanceTo(xyz2);
                double vertical_delta = 0;
                // The check only fires when the plan length exceeds the thickness by more than
                // 0.001. A square crossing therefore gets 0 rather than the square root of a tiny
                // or negative number.
                if ((distance1 - hostThickness) > 0.001)
                {
                    // This is the sideways run along the wall. Example: plan length 1.25 and
                    // thickness 0.75 give sqrt(1.5625 - 0.5625) = 1.0.
                    vertical_delta = Math.Sqrt(Math.Pow(distance1, 2) - Math.Pow(hostThickness, 2));
                }

                xyz1 = new XYZ(0, 0, xyzPoints[0].Z);
                xyz2 = new XYZ(0, 0, xyzPoints[1].Z);
                // Only Z is kept, so this is the level difference between entry and exit. Example:
                // Z values 3.0 and 3.5 give 0.5.
                double horizontal_delta = xyz1.DistanceTo(xyz2);

                var object_width = 0.0;
                var object_height = 0.0;
                // These are the base width and height of the cutting element's cross-section,
                // before any skew enlargement.
                DimensionsAndShape.GetWH(this, out object_width, out object_height);

                FamilySymbol oOpeningFamilySymbol = CutDocumentManager.GetOpeningSymbolByOpeningShape(uiApp.ActiveUIDocument.Document, CurrentElementForm);
                if (oOpeningFamilySymbol == null)
                {
                    // اگر نوع باز شدن در مقابل هاست تنظیم نشده است خارج میشود
                    return;
                }
                // The insertion point is recorded here, before any link transform below changes it
                // to main-document coordinates.
                CalculatedInsertPoint = new XYZPoint(insertionPoint);

                XYZ orientation = new XYZ(0, 0, 0);
                // The normal is read from the host face now; later it defines the plane that
                // CalculateAndSetDepthForNotFullInterference measures against.
                XYZ insertionFaceNormal = FaceUtils.GetNormal(insertionFace);
                try
                {
                    // A host with a link instance lives in another document. The face reference
                    // must be wrapped as a link reference, and the point converted into the active
                    // document's coordinates, before the instance can be hosted on it.
                    if (this.HostElement != null && this.HostElement.DocInfo != null && this.HostElement.DocInfo.LinkDocInst != null)
                    {
                        var faceRef = insertionFace.Reference.CreateLinkReference(this.HostElement.DocInfo.LinkDocInst as RevitLinkInstance);
                        insertionPoint = HostElement.DocInfo.OfPointInMainDocument(insertionPoint);
                        oElement = ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, faceRef, insertionPoint,
                        orientation, oOpeningFamilySymbol);
                    }
                    else
                    {
                        oElement = ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, insertionFace, insertionPoint,
                                 orientation, oOpeningFamilySymbol);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during creation leaves oElement null, so the sizing block below
                    // is skipped.
                    oElement = null;
                }

                if (oElement != null)
                {
                    // The document is regenerated before the new instance's parameters are looked
                    // up and set.
                    DocumentRefreshUtils.RegenerateDocument(uiApp);
                    // The plan-based sideways run is passed into the horizontal_delta slot and the
                    // Z difference into the vertical_d slot.
                    SetOpeningDimmensionsAndParametersInWall(this.oElement as FamilyInstance, object_width, object_height, vertical_delta, horizontal_delta, hostThickness);
                    // The depth is written last, so for a partial duct crossing it replaces the
                    // host thickness that the call above stored.
                    CalculateAndSetDepthForNotFullInterference(insertionPoint, insertionFaceNormal);
                }
            }
        }

        /// <summary>
        /// For a duct that only partly passes through the wall, this sets the computed depth to how
        /// far the duct's cross-section reaches behind the insertion face. It samples nine points:
        /// the axis point nearest the insertion point, the four edge midpoints at half height and
        /// half width, and the four corners. It keeps the points that are not in front of the face
        /// plane and takes the largest distance from any of them to that plane.
        /// </summary>
        private void CalculateAndSetDepthForNotFullInterference(Autodesk.Revit.DB.XYZ insertionPoint, Autodesk.Revit.DB.XYZ insertionFaceNormal)
        {
            if (FullIntersect == false && CuttingElement.ElementCategory == ElementCategory.Duct && HeightVector != null && WidthVector != null)
            {
                Autodesk.Revit.DB.Curve cuttingLineCurve = CuttingElement.LocationLine.GetGeometryLine();
                // This is the point on the duct axis closest to the insertion point, and it serves
                // as the centre of the sampled cross-section.
                Autodesk.Revit.DB.XYZ center = PointUtils.GetNearestPoint(cuttingLineCurve, insertionPoint);
                if (center != null)
                {
                    XYZ topCenter = PointUtils.OffsetPoint(center, this.Dimentions.HeightOrOuterDiameter / 2, HeightVector.GetXYZ());
                    XYZ bottomCenter = PointUtils.OffsetPoint(center, this.Dimentions.HeightOrOuterDiameter / 2, HeightVector.GetXYZ().Negate());

                    XYZ leftCenter = PointUtils.OffsetPoint(center, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ());
                    XYZ rightCenter = PointUtils.OffsetPoint(center, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ().Negate());

                    XYZ leftTopCenter = PointUtils.OffsetPoint(topCenter, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ());
                    XYZ rightTopCenter = PointUtils.OffsetPoint(topCenter, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ().Negate());

                    XYZ leftBottomCenter = PointUtils.OffsetPoint(bottomCenter, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ());
                    XYZ rightBottomCenter = PointUtils.OffsetPoint(bottomCenter, this.Dimentions.WidthOrInnerDiameter / 2, WidthVector.GetXYZ().Negate());

                    List<XYZ> samplePoints = new List<XYZ>()
                    {center, topCenter, bottomCenter, leftCenter, rightCenter, leftTopCenter, rightTopCenter,  leftBottomCenter,  rightBottomCenter  };

                    // The plane passes through the insertion point with the face normal. Points on
                    // the normal side are dropped, so only the part of the section behind the face
                    // counts.
                    Plane plane = PlaneUtils.NewPlane(insertionFaceNormal, insertionPoint);

                    samplePoints.RemoveAll(x => PlaneUtils.IsPointInFrontOfPlaneByNormal(x, plane, roundNormal: true));

                    if (!CollectionUtils.IsNullOrEmptyIList(samplePoints))
                    {
                        // Starting at MinValue means the first remaining point always sets
                        // maxDist. Example: if the centre lies on the plane and a corner lies 0.2
                        // behind it, the depth becomes 0.2.
                        double maxDist = double.MinValue;
                        foreach (var point in samplePoints)
                        {
                            var intersect = ProjectionUtils.PointProjectionOnPlane(plane, point);
                            var dist = point.DistanceTo(intersect);
                            if (DoubleUtilities.IsMoreOrEqual(dist, maxDist))
                                maxDist = dist;
                        }
                        // A result of zero, meaning every remaining point lies on the plane,
                        // leaves the depth as it was.
                        if (maxDist > 0)
                        {
                            var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameDepthComputed);
                            if (parameter != null)
                                parameter.Set(maxDist);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function returns true when the crossing counts as full and leaves the point and
        /// face untouched. That is the case when every crossing point lies within 0.001 of the MEP
        /// axis curve, or when none does. When only some do, it moves the insertion point to the
        /// first such point among the first two, picks the face whose plane contains that point,
        /// and returns false.
        /// </summary>
        private bool RecalculateInsertionPointAndFaceForNotFullIntersection(List<Autodesk.Revit.DB.Face> intersectingFaces, List<Autodesk.Revit.DB.XYZ> intersectingPoints, ref Autodesk.Revit.DB.XYZ insertionPoint, ref Autodesk.Revit.DB.Face insertionFace)
        {
            Autodesk.Revit.DB.Curve cuttingLineCurve = CuttingElement.LocationLine.GetGeometryLine();
            //ورود و خروج سطوح من روی خط میانی
            if (intersectingPoints.All(p => CurveUtils.IsOnCurve(cuttingLineCurve, p, 0.001)) == false &&
                intersectingPoints.Any(p => CurveUtils.IsOnCurve(cuttingLineCurve, p, 0.001)) == true)
            {
                // Only indices 0 and 1 are checked, matching the entry and exit pair used by the
                // caller.
                Autodesk.Revit.DB.XYZ insertionPointTmp = CurveUtils.IsOnCurve(cuttingLineCurve, intersectingPoints[0], 0.001) == true ? intersectingPoints[0] : intersectingPoints[1];
                insertionFace = intersectingFaces.Find(x => PlaneUtils.IsPointOnPlane(insertionPointTmp, PlaneUtils.GetPlane(x)));
                insertionPoint = insertionPointTmp;
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method writes the computed size and depth onto a placed wall opening. The skew
        /// inputs enlarge the base size in proportion to their ratio to the host thickness. A
        /// Cutting pair instead restores the sizes stored in InsertedDimentions. New sizes are
        /// copied back into InsertedDimentions so that later reinsertion can reuse them.
        /// </summary>
        public void SetOpeningDimmensionsAndParametersInWall(Autodesk.Revit.DB.FamilyInstance oFamilyInstance, double object_width, double object_height,
            double horizontal_delta, double vertical_d, double hostThickness)
        {
            try
            {
                switch (CurrentElementForm)
                {
                    //Element Form
                    case OpeningShape.Rectangular:
                        {
                            double delta_vertical = 0;
                            double delta_horizontal = 0;
                            double width_calculated = 0;
                            double height_calculated = 0;

                            try
                            {
                                // A circular cutting element cut by a rectangular opening uses its
                                // height (diameter) as the width as well, giving a square base.
                                if (this.ElementForm == OpeningShape.Circular)
                                    object_width = object_height;

                                // Example: width 0.6, sideways run 0.8 and thickness 0.6 give
                                // delta_horizontal 0.8 and width_calculated sqrt(0.36 + 0.64) =
                                // 1.0.
                                delta_horizontal = object_width * horizontal_delta / hostThickness;
                                width_calculated = Math.Sqrt(Math.Pow(object_width, 2) + Math.Pow(delta_horizontal, 2));

                                delta_vertical = 0;
                                var orientedHight = object_height * vertical_d / hostThickness;
                                // The height is only enlarged when the level difference exceeds
                                // 0.01, or for a Cutting pair; otherwise the base height is used
                                // as-is.
                                if (vertical_d > 0.01 || this.OpeningStatus == OpeningType.Cutting)
                                    delta_vertical = Math.Sqrt(Math.Pow(object_height, 2) + Math.Pow(orientedHight, 2));
                                else delta_vertical = object_height;

                                Autodesk.Revit.DB.Parameter wiParam = ParameterUtilsAc.GetParameter(oFamilyInstance, GlobalParametersOpenings.ParameterNameWidthComputed);

                                if (wiParam != null && wiParam.StorageType == StorageType.Double)
                                {
                                    if (this.OpeningStatus == OpeningType.Cutting)
                                        wiParam.Set(this.InsertedDimentions.WidthOrInnerDiameter);
                                    else
                                    {
                                        double width = 0;
                                        // Continuing the example: 1.0 * 2 + 0.8 gives a width of
                                        // 2.8.
                                        width = width_calculated * 2 + horizontal_delta;
                                        wiParam.Set(width);
                                        if (this.InsertedDimentions == null)
                                            this.InsertedDimentions = new DimensionsInfo();
                                        this.InsertedDimentions.WidthOrInnerDiameter = width;
                                    }
                                }

                                Autodesk.Revit.DB.Parameter heightParam = ParameterUtilsAc.GetParameter(oFamilyInstance, GlobalParametersOpenings.ParameterNameHeightComputed);

                                if (heightParam != null)
                                {
                                    // For a Cutting pair InsertedDimentions is read without a null
                                    // check. Because width and height share one try block, an
                                    // exception in either step skips everything after it.
                                    if (this.OpeningStatus == OpeningType.Cutting)
                                        heightParam.Set(this.InsertedDimentions.HeightOrOuterDiameter);
                                    else if (heightParam.StorageType == StorageType.Double)
                                    {
                                        double height = 0;
                                        // Example: height 0.3, level difference 0.4 and thickness
                                        // 0.6 give an oriented height of 0.2. delta_vertical is
                                        // then sqrt(0.09 + 0.04) ≈ 0.36 and the height is about
                                        // 1.12. With no level difference the height is simply
                                        // twice the base height.
                                        height = delta_vertical * 2 + vertical_d;

                                        heightParam.Set(height);
                                        if (this.InsertedDimentions == null)
                                            this.InsertedDimentions = new DimensionsInfo();
                                        this.InsertedDimentions.HeightOrOuterDiameter = height;
                                    }
                                }

                            }
                            catch { }

                        }
                        break;

                    //Element Form
                    case OpeningShape.Circular:
                        {
                            Autodesk.Revit.DB.Parameter diameterParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, GlobalParametersOpenings.ParameterNameDiameterComputed);
                            if (diameterParameter != null && diameterParameter.StorageType == StorageType.Double)
                                if (this.OpeningStatus == OpeningType.Cutting)
                                    diameterParameter.Set(this.InsertedDimentions.HeightOrOuterDiameter);
                                else
                                {
                                    var diameter = 0.0;
                                    var width = 0.0;
                                    var height = 0.0;
                                    // The enlarged width and height come from the shared helper,
                                    // and the larger of the two becomes the diameter, so the
                                    // circle covers both.
                                    DimensionsAndShape.GetWHRecalculated(object_width, object_height, horizontal_delta, vertical_d, hostThickness, out width, out height);
                                    diameter = Math.Max(width, height);
                                    diameterParameter.Set(diameter);
                                    if (this.InsertedDimentions == null)
                                        this.InsertedDimentions = new DimensionsInfo();
                                    this.InsertedDimentions.HeightOrOuterDiameter = diameter;
                                }
                        }
                        break;

                    default:
                        break;
                }
                // The depth is set to the wall thickness for every shape, including shapes that
                // hit the default branch.
                var depthParameter = ParameterUtilsAc.GetMultiLanguageParameter(oFamilyInstance, GlobalParametersOpenings.ParameterNameDepthComputed);
                if (depthParameter != null)
                {
                    depthParameter.Set(hostThickness);
                }

            }
            catch { }
        }



        /// <summary>
        /// This method builds a plane through origin spanned by the height and width vectors. It
        /// returns null when either vector or the origin is missing, or when construction throws.
        /// </summary>
        public Plane GetHostPlane(XYZ origin, bool inverted = true)
        {
            try
            {
                if (origin != null && WidthVector != null && HeightVector != null)
                {
                    return PlaneUtils.NewPlane(HeightVector.GetXYZ(), WidthVector.GetXYZ(), origin);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// This method applies the pair's pending change to the model and reports it through
        /// changeResult. It returns true only when that change took effect.
        /// </summary>
        public bool InsertUpdatePair(
            CoBimCoreManager cutDocumentManager, bool undo, ref ElementChangeTypeResult changeResult, bool showMessage)
        {
            if (cutDocumentManager != null && PairStateType != ElementChangeType.None)
            {
                switch (PairStateType)
                {
                    case ElementChangeType.Add:
                    {
                        // The placement routine is chosen by host type. Success is judged only by
                        // whether an element was produced.
                        AddOpening(cutDocumentManager.DocH.UiApp);
                        if (this.oElement != null)
                        {
                            AssignOpeningInfoAfterInsertion(cutDocumentManager.DocH);

                            changeResult = ElementChangeTypeResult.Inserted;
                            return true;
                        }
                        return false;
                    }
                    
                    case ElementChangeType.Unjoin:
                    {
                        // An Unjoin state is reported as not applied and leaves changeResult
                        // untouched.
                        return false;
                        
                    }
                    case ElementChangeType.INVALID:
                    case ElementChangeType.None:
                        return false;
                    case ElementChangeType.Delete:
                    {
                        if (this.oElement != null)
                        {
                            // The result counts as Updated even when there was no element to
                            // delete.
                            DocumentUtils.DeleteElement(oElement);
                        }
                        changeResult = ElementChangeTypeResult.Updated;
                        return true;
                    }
                    case ElementChangeType.Geometry:
                    case ElementChangeType.Type:
                    case ElementChangeType.Line:
                    case ElementChangeType.Position:
                    case ElementChangeType.Parameter:
                    case ElementChangeType.ExportParameter:
                    default:
                        // Every other change type is handed to UpdatePair. It counts as applied
                        // only if that call clears PairStateType back to None.
                        UpdatePair(cutDocumentManager, undo, showMessage);
                        if (PairStateType == ElementChangeType.None)
                        {
                            changeResult = ElementChangeTypeResult.Updated;
                            return true;
                        }
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// This method records a newly placed opening on the pair and fills its parameters. It is
        /// called after AddOpening has produced oElement, because every step reads oElement.
        /// </summary>
        public void AssignOpeningInfoAfterInsertion(CutDocumentManager cutDocumentManager)
        {
            this.PairStateType = ElementChangeType.None;
            // The Reinserted flag must be set before OpeningStatus is overwritten with New. Later,
            // AssignExportParameters relies on this flag to recognise a reinsertion, because by
            // then the Cutting status is gone.
            if (this.OpeningStatus == OpeningType.Cutting)
                this.PairStateTypeInSession = ElementChangeType.Reinserted;
            this.OpeningStatus = OpeningType.New;

            // The stored point, unique id, family and type name, and id are what later change
            // detection compares against.
            InsertedPoint = new XYZPoint(LocationUtils.GetLocationPointPoint(oElement));
            GUID = oElement.UniqueId;
            FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(oElement);
            Id = oElement.Id.IntOrLong();

            // Offsets are written before the copied parameters, and the schedule level before the
            // export and approval values. The export and approval steps write last, so their
            // values are the ones left on the element.
            SetOffsets();
            AssignMarkingValue(cutDocumentManager.UiApp);
            AssignShapeValue(cutDocumentManager.UiApp);
            AssignDateCreated(cutDocumentManager.UiApp);
            AssignConfigName(cutDocumentManager.UiApp);
            AssignUserName(cutDocumentManager.UiApp);

            AssignHostSharedParameter();
            AssignMepSystemDataParameters();

            //Copy Parameter
            CopyHostParameters();
            CopyFromHostParameters();
            CopyFromMepParameters();
            SetScheduleLevelForOpening(cutDocumentManager.UiApp);
            AssignExportParameters(cutDocumentManager);
            AssignApprovalParameters();
        }

        /// <summary>
        /// This method copies values from the cutting element onto the opening. The schedule-only
        /// level entry from ParametersForCopy is always copied. For a reinserted or Cutting pair,
        /// values read from ParameterFromExportedOpeningsXml are copied as well, without the
        /// reserved dimension names and without names already in ParametersForCopy, so those are
        /// not written twice. Any exception ends the method quietly.
        /// </summary>
        public void AssignExportParameters(CutDocumentManager cutDocumentManager1)
        {
            try
            {
                if (CollectionUtils.IsNullOrEmptyIList(CuttingElement.ParametersForCopy) == false)
                {
                    var exportParameters = CuttingElement.ParametersForCopy.FindAll(x => x.IsBuiltinParameter == true &&
                    x.ParameterId == (long)BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM);
                    if (CollectionUtils.IsNullOrEmptyIList(exportParameters) == false)
                        ExportedOpeningApproval.AssignExportedParameterValues(oElement, exportParameters, "##");
                }

                if (CollectionUtils.IsNullOrEmptyIList(CuttingElement.ExportParameters) == false)
                {
                    // OpeningStatus is already New when this runs from
                    // AssignOpeningInfoAfterInsertion, so the session flag is what admits
                    // reinserted openings.
                    if (OpeningStatus == OpeningType.Cutting || this.PairStateTypeInSession == ElementChangeType.Reinserted)
                    {
                        if (CollectionUtils.IsNullOrEmptyIList(this.ParameterFromExportedOpeningsXml) == false)
                        {
                            var exportParameters = this.ParameterFromExportedOpeningsXml.FindAll(x => GlobalParametersOpenings.GetReservedDimensionsNames().Any(name => name == x.Name) == false);
                            if (CollectionUtils.IsNullOrEmptyIList(exportParameters) == false)
                            {
                                if (CollectionUtils.IsNullOrEmptyIList(CuttingElement.ParametersForCopy) == false)
                                {
                                    exportParameters.RemoveAll(x => CuttingElement.ParametersForCopy.Any(p => p.Name == x.Name));
                                }
                                if (CollectionUtils.IsNullOrEmptyIList(exportParameters) == false)
                                    ExportedOpeningApproval.AssignExportedParameterValues(oElement, exportParameters, "##");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return;

        }

        /// <summary>
        /// This method copies only the ParametersForCopy entries whose names appear in
        /// ApprovalParameterNames. A null list throws inside the try block and results in no
        /// change.
        /// </summary>
        public void AssignApprovalParameters()
        {
            try
            {
                var exportParameters = CuttingElement.ParametersForCopy.FindAll(x => ExportedOpeningApproval.ApprovalParameterNames.Any(ap => ap == x.Name));
                if (CollectionUtils.IsNullOrEmptyIList(exportParameters) == false)
                    ExportedOpeningApproval.AssignExportedParameterValues(oElement, exportParameters, "##");
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// This method sets the opening's schedule-only level to the level the provider resolves
        /// for this pair. Nothing changes if the element is not a recognised opening, lacks the
        /// parameter, or no level is found.
        /// </summary>
        public void SetScheduleLevelForOpening(UIApplication uiApp)
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement))
            {
                var parameter = ParameterUtilsAc.GetParameter(this.oElement, BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM);
                if (parameter != null)
                {
                    var level = ElementPairLevelProvider.GetLevelByElementInfoCS(this, null);
                    if (level != null)
                        ParameterUtilsAc.SetParameterValue(parameter, level.Id);
                }
            }
        }

        /// <summary>
        /// This method copies Construction-group values from the host element to the opening.
        /// Unlike CopyFromHostParameters it has no null check and passes no final flag.
        /// </summary>
        public void CopyHostParameters()
        {
            ParameterUtilsAc.CopyParameterValues(HostElement.oElement, oElement, GroupTypeId.Construction, "#");
        }
        public void CopyFromHostParameters()
        {
            if (this.HostElement.oElement != null)
                ParameterUtilsAc.CopyParameterValues(this.HostElement.oElement, oElement, GroupTypeId.Construction, "#", true);
        }
        /// <summary>
        /// This method copies values in the model-properties group from the MEP element. It uses
        /// "##" where the host copies use "#".
        /// </summary>
        public void CopyFromMepParameters()
        {
            if (this.CuttingElement.oElement != null)
                ParameterUtilsAc.CopyParameterValues(this.CuttingElement.oElement, oElement, GroupTypeId.AdskModelProperties, "##", true);
        }


        /// <summary>
        /// The host kind selects the routine. Walls come first, then floor or ceiling elements,
        /// then the ceiling and roof categories, then framing and columns. Any other host leaves
        /// oElement unchanged.
        /// </summary>
        private void AddOpening(UIApplication uiApp)
        {
            if (HostElement.oElement is Wall)
            {
                AddOpeningInWall(uiApp);
            }
            else if (HostElement.oElement is CeilingAndFloor || HostElement.oElement is Floor)
            {
                AddOpeningInFloorCeilingRoof(uiApp);
            }
            else if (HostElement.oElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings || HostElement.oElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
            {
                AddOpeningInFloorCeilingRoof(uiApp);
            }
            else if (HostElement.oElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming || HostElement.oElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralColumns)
            {
                AddOpeningInStructuralFraming(uiApp);
            }
        }

        /// <summary>
        /// This method writes the stored InsertedDimentions back onto the current opening.
        /// Rectangular openings use width and actual height; circular openings use the actual
        /// height as the diameter. Other shapes are left alone.
        /// </summary>
        public void SetInsertedDimmensions()
        {
            if (CurrentElementForm == OpeningShape.Rectangular)
            {
                Parameter widthParameter = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameWidthComputed);
                Parameter heightParameter = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameHeightComputed);
                // The height is written before the width check, so a missing width parameter still
                // leaves the height set.
                heightParameter?.Set(InsertedDimentions.ActualHeightOrOuterDiameter);
                if (widthParameter == null)
                    return;
                widthParameter.Set(InsertedDimentions.WidthOrInnerDiameter);
            }
            else if (CurrentElementForm == OpeningShape.Circular)
            {
                Parameter diameterParameter = ParameterUtilsAc.GetParameter(oElement, GlobalParametersOpenings.ParameterNameDiameterComputed);
                diameterParameter?.Set(InsertedDimentions.ActualHeightOrOuterDiameter);
            }
        }


        /// <summary>
        /// The three cut offsets are skipped for user-defined sizes or unrecognised openings. The
        /// depth offset is attempted in every case and applies its own condition.
        /// </summary>
        public void SetOffsets()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement) && this.OpeningDimensionsType != OpeningSizeType.UserDefined)
            {
                this.SetCutOffset();
                this.SetAdditionalTopCutOffset();
                this.SetAdditionalBottomCutOffser();
            }
            SetDepthOffset();
        }

        /// <summary>
        /// This method writes CutOffset to the opening, unless its size is user-defined.
        /// </summary>
        public void SetCutOffset()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement) && this.OpeningDimensionsType != OpeningSizeType.UserDefined)
            {
                var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameCutOffset);
                if (parameter != null && parameter.StorageType == StorageType.Double)
                {
                    var cutOffset = CutOffset;
                    // A rectangular cutting element in a circular opening needs the offset scaled
                    // by the square root of 2, so that it still clears the corners. Example: 0.1
                    // becomes about 0.1414. The scaled value is stored back, so a second call
                    // scales it again to 0.2.
                    if (this.ElementForm == OpeningShape.Rectangular && CurrentElementForm == OpeningShape.Circular)
                    {
                        cutOffset = Math.Sqrt(Math.Pow(cutOffset, 2) + Math.Pow(cutOffset, 2));
                        CutOffset = cutOffset;
                    }
                    parameter.Set(cutOffset);
                }
            }
        }

        /// <summary>
        /// The depth offset is written only when the cutting element is in the structural framing
        /// category. Exceptions leave the element unchanged.
        /// </summary>
        public void SetDepthOffset()
        {
            try
            {
                if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement) && this.CuttingElement.Category.Id == (long)BuiltInCategory.OST_StructuralFraming)
                {
                    var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameDepthOffset);
                    if (parameter != null && parameter.StorageType == StorageType.Double)
                    {
                        parameter.Set(DepthOffset);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// This method writes AdditionalTopCutOffset under the same opening and size-type
        /// conditions as SetCutOffset.
        /// </summary>
        public void SetAdditionalTopCutOffset()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement) && this.OpeningDimensionsType != OpeningSizeType.UserDefined)
            {
                var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
                if (parameter != null && parameter.StorageType == StorageType.Double)
                {
                    parameter.Set(AdditionalTopCutOffset);
                }
            }
        }
        /// <summary>
        /// This method writes AdditionalBottomCutOffset under the same conditions as the top
        /// offset.
        /// </summary>
        public void SetAdditionalBottomCutOffser()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement) && this.OpeningDimensionsType != OpeningSizeType.UserDefined)
            {
                var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
                if (parameter != null && parameter.StorageType == StorageType.Double)
                {
                    parameter.Set(AdditionalBottomCutOffset);
                }
            }
        }

        /// <summary>
        /// This method stores the host element's name in the opening's host text parameter.
        /// </summary>
        public void AssignHostSharedParameter()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(oElement))
            {
                AssignStringSharedParameter(GlobalParametersOpenings.ParameterNameHost, HostElement.oElement.Name);
            }
        }
        /// <summary>
        /// This method stores the cutting element's system classification, system name, system type
        /// and service type in the opening's text parameters, one parameter each.
        /// </summary>
        public void AssignMepSystemDataParameters()
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(oElement))
            {
                AssignStringSharedParameter(GlobalParametersOpenings.ParameterNameSystemClassification, CuttingElement.SystemClassification);
                AssignStringSharedParameter(GlobalParametersOpenings.ParameterNameSystemName, CuttingElement.SystemName);
                AssignStringSharedParameter(GlobalParametersOpenings.ParameterNameSystemType, CuttingElement.SystemTypeName);
                AssignStringSharedParameter(GlobalParametersOpenings.ParameterNameServiceType, CuttingElement.ServiceType);
            }
        }


        /// <summary>
        /// The value is written only to a shared parameter of string storage; a missing parameter
        /// or a non-string type is skipped silently.
        /// </summary>
        public void AssignStringSharedParameter(string parameterName, string value)
        {
            var parameter = ParameterUtilsAc.GetMultiLanguageSharedParameter(this.oElement, parameterName);
            if (parameter != null && parameter.StorageType == StorageType.String)
            {
                parameter.Set(value);
            }
        }

        /// <summary>
        /// This method writes MarkingValue into the opening-mark parameter through the generic
        /// setter.
        /// </summary>
        public void AssignMarkingValue(UIApplication uiApp)
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(oElement))
            {
                var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameOpeningMark);
                if (parameter != null)
                {
                    ParameterUtilsAc.SetParameterValue(parameter, MarkingValue);
                }
            }
        }


        /// <summary>
        /// This method writes the description of CurrentElementForm, the opening's shape rather
        /// than the cutting element's, into the shape parameter.
        /// </summary>
        public void AssignShapeValue(UIApplication uiApp)
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(this.oElement))
            {
                var parameter = ParameterUtilsAc.GetMultiLanguageParameter(this.oElement, GlobalParametersOpenings.ParameterNameOpeningShape);
                if (parameter != null)
                {
                    ParameterUtilsAc.SetParameterValue(parameter, CurrentElementForm.GetDescription());
                }
            }
        }



        /// <summary>
        /// به دست آوردن ترازی بازشو
        /// </summary>
        /// <param name="uiApp"></param>
        /// <returns></returns>
        public double CalculateElevation(UIApplication uiApp, bool justCalculate = false)
        {
            string extraInfo = "";
            // This overload runs the full calculation and discards its extra information text.
            return CalculateElevation(uiApp, out extraInfo, justCalculate);
        }
    }
}
