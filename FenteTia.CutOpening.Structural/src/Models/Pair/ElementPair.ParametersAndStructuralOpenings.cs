/*
 * Members of the element pair that place, track and reconcile a structural opening family instance
 * (oElement) cut into a host wall for a cutting element that may come from a linked model.
 * Tracking parameters are written onto the opening: elevation and level, creation date,
 * configuration name, inserting user and reset approval values. FindStructuralChanges compares the
 * current model against the pair and stores the result in PairStateType.
 * InsertUpdateStructuralOpening then acts on that state, either inserting a new opening inside a
 * sub-transaction or updating or deleting the existing one. InsertedPoint and InsertedDimentions
 * are recorded at insertion and read back later when joined pairs are checked for drift.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.ElementUtils;
using System.Xml.Serialization;
using FenteTia.CollectionExtensions;
using FenteTia.Geometry;
using System.Xml.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using Autodesk.Revit.DB.Structure;
using System.ComponentModel.Design.Serialization;
using System.Windows.Documents;
using FenteTia.ElementExtentions;
using FenteTia.Utilities.Extensions;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Enums;
using Document = Autodesk.Revit.DB.Document;
using Autodesk.Revit.UI.Selection;
using FenteTia.MepUtils;
using System.Security.Cryptography;
using FenteTia.Geometry.Extensions;
using System.Text;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using System.Collections.Concurrent;
using FenteTia.CutOpening.Structural.Services;
using System.Windows;
using System.Runtime.ExceptionServices;
using FenteTia.CutOpening.Structural.Models.Pair;
using Line = Autodesk.Revit.DB.Line;
using System.Windows.Media.Media3D;
using PointUtils = FenteTia.Geometry.PointUtils;
using FenteTia.CutOpening.Mui;
using IPair = FenteTia.CutOpening.Structural.Models.Interfaces.IPair;
using OpeningShape = FenteTia.CutOpening.Domain.Enums.OpeningShape;
using XYZPoint = FenteTia.ElementUtils.StorageClasses.XYZPoint;
using PointAndElement = FenteTia.ElementUtils.StorageClasses.PointAndElement;
namespace FenteTia.CutOpening.Structural.Models.Pair
{
    /// <summary>
    /// The parent element in the pair for creating structural opening.
    /// this object is the not = to cuttin element.
    /// </summary>
    public partial class ElementPair : IPair, IEquatable<IPair>
    {
        /// <summary>
        /// Returns 0 and leaves levelName empty when oElement is not a recognised opening. A level
        /// is resolved only if the opening has an elevation or a level parameter. With
        /// justCalculate the calculated value is returned as soon as it exists, and nothing is read
        /// back and no level name is written. Otherwise the value returned is the one stored on the
        /// element after the calculation, not calculatedElevation.
        /// </summary>
        public double CalculateElevation(UIApplication uiApp, out string levelName, bool justCalculate = false)
        {
            double elevation = 0d;
            levelName = string.Empty;
            if (!GlobalParametersOpenings.IsAnyValidOpening(oElement))
                return elevation;

            Parameter elevationParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameOpeningElevation);
            Parameter levelParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameOpeningLevel);
            Level level = null;
            if (elevationParameter != null || levelParameter != null)
            {
                level = ElementPairLevelProvider.GetOpeningLevelByElevationConfig(this, uiApp.ActiveUIDocument.Document);
            }
            // levelName becomes null, not empty, when no level was found.
            levelName = level?.Name;

            if (elevationParameter != null)
            {
                double calculatedElevation = CalculateElevations.CalculateElevationss(ElevationCalculationCode, new List<Element> { oElement }, elevationParameter.Definition.Name, uiApp, false, level, false, justCalculate, null);
                if (justCalculate)
                    return calculatedElevation;

                // The parameter is fetched again after CalculateElevationss so the returned value
                // is the one now stored on the element.
                elevationParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameOpeningElevation);
                if (elevationParameter != null)
                {
                    elevation = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(elevationParameter);
                }
            }

            // The level name is written only when a level was resolved and this is not a dry run,
            // so a missing level leaves the existing value as it is.
            if (!justCalculate && levelParameter != null && level != null)
            {
                ParameterUtilsAc.SetParameterValue(levelParameter, level.Name);
            }
            return elevation;
        }

        /// <summary>
        /// Stamps the opening's creation-date parameter with the current date in the current short
        /// date format. Nothing happens if the parameter is missing or does not store a string.
        /// </summary>
        public void AssignDateCreated(UIApplication uiApp)
        {
            if (!GlobalParametersOpenings.IsAnyValidOpening(oElement))
                return;

            Parameter dateParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameDateCreated);
            if (dateParameter != null && dateParameter.StorageType == StorageType.String)
            {
                string date = RegionUtils.GetDateInCurrentShortDateFormate(DateTime.Now);
                dateParameter.Set(date);
            }
        }

        /// <summary>
        /// Writes ProcessedByConfigName into the configuration-name parameter when that parameter
        /// exists and stores a string.
        /// </summary>
        public void AssignConfigName(UIApplication uiApp)
        {
            if (!GlobalParametersOpenings.IsAnyValidOpening(oElement))
                return;

            Parameter configParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameConfigurationName);
            if (configParameter != null && configParameter.StorageType == StorageType.String)
            {
                configParameter.Set(ProcessedByConfigName);
            }
        }

        /// <summary>
        /// Writes the Revit user name into the inserted-by parameter. Any exception, including an
        /// invalid opening or a read-only parameter, is swallowed so the caller goes on.
        /// </summary>
        public void AssignUserName(UIApplication uiApp)
        {
            try
            {
                if (!GlobalParametersOpenings.IsAnyValidOpening(oElement))
                    return;

                Parameter userParameter = ParameterUtilsAc.GetMultiLanguageParameter(oElement, GlobalParametersOpenings.ParameterNameInsertedBy);
                if (userParameter != null && userParameter.StorageType == StorageType.String)
                {
                    userParameter.Set(uiApp.Application.Username);
                }
            }
            catch
            {
            }
        }

        public void ResetAprovalParameters1(UIApplication uiApp)
        {
        }

        /// <summary>
        /// Clears every approval parameter named in ExportedOpeningApproval.ApprovalParameterNames
        /// that the opening has. Names the element lacks are skipped. Each parameter has its own
        /// try block, so one failed write does not stop the rest.
        /// </summary>
        public void ResetApprovalParameters()
        {
            try
            {
                object emptyValue = null;
                foreach (string parameterName in ExportedOpeningApproval.ApprovalParameterNames)
                {
                    try
                    {
                        Parameter parameter = ParameterUtilsAc.GetParameter(oElement, parameterName);
                        if (parameter == null)
                            continue;

                        // The approval comment and decline reason receive the localised "none"
                        // caption instead of null, so those text fields show a visible placeholder
                        // after a reset.
                        if (parameter.Definition.Name == GlobalParametersOpenings.ParameterNameApprovalComment
                            || parameter.Definition.Name == GlobalParametersOpenings.ParameterNameDeclineReason)
                        {
                            ParameterUtilsAc.SetParameterValue(parameter, CutOpeningMui.GetString("globalCaptionNone", ""));
                        }
                        else
                        {
                            ParameterUtilsAc.SetParameterValue(parameter, emptyValue);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both lists are passed by ref and replaced. The first attempt intersects the cutting
        /// element's location line with the host element's geometry. Two points, entry and exit,
        /// are expected, and anything fewer triggers the plane-based fallback below.
        /// </summary>
        public void FindIntersectionPointAndFaces(UIApplication uiApp, ref List<Face> intersectingFaces, ref List<XYZ> intersectionPoints)
        {
            Line cuttingLine = CuttingElement.LocationLine.GetGeometryLine();
            intersectionPoints = IntersectionUtils.FindIntersectionsMethod(cuttingLine, HostElement.oElement, ref intersectingFaces, uiApp);
            if (intersectionPoints == null || intersectionPoints.Count < 2)
            {
                // The line is extended by twice the host thickness so it can reach through the
                // wall. For example, a wall 0.5 ft thick gives an extension of 1.0 ft, and a zero
                // thickness falls back to 1.0 so the line still grows.
                double extension = HostObjectUtilities.GetHostThickness(HostElement.oElement) * 2d;
                if (DoubleUtilities.IsDoublesEqual(0d, extension))
                {
                    extension = 1d;
                }
                cuttingLine = LineUtils.LengthenLine(cuttingLine, extension, extension);
                CommonOpening.FindIntersectionDataByPlanes(HostElement.oElement, ref intersectingFaces, cuttingLine, ref intersectionPoints);
            }
        }

        /// <summary>
        /// Moves the opening by the given vector and then, for rectangular openings only, lets
        /// ElementPairUtils adjust its rotation. The move comes first so the rotation check runs on
        /// the regenerated position.
        /// </summary>
        private void CorrectOpeningsPossition(UIApplication uiApp, XYZ transitionVector)
        {
            CorrectInsertionPositionByTransitionVector(uiApp, oElement.Id, transitionVector);
            if (CurrentElementForm == OpeningShape.Rectangular)
            {
                ElementPairUtils.CorrectRotationForOpeningIfNeeded(this);
            }
        }

        /// <summary>
        /// A null vector skips the move, but the document is still regenerated so later geometry
        /// queries see up-to-date positions.
        /// </summary>
        private void CorrectInsertionPositionByTransitionVector(UIApplication uiApp, ElementId openingId, XYZ transitionVector)
        {
            if (transitionVector != null)
            {
                ElementTransformUtils.MoveElement(uiApp.ActiveUIDocument.Document, openingId, transitionVector);
            }
            uiApp.ActiveUIDocument.Document.Regenerate();
        }

        /// <summary>
        /// Copies approval values and the sill height from the opening into
        /// CuttingElement.ParametersForCopy, creating that list on first use. Only parameters with
        /// a non-blank value are added. Entries are appended without checking for existing ones, so
        /// each call adds them again. Any exception ends the copy silently.
        /// </summary>
        public void CollectApprovalParameters()
        {
            try
            {
                List<Parameter> approvalParameters = new List<Parameter>();
                foreach (string parameterName in ExportedOpeningApproval.ApprovalParameterNames)
                {
                    try
                    {
                        Parameter parameter = ParameterUtilsAc.GetParameter(oElement, parameterName);
                        if (parameter != null)
                        {
                            approvalParameters.Add(parameter);
                        }
                    }
                    catch
                    {
                    }
                }

                // With no approval parameters found, the sill height is not copied either.
                if (CollectionUtils.IsNullOrEmptyIList(approvalParameters))
                    return;

                if (CuttingElement.ParametersForCopy == null)
                {
                    CuttingElement.ParametersForCopy = new List<ParameterInfo>();
                }

                foreach (Parameter parameter in approvalParameters)
                {
                    ParameterInfo parameterInfo = new ParameterInfo(parameter, true);
                    if (!string.IsNullOrWhiteSpace(parameterInfo.Value))
                    {
                        CuttingElement.ParametersForCopy.Add(parameterInfo);
                    }
                }

                Parameter sillHeightParameter = ParameterUtilsAc.GetParameter(oElement, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
                if (sillHeightParameter != null)
                {
                    ParameterInfo sillHeightInfo = new ParameterInfo(sillHeightParameter, true);
                    if (!string.IsNullOrWhiteSpace(sillHeightInfo.Value))
                    {
                        CuttingElement.ParametersForCopy.Add(sillHeightInfo);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null-safe wrapper: returns false for a null info, a null element or any exception, and
        /// otherwise defers to the element overload.
        /// </summary>
        public static bool IsWindowDoor(ElementInfoCS elementInfo)
        {
            try
            {
                if (elementInfo?.Element != null)
                {
                    return IsWindowDoor(elementInfo.Element);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// True only when the element's category id is listed in
        /// GlobalParametersOpenings.StructuralOpeningCategories.
        /// </summary>
        public static bool IsWindowDoor(Element element)
        {
            try
            {
                if (element?.Category != null
                    && GlobalParametersOpenings.StructuralOpeningCategories.Contains(element.Category.Id.IntOrLong()))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Recomputes PairStateType unless the pair is already marked Add, Delete or
        /// DeletedLinkedFileInstance. Those states come from earlier steps and must reach
        /// InsertUpdateStructuralOpening unchanged.
        /// </summary>
        public void FindStructuralChanges(CoBimCoreManager docManager)
        {
            if (docManager != null
                && PairStateType != ElementChangeType.Add
                && PairStateType != ElementChangeType.Delete
                && PairStateType != ElementChangeType.DeletedLinkedFileInstance)
            {
                PairStateType = DefineStructuralChange(docManager);
            }
        }

        /// <summary>
        /// Checks run in this order: joined pairs, missing link instance, missing cutting element,
        /// opening fit, and then host or position. A dimension mismatch sets ChangeDimension, and a
        /// later position failure upgrades it to ChangePositionSize. For example, a resized window
        /// that also moved yields ChangePositionSize, while a moved window of unchanged size yields
        /// ChangePosition. A host change overrides ChangeDimension. Any exception, including one
        /// from the joined check, returns whatever was determined so far.
        /// </summary>
        public ElementChangeType DefineStructuralChange(CoBimCoreManager docManager)
        {
            ElementChangeType changeType = ElementChangeType.None;
            try
            {
                if (oElement == null)
                    return changeType;

                if (IsJoined)
                    return DefineJoinedStructuralChange(docManager);

                Instance linkInstance = null;
                // Only cutting elements from a linked model carry a link instance GUID. If the
                // link instance can no longer be found, nothing else about the pair can be
                // evaluated.
                if (!string.IsNullOrWhiteSpace(CuttingElement.LinkedDocInstancesGUID))
                {
                    linkInstance = docManager.DocH.GetRVTInstanceForCuttingElement(this) as Instance;
                    if (linkInstance == null)
                        return ElementChangeType.DeletedLinkedFileInstance;
                }

                if (CuttingElement.oElement == null)
                    return ElementChangeType.DeletedLinkedWindow;

                if (!StructuralOpeningUtils.CheckIfExistsGoodOpening(CuttingElement.oElement, new List<Element> { oElement }))
                {
                    changeType = ElementChangeType.ChangeDimension;
                }

                if (HostElement.oElement != null)
                {
                    // The host currently recorded on the opening is compared with the pair's host
                    // by case-insensitive unique id.
                    ElementInfoCS hostData = ElementInfoCS.GetHostData(oElement);
                    if (hostData?.HostElement != null
                        && hostData.HostElement.UniqueId.ToLower() != HostElement.oElement.UniqueId.ToLower())
                    {
                        changeType = ElementChangeType.ChangeHost;
                    }
                    else
                    {
                        XYZ location = LocationUtils.GetLocationPointPoint(CuttingElement.oElement);
                        // A linked cutting element's location is in link coordinates, so it is
                        // moved into the host model through the instance transform before the
                        // position test.
                        XYZ cuttingPoint = linkInstance == null ? location : linkInstance.GetTransform().OfPoint(location);
                        if (!StructuralOpeningUtils.IsValidPosition(oElement, cuttingPoint, HostElement.oElement as Wall, out _))
                        {
                            changeType = changeType == ElementChangeType.ChangeDimension
                                ? ElementChangeType.ChangePositionSize
                                : ElementChangeType.ChangePosition;
                        }
                    }
                }
                else if (!CollectionUtils.IsNullOrEmptyIList(ModelDataAnalyzerOld.FindValidWallsForCuttingWindow(docManager.DocH.CurrentProjectDocument, CuttingElement.oElement, linkInstance, null)))
                {
                    changeType = ElementChangeType.ChangeHost;
                }
                else
                {
                    changeType = ElementChangeType.Delete;
                }
            }
            catch
            {
            }
            return changeType;
        }

        /// <summary>
        /// A joined opening covers several sub-pairs. It is Delete when every sub-pair lost its
        /// cutting element. It is Unjoin when only some did, when the host changed, or when any
        /// sub-pair's size or point moved from what was recorded at insertion. When the host has no
        /// location curve, the size and position checks are skipped and the result is None.
        /// </summary>
        private ElementChangeType DefineJoinedStructuralChange(CoBimCoreManager docManager)
        {
            if (SubElementPairs.All(x => x.CuttingElement.oElement == null))
                return ElementChangeType.Delete;

            if (SubElementPairs.Any(x => x.CuttingElement.oElement == null))
            {
                // Each sub-pair receives its own state so the split can recreate survivors as Add
                // and remove the rest.
                foreach (ElementPair subPair in SubElementPairs)
                {
                    Instance linkInstance = null;
                    if (!string.IsNullOrWhiteSpace(subPair.CuttingElement.LinkedDocInstancesGUID))
                    {
                        linkInstance = docManager.DocH.GetRVTInstanceForCuttingElement(subPair) as Instance;
                    }

                    // Only a sub-pair with a linked GUID whose instance is missing is marked as a
                    // deleted link instance.
                    if (linkInstance == null && !string.IsNullOrWhiteSpace(subPair.CuttingElement.LinkedDocInstancesGUID))
                    {
                        subPair.PairStateType = ElementChangeType.DeletedLinkedFileInstance;
                    }
                    else if (subPair.CuttingElement.oElement == null)
                    {
                        subPair.PairStateType = ElementChangeType.Delete;
                    }
                    else
                    {
                        subPair.PairStateType = ElementChangeType.Add;
                    }
                }
                return ElementChangeType.Unjoin;
            }

            ElementInfoCS hostData = ElementInfoCS.GetHostData(oElement);
            if (hostData?.HostElement != null && HostElement.oElement != null
                && hostData.HostElement.UniqueId.ToLower() != HostElement.oElement.UniqueId.ToLower())
            {
                return ElementChangeType.Unjoin;
            }

            LocationCurve hostLocation = LocationUtils.GetLocationCurve(HostElement.oElement);
            if (hostLocation != null)
            {
                foreach (ElementPair subPair in SubElementPairs)
                {
                    double width = 0d;
                    double height = 0d;
                    // The current cutting element size is compared with InsertedDimentions within
                    // 0.001. A sub-pair with no recorded dimensions is compared against 0.
                    StructuralOpeningUtils.GetDimensions(subPair.CuttingElement.oElement, ref width, ref height, subPair.CuttingElement.oElement.Document, true);
                    if (!DoubleUtilities.IsDoublesEqual(width, subPair.InsertedDimentions?.WidthOrInnerDiameter ?? 0d, 0.001)
                        || !DoubleUtilities.IsDoublesEqual(height, subPair.InsertedDimentions?.HeightOrOuterDiameter ?? 0d, 0.001))
                    {
                        return ElementChangeType.Unjoin;
                    }

                    Instance linkInstance = null;
                    if (!string.IsNullOrWhiteSpace(subPair.CuttingElement.LinkedDocInstancesGUID))
                    {
                        linkInstance = docManager.DocH.GetRVTInstanceForCuttingElement(subPair) as Instance;
                    }

                    XYZ location = LocationUtils.GetLocationPointPoint(subPair.CuttingElement.oElement);
                    XYZ cuttingPoint = linkInstance == null ? location : linkInstance.GetTransform().OfPoint(location);
                    // The projection onto the host curve is only tested for null. The position
                    // test itself compares the transformed cutting point with InsertedPoint within
                    // 0.0001.
                    IntersectionResult projection = hostLocation.Curve.Project(cuttingPoint);
                    if (projection?.XYZPoint == null
                        || !PointUtils.IsTwoPointsEqualByDoubleComparison(cuttingPoint, subPair.InsertedPoint.XYZ, 0.0001))
                    {
                        return ElementChangeType.Unjoin;
                    }
                }
            }
            return ElementChangeType.None;
        }

        /// <summary>
        /// Returns true when something was inserted or updated, and reports which through
        /// changeResult. None and Unchanged do nothing. Add inserts a new opening. Every other
        /// state goes through UpdateStructuralPair, which may delete the opening yet still reports
        /// Updated.
        /// </summary>
        public bool InsertUpdateStructuralOpening(ModelDataAnalyzerOld mda, FamilySymbol openingFs, ref ElementChangeTypeResult changeResult)
        {
            if (mda?.DocManager == null || PairStateType == ElementChangeType.None)
                return false;

            switch (PairStateType)
            {
                case ElementChangeType.Unchanged:
                    return false;

                case ElementChangeType.Add:
                    try
                    {
                        // Returns false when the chosen family's category differs from the cutting
                        // element's category. An exception in this check is ignored and insertion
                        // goes ahead.
                        if (openingFs != null && openingFs.Category.Id.IntOrLong() != CuttingElement.Category.Id)
                            return false;
                    }
                    catch
                    {
                    }

                    AddStructuralOpening(mda, openingFs);
                    if (oElement == null)
                        return false;

                    // After a successful insert the state resets to None, so a repeated call
                    // returns false. The cached GUID, name and id are refreshed from the new
                    // instance.
                    PairStateType = ElementChangeType.None;
                    changeResult = ElementChangeTypeResult.Inserted;
                    GUID = oElement.UniqueId;
                    FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(oElement, true);
                    Id = oElement.Id.IntOrLong();
                    return true;

                default:
                    UpdateStructuralPair(mda);
                    changeResult = ElementChangeTypeResult.Updated;
                    return true;
            }
        }

        /// <summary>
        /// Stores the result of InsertStructuralOpening in oElement, which becomes null on failure.
        /// A null family symbol leaves oElement unchanged. The last-symbol name is discarded.
        /// </summary>
        public void AddStructuralOpening(ModelDataAnalyzerOld mda, FamilySymbol openingFs)
        {
            try
            {
                if (openingFs != null)
                {
                    string lastSymbol = "";
                    oElement = InsertStructuralOpening(mda, openingFs, ref lastSymbol);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null if the symbol is missing, a linked cutting element's instance is gone, or
        /// no valid wall matches the pair's host. lastSymbol is passed through to type creation.
        /// opening is reassigned for each candidate wall, so the returned instance comes from the
        /// last wall that reached the placement step.
        /// </summary>
        public FamilyInstance InsertStructuralOpening(ModelDataAnalyzerOld mda, FamilySymbol openingFs, ref string lastSymbol)
        {
            FamilyInstance opening = null;
            if (openingFs == null)
                return opening;

            try
            {
                Instance linkInstance = null;
                if (!string.IsNullOrWhiteSpace(CuttingElement.LinkedDocInstancesGUID))
                {
                    linkInstance = mda.DocManager.DocH.GetRVTInstanceForCuttingElement(this) as Instance;
                    if (linkInstance == null)
                        return null;
                }

                Document doc = mda.DocManager.DocH.CurrentProjectDocument;
                List<PointAndElement> validWalls = ModelDataAnalyzerOld.FindValidWallsForCuttingWindow(doc, CuttingElement.oElement, linkInstance, mda.StructuralOpeningsInsertionConfig.InsertionSettings);
                // Candidates are narrowed to the pair's own host by comparing each wall's
                // lower-cased unique id with HostElement.GUID.
                validWalls?.RemoveAll(x => x.Element.UniqueId.ToLower() != HostElement.GUID);
                if (CollectionUtils.IsNullOrEmptyIList(validWalls))
                    return opening;

                foreach (PointAndElement wallPoint in validWalls)
                {
                    try
                    {
                        // X and Y come from the wall hit point, while Z comes from the point
                        // carried in AdditionalData.
                        XYZ insertionPoint = new XYZ(wallPoint.Point.X, wallPoint.Point.Y, (wallPoint.AdditionalData as XYZ).Z);
                        double width = 1d;
                        double height = 1d;
                        FamilySymbol symbol = GetOpeningSymbol(doc, CuttingElement.oElement, openingFs, ref lastSymbol, ref width, ref height);
                        if (symbol == null)
                            continue;

                        try
                        {
                            // Creation and initial placement run in a sub-transaction, so a
                            // failure rolls back just this instance and the loop tries the next
                            // wall.
                            SubTransaction subTransaction = new SubTransaction(doc);
                            subTransaction.Start();
                            try
                            {
                                opening = CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertionPoint, symbol, wallPoint.Element, LevelUtils.Level(wallPoint.Element), StructuralType.NonStructural);
                                try
                                {
                                    TransformationUtils.MoveElement(opening, XYZ.Zero, true);
                                    (opening.Location as LocationPoint).Point = insertionPoint;
                                    subTransaction.Commit();
                                }
                                catch
                                {
                                    subTransaction.RollBack();
                                    opening = null;
                                }
                            }
                            catch
                            {
                                if (subTransaction.HasStarted())
                                    subTransaction.RollBack();
                                opening = null;
                            }
                            subTransaction.Dispose();

                            // A rolled-back placement clears opening, so this null check covers
                            // both a failed creation and a rolled-back placement.
                            if (opening == null)
                                continue;

                            try
                            {
                                TransformationUtils.MoveElement(opening, XYZ.Zero, true);
                                mda.DocManager.DocH.RegenerateDocument();
                                opening.flipFacing();
                                opening.flipFacing();
                                // FlipFacingIfNeeded orients the opening against the host wall
                                // after a regenerate, so it works on current geometry.
                                StructuralOpeningUtils.FlipFacingIfNeeded(opening, wallPoint.Element as Wall);
                            }
                            catch
                            {
                            }

                            // Both nominal and rough sizes are set to the cutting element's
                            // dimensions, so the cut matches whichever size the family uses.
                            ParameterUtilsAc.SetParameterValue(opening, BuiltInParameter.FAMILY_HEIGHT_PARAM, height);
                            ParameterUtilsAc.SetParameterValue(opening, BuiltInParameter.FAMILY_WIDTH_PARAM, width);
                            ParameterUtilsAc.SetParameterValue(opening, BuiltInParameter.FAMILY_ROUGH_HEIGHT_PARAM, height);
                            ParameterUtilsAc.SetParameterValue(opening, BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM, width);
                            // These recorded values are what DefineJoinedStructuralChange later
                            // compares against to detect drift.
                            InsertedPoint = new XYZPoint(wallPoint.AdditionalData as XYZ);
                            InsertedDimentions = new DimensionsInfo { HeightOrOuterDiameter = height, WidthOrInnerDiameter = width };
                            TransformationUtils.MoveElement(opening, XYZ.Zero, true);
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return opening;
        }

        /// <summary>
        /// Width and height start at 1 and are overwritten with the existing opening's size. The
        /// given type is reused when its size is not driven by type parameters or already matches.
        /// Otherwise a matching type in the same family is searched for, and if none exists a new
        /// type is created.
        /// </summary>
        public static FamilySymbol GetOpeningSymbol(Document doc, Element existingOpening, FamilySymbol openingFs, ref string lastSymbol, ref double width, ref double heigth)
        {
            width = 1d;
            heigth = 1d;
            StructuralOpeningUtils.GetDimensions(existingOpening, ref width, ref heigth, existingOpening.Document, true);

            FamilySymbol symbol;
            if (!StructuralOpeningUtils.IsDimensionsTypeParam(openingFs))
            {
                symbol = openingFs;
            }
            else if (StructuralOpeningUtils.IsDimensionsEqual(openingFs, existingOpening))
            {
                symbol = openingFs;
            }
            else
            {
                symbol = StructuralOpeningUtils.FindFamilySymbolInFamily(openingFs.Family, width, heigth, doc);
            }

            if (symbol == null)
            {
                symbol = StructuralOpeningUtils.CreateNewType(doc, openingFs, null, ref lastSymbol, existingOpening, width, heigth);
            }
            return symbol;
        }

        /// <summary>
        /// Same selection as the overload above but with explicit dimensions, which are compared
        /// with the type's own width and height. A type in the family is then looked up through the
        /// API, or a new type with those sizes is created.
        /// </summary>
        public static FamilySymbol GetOpeningSymbol(Document doc, FamilySymbol openingFs, double width, double heigth)
        {
            FamilySymbol symbol;
            if (!StructuralOpeningUtils.IsDimensionsTypeParam(openingFs))
            {
                symbol = openingFs;
            }
            else
            {
                double symbolWidth = 0d;
                double symbolHeight = 0d;
                StructuralOpeningUtils.GetDimensionsSymbolDimensions(openingFs, ref symbolWidth, ref symbolHeight);
                if (DoubleUtilities.IsDoublesEqual(width, symbolWidth) && DoubleUtilities.IsDoublesEqual(heigth, symbolHeight))
                {
                    symbol = openingFs;
                }
                else
                {
                    symbol = StructuralOpeningUtils.FindFamilySymbolInFamilyByApi(openingFs.Family, width, heigth, doc);
                }
            }

            if (symbol == null)
            {
                StructuralOpeningUtils.CreateNewTypeOfPredefinedWH(doc, openingFs, width, heigth, ref symbol);
            }
            return symbol;
        }

        /// <summary>
        /// Sets "Bottom Offset" to the vertical distance from the middle of the wall's base-offset
        /// curve to the opening's location. Nothing is written if any input is missing or the wall
        /// midpoint is not below the opening.
        /// </summary>
        public void CalculateAndSetBottomOffset(Element opening)
        {
            if (opening == null)
                return;

            XYZ openingLocation = LocationUtils.GetLocationPointPoint(opening);
            if (openingLocation == null)
                return;

            Parameter bottomOffsetParameter = ParameterUtilsAc.GetMultiLanguageParameter(opening, "Bottom Offset");
            if (bottomOffsetParameter == null)
                return;

            Curve wallCurve = WallUtilities.GetLocationCurveByBaseOffset(HostElement.oElement as Wall);
            if (wallCurve == null)
                return;

            XYZ middlePoint = CurveUtils.GetMiddlePointOfCurve(wallCurve);
            if (middlePoint != null && middlePoint.Z < openingLocation.Z)
            {
                // Copying the opening's X and Y onto the midpoint makes the distance purely
                // vertical. For example, a midpoint at Z 0 and an opening at Z 3.2 gives 3.2.
                middlePoint = new XYZ(openingLocation.X, openingLocation.Y, middlePoint.Z);
                ParameterUtilsAc.SetParameterValue(bottomOffsetParameter, middlePoint.DistanceTo(openingLocation));
            }
        }

        /// <summary>
        /// A missing cutting element or any deletion state removes the opening and pins the state
        /// to Delete. Every other change is handed to UpdateStructuralOpening.
        /// </summary>
        private void UpdateStructuralPair(ModelDataAnalyzerOld mda)
        {
            if (CuttingElement.oElement == null
                || PairStateType == ElementChangeType.Delete
                || PairStateType == ElementChangeType.DeletedLinkedWindow
                || PairStateType == ElementChangeType.DeletedLinkedFileInstance)
            {
                DocumentUtils.DeleteElement(oElement);
                PairStateType = ElementChangeType.Delete;
                return;
            }
            UpdateStructuralOpening(mda);
        }
    }
}
