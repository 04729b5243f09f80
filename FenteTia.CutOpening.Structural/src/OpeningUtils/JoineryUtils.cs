/*
 * Merges neighbouring opening pairs in a Revit model into one opening and splits such merges back
 * into their parts. GroupElementsForJoinByOffset clusters pairs whose bounding boxes or join
 * outlines come within an offset of each other, using the OpeningOutlineForJoin that
 * CalculateElementPairOutlineForJoinery stores on each pair, so that method has to run on the
 * pairs before grouping. JoinOpeningsByOffset sends each cluster of two or more either to
 * JoinWindowDoorOpenings, when every member is a window or door, or to JoinOpenings. Both measure
 * the combined extent from per-opening corner points, delete the originals, place one new instance
 * and return a pair that keeps the originals as SubElementPairs. UnjoinOpening and
 * UnjoinStructuralOpening delete the joined instance and reinsert those stored sub pairs; most
 * steps swallow exceptions, so failures show up as null, false or shorter lists rather than thrown
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.ElementUtils.GeometryUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Geometry.Comparers;
using FenteTia.Revit.Extentions.ExplodeWall;
using FenteTia.Utilities;
using FenteTia.Utilities.Comparers;
using FenteTia.Utilities.Extensions;
using ParameterUtilsAc = FenteTia.ElementUtils.ParameterUtilsAc;

namespace FenteTia.CutOpening.Structural.OpeningUtils
{
    /// <summary>
    /// Provide methods to create joint openings
    /// </summary>
    public class JoineryUtils
    {

        #region Public API
        /// <summary>
        /// Join openings
        /// </summary>
        /// <param name="cutDocumentManager"></param>
        /// <param name="groupPairs"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static bool JoinOpeningsByOffset(CoBimCoreManager cutDocumentManager, List<ElementPair> groupPairs,
            double offset, ref List<ElementPair> createdOpenings, JoineryType joineryType = JoineryType.Auto)
        {
            // wasAnyDone becomes true once at least one group yields a joined opening; it does not
            // mean every group was joined.
            var wasAnyDone = false;
            // Nothing is done for a null manager or an empty list, and an exception escaping any
            // step ends the loop while keeping the openings created so far.
            if (cutDocumentManager != null && !CollectionUtils.IsNullOrEmptyIList(groupPairs))
            {
                try
                {
                    // Groups are computed once up front from the incoming pairs, so openings
                    // created by this loop never take part in the grouping of the same call.
                    var joinableGroups = GroupElementsForJoinByOffset(groupPairs, offset);
                    if (joinableGroups != null && joinableGroups.Count > 0)
                    {
                        foreach (var group in joinableGroups)
                        {
                            // Groups of zero or one pair are skipped; the grouping returns an
                            // empty list for a start pair that touched nothing.
                            if (group != null && group.Count > 1)
                            {
                                ElementPair groupOpening = null;
                                // The window/door path is taken only when every member is a window
                                // or a door; a single member of another category sends the whole
                                // group to the generic rectangular join.
                                if (group.All(x => x.oElement != null && (x.oElement.Category?.Id.IntOrLong() == BuiltInCategory.OST_Windows.IntOrLong() ||
                                x.oElement.Category?.Id.IntOrLong() == BuiltInCategory.OST_Doors.IntOrLong()))) //joinery by window and door
                                {
                                    groupOpening = JoinWindowDoorOpenings(cutDocumentManager, group);
                                }
                                else
                                {
                                    groupOpening = JoinOpenings(cutDocumentManager, group);
                                }

                                if (groupOpening != null)
                                {

                                    // createdOpenings is created only on the first success, so a
                                    // caller passing null still gets null back when nothing was
                                    // joined, and an existing list is appended to rather than
                                    // replaced.
                                    if (createdOpenings == null)
                                    {
                                        createdOpenings = new List<ElementPair>();
                                    }

                                    // groupPairs is passed by ref so the joined pair can be
                                    // recorded in the caller's list; the groups already built are
                                    // not recomputed from it.
                                    ModelDataAnalyzerOld.UpdateElementPairEntries(new List<ElementPair> { groupOpening },
                                        ref groupPairs);

                                    createdOpenings.Add(groupOpening);
                                    wasAnyDone = true;

                                }
                            }
                        }
                    }
                }
                catch { }
            }

            return wasAnyDone;
        }

        /// <summary>
        /// Check if join is available
        /// </summary>
        /// <param name="groupPairs"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static bool CheckIfJoinAvailable(List<ElementPair> groupPairs, double offset)
        {
            // Uses the same grouping as JoinOpeningsByOffset but only reads outlines and never
            // touches a document, so it can answer without changing the model.
            if (!CollectionUtils.IsNullOrEmptyIList(groupPairs))
            {
                try
                {
                    var joinableGroups = GroupElementsForJoinByOffset(groupPairs, offset);
                    if (joinableGroups != null && joinableGroups.Count > 0)
                    {
                        foreach (var group in joinableGroups)
                        {
                            if (group != null && group.Count > 1)
                            {
                                // Returns on the first group of two or more; an exception during
                                // grouping is swallowed and yields false.
                                return true;
                            }
                        }
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Group openings by intersection
        /// </summary>
        /// <param name="groupPairs"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static List<List<ElementPair>> GroupElementsForJoinByOffset(List<ElementPair> groupPairs, double offset)
        {
            // availableElements holds every pair already placed in a group or used as a group
            // start; membership is tested with IsEqual, not with reference identity.
            var availableElements = new List<ElementPair>();
            var createdGroups = new List<List<ElementPair>>();

            var childrenOfEachGroup = new List<List<ElementPair>>();
            // Pairs are scanned from last to first, and each pair not yet placed starts a new
            // group and is compared only with the pairs before it. Example with pairs A, B, C: C
            // opens a group; if B touches C the group becomes C, B; A is then tested against C and
            // B; later B is skipped as already placed, and A, if still free, opens a group that
            // stays empty.
            for (var i = groupPairs.Count - 1; i >= 0; i--)
            {
                if (!availableElements.Any(x => x.IsEqual(groupPairs[i])))
                {
                    availableElements.Add(groupPairs[i]);
                    // A group and its twin list in childrenOfEachGroup are always added together,
                    // so index Count - 1 in both refers to the group being built.
                    createdGroups.Add(new List<ElementPair>());
                    childrenOfEachGroup.Add(new List<ElementPair>());
                    var firstTuple = groupPairs[i];
                    for (var j = i - 1; j >= 0; j--)
                    {
                        var secondTuple = groupPairs[j];
                        if (availableElements.Any(x => x.IsEqual(secondTuple)))
                        {
                            continue;
                        }
                        // An exception while comparing one candidate, for example with a pair that
                        // has no outline, skips only that candidate.
                        try
                        {
                            ElementPair intersectingCut = null;
                            // While the group is still empty, the start pair is compared with the
                            // candidate by bounding box containment in either direction, then by
                            // join outlines within offset, then by bounding boxes within offset;
                            // any hit selects the start pair as the link.
                            if (createdGroups[createdGroups.Count - 1].Count == 0)
                            {
                                if (firstTuple.BBoxOutline.ContainsOtherOutline(secondTuple.BBoxOutline, 0))
                                {
                                    intersectingCut = firstTuple;
                                }
                                else if (secondTuple.BBoxOutline.ContainsOtherOutline(firstTuple.BBoxOutline, 0))
                                {
                                    intersectingCut = firstTuple;
                                }
                                else if (firstTuple.OpeningOutlineForJoin.Intersects(secondTuple.OpeningOutlineForJoin, offset)) //if outlines of open intersects
                                {
                                    intersectingCut = firstTuple;
                                }
                                else if (firstTuple.BBoxOutline.Intersects(secondTuple.BBoxOutline, offset))
                                {
                                    intersectingCut = firstTuple;
                                }

                            }
                            else
                            {
                                // Once the group has members, a candidate joins only if its join
                                // outline comes within offset of some member's join outline, so
                                // groups grow by chains of neighbours rather than by closeness to
                                // the start pair, and bounding boxes are no longer checked.
                                intersectingCut = createdGroups[createdGroups.Count - 1]
                                    .Where(x => x.OpeningOutlineForJoin.Intersects(secondTuple.OpeningOutlineForJoin, offset)).Select(x => x).FirstOrDefault();
                            }

                            if (intersectingCut != null)
                            {
                                // The start pair is added to the group on the first link only;
                                // later links reuse a member already present.
                                if (!createdGroups[createdGroups.Count - 1].Any(x => x.IsEqual(intersectingCut)))
                                {
                                    createdGroups[createdGroups.Count - 1].Add(intersectingCut);
                                    childrenOfEachGroup[childrenOfEachGroup.Count - 1].Add(intersectingCut);
                                    availableElements.Add(intersectingCut);
                                }

                                // The candidate is not in this group or an earlier one; pairs
                                // already placed are skipped at the start of the inner loop.
                                createdGroups[createdGroups.Count - 1].Add(secondTuple);
                                childrenOfEachGroup[childrenOfEachGroup.Count - 1].Add(secondTuple);
                                availableElements.Add(secondTuple);
                            }
                        }
                        catch { }
                    }
                }
            }

            // The returned lists hold the same pairs as createdGroups; a start pair with no
            // neighbour leaves an empty list in the result.
            return childrenOfEachGroup;
        }

        /// <summary>
        /// Joins a group of windows and doors into one instance of a type taken from the originals,
        /// sized to the combined extent and placed on the host of the first pair that has one. The
        /// originals' sub pairs are flattened into the result, so joining an already joined opening
        /// keeps the base openings as its children. Returns null when no new instance is made.
        /// </summary>
        public static ElementPair JoinWindowDoorOpenings(CoBimCoreManager docManager, List<ElementPair> openings)
        {
            ElementPair joinedOpening = null;
            if (docManager != null && !CollectionUtils.IsNullOrEmpty(openings) && openings.Count > 0)
            {
                try
                {
                    // The host is the first host element found among the pairs, so a group with
                    // mixed hosts ends up on that one host.
                    var host = openings.Where(x => x.HostElement != null && x.HostElement.oElement != null).
                        Select(x => x.HostElement.oElement).FirstOrDefault();
                    var subOpenings = new List<ElementPair>();
                    var oldOpenings = new List<Element>();

                    var points = new List<XYZ>();
                    var pointsWithAllCut = new List<XYZ>();
                    var levels = new List<Level>();

                    // The width direction comes from the first pair's WidthVector, else from the
                    // host's location curve, and the height direction falls back to the global Z
                    // axis; all corner points below are measured against these two directions.
                    var widthV = openings[0].WidthVector?.XYZ;
                    var heightV = openings[0].HeightVector?.XYZ;
                    if (widthV == null)
                    {
                        widthV = openings[0].HostElement.oElement.GetVectorOfElementLocationCurve();
                    }

                    if (heightV == null)
                    {
                        heightV = XYZ.BasisZ;
                    }

                    foreach (var opt in openings)
                    {
                        if (opt != null &&
                            opt.oElement != null)
                        {
                            var element = opt.oElement;
                            var pt = element.GetLocationPointPoint();

                            points.Add(pt);
                            // A pair that is itself a join contributes its stored sub pairs
                            // instead of itself, keeping SubElementPairs one level deep.
                            if (opt.SubElementPairs.IsNullOrEmpty())
                            {
                                subOpenings.Add(opt);
                            }
                            else
                            {
                                subOpenings.AddRange(opt.SubElementPairs);
                            }
                            oldOpenings.Add(element);
                            var titleLevel1 = element.GetLevel();
                            if (titleLevel1 != null)
                            {
                                levels.Add(titleLevel1);
                            }

                            // Corner points come from each opening's extracted dimensions, so the
                            // combined box covers the full opening sizes; an opening whose corners
                            // cannot be computed adds nothing.
                            var rect = GetFourPointsOfOpeningByExtractedDimensions(element as FamilyInstance, widthV, heightV);
                            if (rect.Count > 0)
                            {
                                pointsWithAllCut.AddRange(rect);
                            }
                        }
                    }

                    // The Left and Right points along the width direction and the Bottom and Top
                    // points along Z give the combined box: UL and UR are the width extremes at
                    // the bottom elevation and Center lies above UL at the top elevation. Example:
                    // Left at (0,0), Right at (4,0), bottom Z 1 and top Z 3.2 give width 4, height
                    // 2.2 and an insertion point of (2,0,1), the middle of the bottom edge.
                    var minMaxPt = ElementGeometryBoundaryUtils.GetMostDistantPoints(pointsWithAllCut, widthV, XYZ.BasisZ);
                    var UL = new XYZ(minMaxPt.Left.X, minMaxPt.Left.Y, minMaxPt.Bottom.Z);
                    var UR = new XYZ(minMaxPt.Right.X, minMaxPt.Right.Y, minMaxPt.Bottom.Z);
                    var Center = new XYZ(minMaxPt.Left.X, minMaxPt.Left.Y, minMaxPt.Top.Z);

                    docManager.DocH.CurrentProjectDocument.Regenerate();

                    var width = UL.DistanceTo(UR);
                    var height = Center.DistanceTo(UL);
                    var pointWoL = PointUtils.GetMiddlePoint(UL, UR);

                    // The type for the new opening is taken from one original: first a door with a
                    // Bottom Offset parameter, then any opening with that parameter, then any
                    // door, then the first original. If the chosen element is not a FamilyInstance
                    // the cast gives null and reading Symbol throws, which the outer catch turns
                    // into a null result.
                    var openingByOldOpening = oldOpenings.Find(x => x.Category.Id.IntOrLong() == BuiltInCategory.OST_Doors.IntOrLong() && ParameterUtilsAc.GetMultiLanguageParameter(x, "Bottom Offset") != null) as FamilyInstance;
                    if (openingByOldOpening == null)
                    {
                        openingByOldOpening = oldOpenings.Find(x => ParameterUtilsAc.GetMultiLanguageParameter(x, "Bottom Offset") != null) as FamilyInstance;
                        if (openingByOldOpening == null)
                        {
                            openingByOldOpening = oldOpenings.Any(x => x.Category.Id.IntOrLong() == BuiltInCategory.OST_Doors.IntOrLong()) ? oldOpenings.Find(x => x.Category.Id.IntOrLong() ==
                            BuiltInCategory.OST_Doors.IntOrLong()) as FamilyInstance : oldOpenings.FirstOrDefault() as FamilyInstance;
                        }
                    }

                    var model = openingByOldOpening.Symbol;

                    // The symbol for the new opening is requested from
                    // ElementPair.GetOpeningSymbol with the chosen type and the joined width and
                    // height.
                    var opening = ElementPair.GetOpeningSymbol(docManager.DocH.CurrentProjectDocument, model, width,
                        height);

                    // The originals are deleted before the new instance is made. If creation fails
                    // the deletion is rolled back and the method returns null.
                    var stJoin = new SubTransaction(docManager.DocH.CurrentProjectDocument);
                    stJoin.Start();
                    DocumentUtils.DeleteElements(oldOpenings, docManager.DocH.CurrentProjectDocument);

                    FamilyInstance newOpening = null;
                    try
                    {
                        // A nested subtransaction wraps only the creation and repositioning, so a
                        // failure there can be undone while stJoin still holds the deletion.
                        var st1 = new SubTransaction(docManager.DocH.CurrentProjectDocument);
                        st1.Start();
                        try
                        {
                            newOpening = CreateFamilyInstanceUtils.NewFamilyInstance(docManager.DocH.CurrentProjectDocument,
                                pointWoL, opening, host, LevelUtils.Level(host), StructuralType.NonStructural);

                            try
                            {
                                // The zero move and the reassignment of the location point to
                                // pointWoL run before st1 commits; if either throws, st1 is rolled
                                // back.
                                newOpening.MoveElement(XYZ.Zero, true);

                                (newOpening.Location as LocationPoint).Point = pointWoL;

                                st1.Commit();
                            }
                            catch
                            {
                                // After a rollback the created element no longer exists, so the
                                // reference is cleared.
                                st1.RollBack();
                                newOpening = null;
                            }
                        }
                        catch
                        {
                            // The status check keeps RollBack from running on a subtransaction
                            // that is no longer open.
                            if (st1.GetStatus() == TransactionStatus.Started)
                            {
                                st1.RollBack();
                            }
                            newOpening = null;
                        }

                        if (newOpening != null)
                        {
                            try
                            {
                                // After creation the instance is moved by zero and the document
                                // regenerated before its facing is handled; the two flipFacing
                                // calls cancel each other, leaving FlipFacingIfNeeded to set the
                                // final facing against a wall host. Any error in this block is
                                // ignored and the instance is kept.
                                newOpening.MoveElement(XYZ.Zero, true);

                                docManager.DocH.RegenerateDocument();

                                newOpening.flipFacing();
                                newOpening.flipFacing();

                                StructuralOpeningUtils.FlipFacingIfNeeded(newOpening, host as Wall);
                            }
                            catch { }

                            // Nominal and rough width and height are both set to the joined size;
                            // these calls sit outside the inner try, so an exception here jumps to
                            // the catch below with newOpening still set, and stJoin then commits.
                            ParameterUtilsAc.SetParameterValue(newOpening, BuiltInParameter.FAMILY_HEIGHT_PARAM, height);
                            ParameterUtilsAc.SetParameterValue(newOpening, BuiltInParameter.FAMILY_WIDTH_PARAM, width);

                            ParameterUtilsAc.SetParameterValue(newOpening, BuiltInParameter.FAMILY_ROUGH_HEIGHT_PARAM, height);
                            ParameterUtilsAc.SetParameterValue(newOpening, BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM, width);
                        }
                    }
                    catch { }

                    // stJoin decides the fate of the deletion: it is committed only when a new
                    // instance exists, otherwise the deleted originals come back.
                    if (newOpening == null)
                    {
                        stJoin.RollBack();
                    }
                    else
                    {
                        stJoin.Commit();
                    }

                    if (newOpening != null)
                    {
                        ElementTransformUtils.MoveElement(docManager.DocH.CurrentProjectDocument, newOpening.Id, XYZ.Zero);
                        // The returned pair starts in state None with the new instance's id,
                        // unique id and family and type name, and owns the flattened sub pairs.
                        var pairN = new ElementPair(newOpening, host);
                        pairN.PairStateType = ElementChangeType.None;
                        pairN.oElement = newOpening;
                        pairN.GUID = newOpening.UniqueId;
                        pairN.FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(newOpening);
                        pairN.Id = newOpening.Id.IntOrLong();

                        subOpenings.ForEach(x => x.ResetOpening()); //remove joined data from base openings
                        pairN.SubElementPairs = subOpenings;

                        joinedOpening = pairN;
                    }
                }
                catch { }
            }
            return joinedOpening;
        }

        /// <summary>
        /// Join openings to one
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="openings"></param>
        /// <returns></returns>
        public static ElementPair JoinOpenings(CoBimCoreManager docManager, List<ElementPair> openings)
        {
            // Joins a mixed group into one rectangular opening: it collects two corner sets per
            // opening, one enlarged by the cut offset and one without, derives a combined box from
            // each, takes the smallest gap between the two boxes as the shared cut offset and
            // places a rectangular opening of the inner size. Returns null when a step outside the
            // inner try blocks throws.
            ElementPair joinedOpening = null;
            if (docManager != null && !CollectionUtils.IsNullOrEmpty(openings) && openings.Count > 0)
            {
                try
                {
                    var host = openings.Where(x => x.HostElement != null && x.HostElement.oElement != null).
                        Select(x => x.HostElement.oElement).FirstOrDefault();
                    var subOpenings = new List<ElementPair>();
                    var oldOpenings = new List<Element>();
                    // widthCut starts from a fixed default and is replaced by the depth parameter
                    // of each opening whose read succeeds, so the last such opening sets the depth
                    // of the joined opening.
                    var widthCut = 1.3123359580052494;
                    var faceDisk = default(Face);
                    XYZ normal = null;
                    var pointsWithCut = new List<XYZ>();
                    var pointsWithAllCut = new List<XYZ>();
                    var levels = new List<Level>();
                    var planeForMost = default(Plane);

                    foreach (var opt in openings)
                    {
                        if (opt != null &&
                            opt.oElement != null)
                        {
                            var element = opt.oElement;
                            var pt = element.GetLocationPointPoint();
                            #region getNewWallInformation
                            try
                            {
                                widthCut = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                                    ParameterUtilsAc.GetMultiLanguageParameter(element, GlobalParametersOpenings.ParameterNameDepthComputed));
                                // When the opening sits on a planar face of the host, that face's
                                // normal and the face returned for it by
                                // NewWallInformation.GetFacesWithReferences are kept; later
                                // openings overwrite them, and a non-planar or missing face leaves
                                // the previous values.
                                if (host.GetGeometryObjectFromReference((element as FamilyInstance).HostFace) is PlanarFace face)
                                {
                                    normal = face.FaceNormal;
                                    faceDisk = NewWallInformation.GetFacesWithReferences(host, new List<Face>() { face }, null)[0];
                                }
                            }
                            catch { }
                            #endregion

                            #region plane
                            // The reference plane is built once, from the first opening that has a
                            // facing orientation, and all later corner sets and sizes are measured
                            // in it.
                            if (planeForMost == null)
                            {
                                var facingOrientation = element.GetFacingOrientation();
                                if (host != null && host.Category != null)
                                {
                                    var c = host.Category.Id.IntOrLong();
                                    // For hosts in the configured host categories other than
                                    // walls, the facing is replaced by the global Z axis before
                                    // the plane is built.
                                    if (docManager.DocH.HostCategories.Any(x => x == c) &&
                                        c != BuiltInCategory.OST_Walls.IntOrLong())
                                    {
                                        facingOrientation = XYZ.BasisZ;
                                    }
                                }

                                if (facingOrientation != null)
                                {
                                    planeForMost = facingOrientation.NewPlane(element.GetLocationPointPoint());

                                    var handOrientation = element.GetHandOrientation();
                                    planeForMost = facingOrientation.NewPlane(pt);
                                    // The plane's axes come from the pair's height and width
                                    // vectors when both exist, else from facing crossed with hand
                                    // together with the hand direction, else from the facing
                                    // alone.
                                    if (opt.WidthVector != null && opt.HeightVector != null)
                                    {
                                        planeForMost = opt.HeightVector.GetXYZ().NewPlane(opt.WidthVector.GetXYZ(), pt);
                                    }
                                    else if (handOrientation != null)
                                    {
                                        planeForMost = facingOrientation.GetCrossProduct(handOrientation).NewPlane(handOrientation, pt);
                                    }
                                }
                            }
                            #endregion

                            #region getIntPoint
                            // Already joined pairs contribute their sub pairs instead of
                            // themselves, keeping the children one level deep.
                            if (!opt.SubElementPairs.IsNullOrEmpty())
                            {
                                subOpenings.AddRange(opt.SubElementPairs);
                            }
                            else
                            {
                                subOpenings.Add(opt);
                            }
                            oldOpenings.Add(element);
                            var titleLevel1 = element.GetLevel();
                            if (titleLevel1 != null)
                            {
                                levels.Add(titleLevel1);
                            }
                            // The host plane comes from the pair itself or, failing that, from the
                            // first of its sub pairs that yields one; a null plane lets
                            // GetFourPointsOfOpening build its own from the opening's orientation.
                            var pp = opt.GetHostPlane(pt);
                            if (pp == null && !opt.SubElementPairs.IsNullOrEmpty())
                            {
                                foreach (var pairD in opt.SubElementPairs)
                                {
                                    pp = pairD.GetHostPlane(pt);
                                    if (pp != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            // pointsWithCut collects corners enlarged by each opening's cut offset
                            // and pointsWithAllCut the corners of the bare cut; openings with no
                            // computed size add no corners.
                            var rect = GetFourPointsOfOpening(element, true, pp);
                            if (rect.Count > 0)
                            {
                                pointsWithCut.AddRange(rect);
                            }

                            var rect2 = GetFourPointsOfOpening(element, false, pp);
                            if (rect2.Count > 0)
                            {
                                pointsWithAllCut.AddRange(rect2);
                            }
                            #endregion
                        }
                    }

                    double width = 0; double heigth = 0;
                    XYZ pointWoL = null, pointWCut = null;

                    // This first pass, over the bare corners, produces pointWoL and pointWCut, the
                    // minimum and maximum corners of the bare combined box; its width and height
                    // are overwritten by the second pass. For wall hosts the corners are measured
                    // along the wall line first, and the axis-based result is used only if that
                    // fails or gives a zero size.
                    JoinRectangles(pointsWithAllCut, planeForMost, out width, out heigth, out pointWoL, out pointWCut);
                    if (host is Wall)
                    {
                        if (JoinRectanglesWall(host, pointsWithAllCut, planeForMost, out width, out heigth, out pointWoL, out pointWCut) == null ||
                            width.IsDoublesEqual(0) || heigth.IsDoublesEqual(0))
                        {
                            JoinRectangles(pointsWithAllCut, planeForMost, out width, out heigth, out pointWoL, out pointWCut);
                        }
                    }

                    XYZ MinCut = null, MaxCut = null;
                    // The second pass, over the offset-enlarged corners, gives the insertion
                    // point, the outer width and height, and MinCut and MaxCut, with the same
                    // wall-first rule as above.
                    var resultLocation = JoinRectangles(pointsWithCut, planeForMost, out width, out heigth, out MinCut, out MaxCut);
                    if (host is Wall)
                    {

                        resultLocation = JoinRectanglesWall(host, pointsWithCut, planeForMost, out width, out heigth, out MinCut, out MaxCut);
                        if (resultLocation == null || width.IsDoublesEqual(0) || heigth.IsDoublesEqual(0))
                        {
                            resultLocation = JoinRectangles(pointsWithCut, planeForMost, out width, out heigth, out MinCut, out MaxCut);
                        }
                    }

                    // The cut offset of the joined opening is the smallest of the four gaps
                    // between the outer and bare boxes, and it is removed twice from each size
                    // because the computed size parameters hold the bare size and
                    // GetFourPointsOfOpening adds the offset back on each side. Example: an outer
                    // box 5.4 wide with a smallest gap of 0.2 gives a stored width of 5.0.
                    var cutOffset = GetMinCutOffset(MinCut, MaxCut, pointWoL, pointWCut, planeForMost);
                    heigth -= cutOffset * 2;
                    width -= cutOffset * 2;

                    // The level is found from the Z of the insertion point only; if the lookup
                    // throws, level is null.
                    var level = GetGoodLevel(docManager.DocH.CurrentProjectDocument, levels, resultLocation);

                    var model = CutDocumentManager.GetOpeningSymbolByOpeningShape(docManager.DocH.CurrentProjectDocument,
                        OpeningShape.Rectangle);

                    // The face reference is read before the originals are deleted; the last
                    // placement branch falls back to this copy when the face reports no reference
                    // afterwards.
                    var ref1 = faceDisk?.Reference;

                    // The originals are deleted before the new instance is placed.
                    DocumentUtils.DeleteElements(oldOpenings, docManager.DocH.CurrentProjectDocument);

                    FamilyInstance newOpening = null;

                    // Without a host face the opening is placed level-based on the host and its
                    // sill height is set to the insertion point's height above that level, for
                    // example Z 12.5 over a level at 10 gives 2.5; with a face it is placed
                    // face-based at the insertion point.
                    if (faceDisk == null)
                    {
                        newOpening = CreateFamilyInstanceUtils.NewFamilyInstance(docManager.DocH.CurrentProjectDocument, resultLocation, model, host, level, StructuralType.NonStructural);
                        if (newOpening != null)
                        {
                            ParameterUtilsAc.SetParameterValue(newOpening, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, resultLocation.Z - level.Elevation);
                        }
                    }
                    else if (faceDisk.Reference != null)
                    {
                        newOpening = CreateFamilyInstanceUtils.NewFamilyInstance(docManager.DocH.CurrentProjectDocument, faceDisk.Reference, resultLocation, XYZ.Zero, model);
                    }
                    else
                    {
                        newOpening = CreateFamilyInstanceUtils.NewFamilyInstance(docManager.DocH.CurrentProjectDocument, ref1, resultLocation, XYZ.Zero, model);
                    }

                    if (newOpening != null)
                    {
                        ElementTransformUtils.MoveElement(docManager.DocH.CurrentProjectDocument,
                            newOpening.Id, XYZ.Zero);

                        // The bare width and height go to the computed size parameters, the
                        // smallest gap to the cut offset parameter, widthCut to the depth
                        // parameter and the largest DepthOffset of the sub pairs to the depth
                        // offset parameter.
                        ParameterUtilsAc.SetParameterValue(newOpening, GlobalParametersOpenings.ParameterNameHeightComputed, heigth);
                        ParameterUtilsAc.SetParameterValue(newOpening, GlobalParametersOpenings.ParameterNameWidthComputed, width);

                        var param1 = ParameterUtilsAc.GetMultiLanguageParameter(newOpening, GlobalParametersOpenings.ParameterNameCutOffset);
                        var param2 = ParameterUtilsAc.GetMultiLanguageParameter(newOpening, GlobalParametersOpenings.ParameterNameDepthOffset);
                        var param3 = ParameterUtilsAc.GetMultiLanguageParameter(newOpening, GlobalParametersOpenings.ParameterNameDepthComputed);

                        ParameterUtilsAc.SetParameterValue(param1, cutOffset);
                        ParameterUtilsAc.SetParameterValue(param3, widthCut);

                        var depthOffset = subOpenings.Max(x => x.DepthOffset);
                        ParameterUtilsAc.SetParameterValue(param2, depthOffset);

                        var pairN = new ElementPair(newOpening, host);
                        pairN.PairStateType = ElementChangeType.None;
                        pairN.oElement = newOpening;
                        pairN.GUID = newOpening.UniqueId;
                        pairN.FamilyAndType = ElementInfoUtils.GetFamilyAndTypeName(newOpening);
                        pairN.Id = newOpening.Id.IntOrLong();
                        pairN.Dimentions = new DimensionsInfo();
                        pairN.Dimentions.HeightOrOuterDiameter = heigth;
                        pairN.Dimentions.WidthOrInnerDiameter = width;
                        pairN.CutOffset = cutOffset;
                        pairN.DepthOffset = depthOffset;
                        // Calculated and inserted data of the new pair are set to the joined size
                        // and location, with the inserted point read back from the placed
                        // instance.
                        pairN.InsertedDimentions = pairN.Dimentions;
                        pairN.CalculatedInsertPoint = new XYZPoint(resultLocation);
                        pairN.InsertedPoint = new XYZPoint(newOpening.GetLocationPointPoint());

                        var l1 = newOpening.GetLocationPointPoint();
                        // The location line runs through the placed point along facing crossed
                        // with hand, or along global Z for non-wall hosts in the host categories,
                        // and is lengthened with the amounts 20 and 20 before it is stored on the
                        // cutting element.
                        var p1NewY = newOpening.GetLocationPointPoint() + newOpening.FacingOrientation.GetCrossProduct(newOpening.HandOrientation).Normalize() * 1;
                        if (host != null && host.Category != null)
                        {
                            var c = host.Category.Id.IntOrLong();
                            if (docManager.DocH.HostCategories.Any(x => x == c) && c != BuiltInCategory.OST_Walls.IntOrLong())
                            {
                                p1NewY = newOpening.GetLocationPointPoint() + XYZ.BasisZ * 1;
                            }
                        }

                        LineUtils.LengthenLine(ref l1, ref p1NewY, 20, 20);
                        pairN.CuttingElement.LocationLine = new LinePoints(l1, p1NewY);

                        // Export parameters are those common to all sub pairs, while the cut
                        // category and the config name are copied from the first sub pair.
                        pairN.CuttingElement.ExportParameters = ElementPairUtils.GetCommonExportParameters(subOpenings);
                        pairN.CuttingElement.CutCategoryName = subOpenings[0].CuttingElement.CutCategoryName;

                        // Distinct mark values of the sub pairs are sorted with the alphanumeric
                        // comparer and joined, so marks B1, A2, B1 give one string holding two
                        // marks separated by a comma and a space.
                        var markValues = new List<string>();
                        foreach (var subP in subOpenings)
                        {
                            if (!markValues.Any(x => x == subP.MarkingValue))
                            {
                                markValues.Add(subP.MarkingValue);
                            }
                        }

                        if (!markValues.IsNullOrEmptyIList())
                        {
                            markValues.Sort(new AlphanumComparatorFast<string>(false));
                            pairN.MarkingValue = string.Join(", ", markValues);
                        }

                        pairN.ProcessedByConfigName = subOpenings[0].ProcessedByConfigName;

                        // MEP system data and the elevation calculation system are derived from
                        // the sub pairs before those are reset below.
                        ElementPairUtils.CollectMepSystemsData(subOpenings, pairN);
                        ElementPairUtils.DefineElevetionCalculationSystemAndTypeBySubPairs(pairN, subOpenings);

                        pairN.CurrentElementForm = OpeningShape.Rectangle;
                        pairN.ElementForm = OpeningShape.Rectangle;

                        subOpenings.ForEach(x => x.ResetOpening()); //remove joined data from base openings
                        pairN.SubElementPairs = subOpenings;

                        // The export parameters are written to the new instance before the assign
                        // calls; a failure in any assign call skips the remaining ones but the
                        // pair is still returned.
                        CutDocumentManager.WriteParamsToElement(newOpening, pairN.CuttingElement.ExportParameters);

                        try
                        {
                            pairN.AssignShapeValue(docManager.DocH.UiApp);
                            pairN.AssignMarkingValue(docManager.DocH.UiApp);

                            docManager.DocH.RegenerateDocument();

                            var wrongElevationMarkMessage = string.Empty;
                            pairN.CalculateElevation(docManager.DocH.UiApp, out wrongElevationMarkMessage);
                            pairN.AssignDateCreated(docManager.DocH.UiApp);
                            pairN.AssignUserName(docManager.DocH.UiApp);
                            pairN.AssignShapeValue(docManager.DocH.UiApp);
                            pairN.AssignHostSharedParameter();
                            pairN.AssignConfigName(docManager.DocH.UiApp);

                            pairN.AssignMepSystemDataParameters();
                            pairN.CopyHostParameters();
                        }
                        catch { }

                        try
                        {
                            // Only openings placed on a face of a host in the host categories
                            // other than walls are turned: the instance is rotated about the face
                            // normal through the insertion point by the angle from its facing to
                            // the slope vector, the slope is written, and the rotate parameter is
                            // set from the plane's Y axis. Errors here leave the instance
                            // unrotated.
                            if (host != null && host.Category != null && docManager.DocH.HostCategories.Contains(host.Category.Id.IntOrLong()) &&
                                   host.Category.Id.IntOrLong() != BuiltInCategory.OST_Walls.IntOrLong())
                            {
                                var allP = new List<XYZ>() { MinCut, MaxCut };
                                var line1 = LineUtils.NewLine(MinCut, planeForMost.XVec, false);
                                var line2 = LineUtils.NewLine(MinCut, planeForMost.YVec, false);
                                var line3 = LineUtils.NewLine(MaxCut, planeForMost.XVec, false);
                                var line4 = LineUtils.NewLine(MaxCut, planeForMost.YVec, false);
                                var pt = IntersectionUtils.GetCurvesIntersectionPoint(line1, line4);
                                var pt1 = IntersectionUtils.GetCurvesIntersectionPoint(line2, line3);
                                allP.Add(pt);
                                allP.Add(pt1);
                                var elementClosestTo = new List<Face>();
                                var loca = pairN.CuttingElement.LocationLine.GetGeometryLine();
                                var o = newOpening.FacingOrientation;

                                if (faceDisk != null)
                                {
                                    var slopeVec = FenteTia.Geometry.VectorUtils.GetSlopeVector(resultLocation, normal);
                                    var lin = LineUtils.NewLineUnbound(resultLocation, normal);
                                    var ang = newOpening.FacingOrientation.AngleOnPlaneTo(slopeVec, normal);

                                    ElementTransformUtils.RotateElement(docManager.DocH.CurrentProjectDocument, newOpening.Id,
                                        lin, ang);

                                    ElementPair.SetSlope(newOpening, normal);

                                    var rotation = CommonOpening.GetFamilyRotateAngle(planeForMost.YVec, newOpening);
                                    ParameterUtilsAc.SetParameterValue(newOpening, GlobalParametersOpenings.ParameterNameRotate, rotation);
                                }
                            }
                        }
                        catch { }


                        joinedOpening = pairN;
                    }
                }
                catch { }
            }

            return joinedOpening;
        }

        /// <summary>
        /// Split joined openings
        /// </summary>
        /// <param name="docManager"></param>
        /// <param name="openings"></param>
        /// <returns></returns>
        public static List<ElementPair> UnjoinOpenings(CoBimCoreManager docManager, List<ElementPair> openings)
        {
            // Each joined pair is split inside its own subtransaction, which is committed normally
            // when the split yields any pair not marked for deletion and is ended through
            // CommitSubTransaction(true) otherwise; only the results of successful splits are
            // returned.
            var pairsToCreate = new List<ElementPair>();
            if (!CollectionUtils.IsNullOrEmpty(openings))
            {
                foreach (var p in openings)
                {
                    if (p != null && !p.SubElementPairs.IsNullOrEmpty())
                    {
                        docManager.DocH.StartSubTransaction();
                        var result = UnjoinOpening(docManager, p, false);
                        if (!CollectionUtils.IsNullOrEmpty(result) && result.Any(x => x.PairStateType != ElementChangeType.Delete))
                        {
                            pairsToCreate.AddRange(result);
                            docManager.DocH.CommitSubTransaction();
                        }
                        else
                        {
                            docManager.DocH.CommitSubTransaction(true);
                        }
                    }
                }
            }

            return pairsToCreate;
        }

        /// <summary>
        /// Split a joined opening
        /// </summary>
        /// <param name="docManager"></param>
        /// <param name="joinedPair"></param>
        /// <returns></returns>
        public static List<ElementPair> UnjoinOpening(CoBimCoreManager docManager, ElementPair joinedPair, bool recalculateInsertionData)
        {
            // Deletes the joined instance and reinserts each sub pair not already marked Delete,
            // while sub pairs marked Delete are returned as they are. Reinsertion runs with state
            // Add, and a sub pair is returned only if InsertUpdatePair leaves it with an element
            // and state None.
            var pairsToCreate = new List<ElementPair>();
            if (joinedPair != null && !joinedPair.SubElementPairs.IsNullOrEmpty())
            {
                try
                {
                    // A failed deletion of the joined instance is ignored and the sub pairs are
                    // still reinserted.
                    try
                    {
                        if (joinedPair.oElement != null && joinedPair.oElement.Id != ElementId.InvalidElementId)
                        {
                            DocumentUtils.DeleteElement(joinedPair.oElement);
                            docManager.DocH.RegenerateDocument();
                        }
                    }
                    catch { }

                    var notDeletedSubPairs = new List<ElementPair>();

                    foreach (var subPair in joinedPair.SubElementPairs)
                    {
                        if (subPair.PairStateType == ElementChangeType.Delete)
                        {
                            pairsToCreate.Add(subPair);
                        }
                        else
                        {
                            subPair.PairStateType = ElementChangeType.Add;
                            notDeletedSubPairs.Add(subPair);
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(notDeletedSubPairs))
                    {
                        // With recalculateInsertionData, ModelDataAnalyzerOld recomputes model
                        // data for the sub pairs before insertion; the list is passed by ref and
                        // is checked again afterwards.
                        if (recalculateInsertionData)
                        {
                            var mDNew = new ModelDataAnalyzerOld(docManager);
                            mDNew.GetModelData(ref notDeletedSubPairs);
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(notDeletedSubPairs))
                        {
                            foreach (var subPair in notDeletedSubPairs)
                            {
                                var resultTypeChange = ElementChangeTypeResult.None;
                                subPair.InsertUpdatePair(docManager, false, ref resultTypeChange, false);
                                if (subPair.oElement != null && subPair.PairStateType == ElementChangeType.None)
                                {
                                    pairsToCreate.Add(subPair);
                                }
                            }
                        }
                    }

                    // The joined pair is appended in state Delete, without element or children,
                    // only when something else was returned; otherwise the caller gets an empty
                    // list and the pair keeps its SubElementPairs.
                    if (!CollectionUtils.IsNullOrEmptyIList(pairsToCreate))
                    {
                        joinedPair.oElement = null;
                        joinedPair.SubElementPairs = null;
                        joinedPair.PairStateType = ElementChangeType.Delete;
                        pairsToCreate.Add(joinedPair);
                    }
                }
                catch { }
            }

            return pairsToCreate;
        }


        #endregion Public API

        #region Methods

        /// <summary>
        /// Stores on a pair the outline used by GroupElementsForJoinByOffset: the four
        /// offset-enlarged corners in the host plane or, when those cannot be built, corners from
        /// the pair's width and height vectors; without a host plane the instance's bounding box is
        /// used. The outline stays unchanged when the corner set does not have exactly four points,
        /// and nothing happens for elements that are not valid openings.
        /// </summary>
        public static void CalculateElementPairOutlineForJoinery(ElementPair pair)
        {
            if (GlobalParametersOpenings.IsAnyValidOpening(pair.oElement))
            {
                var pp = pair.GetHostPlane(pair.oElement.GetLocationPointPoint(), true);

                if (pp != null)
                {
                    var rect = GetFourPointsOfOpening(pair.oElement, true, pp);

                    if (rect.IsNullOrEmptyIList() && pair.oElement is FamilyInstance)
                    {
                        rect = GetFourPointsOfOpening(pair.oElement as FamilyInstance, pair.WidthVector.XYZ, pair.HeightVector.XYZ, true);
                    }

                    if (!rect.IsNullOrEmptyIList() && rect.Count == 4)
                    {
                        // An Outline is an axis-aligned box, so the four corners are widened to
                        // the box that bounds them; for a tilted plane this box is larger than the
                        // rectangle itself.
                        var outline = new Outline(rect[0], rect[1]);
                        outline.AddPoint(rect[2]);
                        outline.AddPoint(rect[3]);
                        pair.OpeningOutlineForJoin = outline;
                    }
                }
                else
                {
                    pair.OpeningOutlineForJoin = pair.oElement.GetBoundingBox().GetOutline();
                }
            }
        }

        /// <summary>
        /// Returns four corners as plus and minus half the height along the plane's X axis and plus
        /// and minus half the width along its Y axis around the location point, in the order
        /// (+X,+Y), (+X,-Y), (-X,+Y), (-X,-Y). Sizes come from the computed height and width
        /// parameters, or from the diameter for both when those are missing. An empty list means no
        /// usable size, no location point or an exception.
        /// </summary>
        public static List<XYZ> GetFourPointsOfOpening(Element opening, bool useCutOffset = true, Plane hostPlane = null)
        {
            var points = new List<XYZ>();

            try
            {
                if (opening != null)
                {
                    var pt = opening.GetLocationPointPoint();
                    var cutHeightP = ParameterUtilsAc.GetParameter(opening, GlobalParametersOpenings.ParameterNameHeightComputed);
                    var cutWidthP = ParameterUtilsAc.GetParameter(opening, GlobalParametersOpenings.ParameterNameWidthComputed);
                    var cutDiameterP = ParameterUtilsAc.GetParameter(opening, GlobalParametersOpenings.ParameterNameDiameterComputed);
                    var cutOffsetP = ParameterUtilsAc.GetMultiLanguageParameter(opening, GlobalParametersOpenings.ParameterNameCutOffset);

                    var cutWidth = 0.0;
                    var cutHeight = 0.0;

                    if (cutHeightP != null && cutWidthP != null)
                    {
                        cutHeight = cutHeightP.AsDouble();
                        cutWidth = cutWidthP.AsDouble();
                    }
                    else if (cutDiameterP != null)
                    {
                        cutHeight = cutDiameterP.AsDouble();
                        cutWidth = cutDiameterP.AsDouble();
                    }

                    //If needed adding the offset to the width and heigth of the cut, +offset to each side
                    if (useCutOffset && cutOffsetP != null)
                    {
                        // Example: width 1.0, height 0.5 and a cut offset of 0.1 become 1.2 and
                        // 0.7.
                        var cutOffset = cutOffsetP.AsDouble();
                        cutHeight += cutOffset * 2.0;
                        cutWidth += cutOffset * 2.0;
                    }

                    var hostCategories = GlobalParametersOpenings.PredefinedHostCategoriesToCut();
                    // Both sizes must exceed 0.01, so a zero or missing size parameter yields no
                    // corners.
                    if (cutHeight > 0.01 && cutWidth > 0.01 && pt != null)
                    {
                        var facingDirection = opening.GetFacingOrientation();
                        var handDirection = opening.GetHandOrientation();
                        Element host = null;
                        try
                        {
                            host = (opening as FamilyInstance).Host;
                        }
                        catch { }

                        // For predefined host categories other than walls the facing is replaced
                        // by the global Z axis before the plane is built.
                        if (host != null && host.Category != null &&
                            hostCategories.Contains(host.Category.Id.IntOrLong()) &&
                            host.Category.Id.IntOrLong() != BuiltInCategory.OST_Walls.IntOrLong())
                        {
                            facingDirection = XYZ.BasisZ;
                        }

                        if (facingDirection != null)
                        {
                            // A supplied host plane takes precedence over one built from facing
                            // and hand orientation, which in turn takes precedence over a plane
                            // from the facing alone.
                            Plane ph = null;
                            if (hostPlane != null)
                            {
                                ph = hostPlane;
                            }
                            else if (handDirection != null)
                            {
                                ph = facingDirection.GetCrossProduct(handDirection).NewPlane(handDirection, pt);
                            }
                            else
                            {
                                ph = facingDirection.NewPlane(pt);
                            }

                            if (ph != null)
                            {
                                var endX = pt + ph.XVec * cutHeight / 2;
                                var oendX = pt + ph.XVec.Negate() * cutHeight / 2;

                                points.Add(endX + ph.YVec * cutWidth / 2);
                                points.Add(endX + ph.YVec.Negate() * cutWidth / 2);

                                points.Add(oendX + ph.YVec * cutWidth / 2);
                                points.Add(oendX + ph.YVec.Negate() * cutWidth / 2);
                            }
                        }
                        else
                        {
                            // Without a facing direction the corners lie in the global XZ plane
                            // with width along X and height along Z, whereas above the plane's X
                            // axis carries the height.
                            var endX = pt + XYZ.BasisX * cutWidth / 2;
                            var oendX = pt + XYZ.BasisX.Negate() * cutWidth / 2;

                            points.Add(endX + XYZ.BasisZ * cutHeight / 2);
                            points.Add(endX + XYZ.BasisZ.Negate() * cutHeight / 2);

                            points.Add(oendX + XYZ.BasisZ * cutHeight / 2);
                            points.Add(oendX + XYZ.BasisZ.Negate() * cutHeight / 2);
                        }
                    }
                }
            }
            catch { }


            return points;
        }

        /// <summary>
        /// Builds corners from the opening outline reported by HostOpening, projected onto the
        /// plane of the width and height vectors through the location point. PA and PB are the
        /// projected outline minimum and maximum; PAn lies on the line through PB along the height
        /// vector at PA's height and PBn on the line through PA at PB's height, so PA with PB and
        /// PAn with PBn are diagonal pairs.
        /// </summary>
        public static List<XYZ> GetFourPointsOfOpening(FamilyInstance opening, XYZ widthV, XYZ heightV, bool useCutOffset = true)
        {
            var points = new List<XYZ>();

            try
            {
                var pp = PlaneUtils.NewPlane(heightV, widthV, LocationUtils.GetLocationPointPoint(opening));
                var exHostOb = new HostOpening(opening);
                var minMax = exHostOb.OpeningOutline;
                var PA = ProjectionUtils.PointProjectionOnPlane(pp, minMax.MinimumPoint);
                var PB = ProjectionUtils.PointProjectionOnPlane(pp, minMax.MaximumPoint);

                if (PA != null && PB != null)
                {
                    var PAn = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(PB, heightV), PA);
                    var PBn = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(PA, heightV), PB);


                    // When the cut offset is not requested, a Bottom Offset parameter, if present,
                    // moves PA and PAn along the height vector by its value; both lie at PA's
                    // height, so the whole edge through PA shifts.
                    if (!useCutOffset)
                    {
                        var bottO = ParameterUtilsAc.GetMultiLanguageParameter(opening, "Bottom Offset");

                        if (bottO != null)
                        {
                            var v = bottO.AsDouble();
                            PA = PA + heightV * v;
                            PAn = PAn + heightV * v;
                        }
                    }

                    points.Add(PA);
                    points.Add(PB);
                    points.Add(PAn);
                    points.Add(PBn);
                }
            }
            catch { }

            return points;
        }

        /// <summary>
        /// Builds a rectangle from the midpoint of the projected opening outline and the width and
        /// height that StructuralOpeningUtils.GetDimensions reports, both starting at 1. The first
        /// corner is the midpoint moved back by half the height and half the width, the others add
        /// the width, the height or both along the given vectors, and all four are projected onto
        /// the plane through the location point whose normal is height crossed with width. Example:
        /// midpoint (2,0,1.5), width 1, height 2, width vector X, height vector Z and a location
        /// point on y = 0 give (1.5,0,0.5), (1.5,0,2.5), (2.5,0,2.5) and (2.5,0,0.5) in return
        /// order.
        /// </summary>
        public static List<XYZ> GetFourPointsOfOpeningByExtractedDimensions(FamilyInstance opening, XYZ widthV, XYZ heightV)
        {
            var points = new List<XYZ>();

            try
            {
                var pp = VectorUtils.GetCrossProduct(heightV, widthV).Normalize().NewPlane(LocationUtils.GetLocationPointPoint(opening));
                var exHostOb = new HostOpening(opening);
                var minMax = exHostOb.OpeningOutline;
                var PA = ProjectionUtils.PointProjectionOnPlane(pp, minMax.MinimumPoint);
                var PB = ProjectionUtils.PointProjectionOnPlane(pp, minMax.MaximumPoint);
                double width = 1;
                double heigth = 1;
                StructuralOpeningUtils.GetDimensions(opening, ref width, ref heigth, opening.Document, true);
                var pointCenter = PointUtils.GetMiddlePoint(PA, PB) + heightV.Negate() * (heigth / 2);
                pointCenter += widthV.Negate() * (width / 2);
                var ptBL = pointCenter + widthV * width;
                var ptTL = pointCenter + heightV * heigth;
                var ptTR = ptTL + widthV * width;

                pointCenter = ProjectionUtils.PointProjectionOnPlane(pp, pointCenter);
                ptBL = ProjectionUtils.PointProjectionOnPlane(pp, ptBL);
                ptTL = ProjectionUtils.PointProjectionOnPlane(pp, ptTL);
                ptTR = ProjectionUtils.PointProjectionOnPlane(pp, ptTR);

                BoundingBoxUtils.FixBBoxMinMax(ref PA, ref PB);

                if (PA != null && PB != null)
                {
                    points.Add(pointCenter);
                    points.Add(ptTL);
                    points.Add(ptTR);
                    points.Add(ptBL);
                }
            }
            catch { }

            return points;
        }

        /// <summary>
        /// Combines corner points into one box from their global minimum and maximum coordinates
        /// and returns the box centre. Without a plane, width is the X extent and height the Y
        /// extent, or the Z extent when the Y extent is zero; with a plane, the min-to-max diagonal
        /// is projected on the plane's X axis for the height, on its normal if that gives zero, and
        /// on its Y axis for the width. An empty list makes Min throw InvalidOperationException,
        /// which reaches the caller.
        /// </summary>
        public static XYZ JoinRectangles(List<XYZ> points, Plane plane, out double width, out double heigth, out XYZ min, out XYZ max)
        {
            var minX = points.Min(p => p.X);
            var minY = points.Min(p => p.Y);
            var maxX = points.Max(p => p.X);
            var maxY = points.Max(p => p.Y);
            var minZ = points.Min(p => p.Z);
            var maxZ = points.Max(p => p.Z);
            // Example without a plane: corners (0,0,0), (4,0,0), (0,0,2) and (4,0,2) give width 4,
            // a zero Y extent and so height 2, and centre (2,0,1).
            width = maxX - minX;
            heigth = maxY - minY;

            if (heigth.IsDoublesEqual(0))
            {
                heigth = maxZ - minZ;
            }

            min = new XYZ(minX, minY, minZ);
            max = new XYZ(maxX, maxY, maxZ);

            if (plane != null)
            {
                var vect = max.Subtract(min);
                heigth = Math.Abs(vect.DotProduct(plane.XVec));

                try
                {
                    if (heigth.IsDoublesEqual(0))
                    {
                        heigth = Math.Abs(vect.DotProduct(plane.Normal));
                    }
                }
                catch { }
                width = Math.Abs(vect.DotProduct(plane.YVec));
            }

            return PointUtils.GetMiddlePoint(min, max);
        }

        /// <summary>
        /// For wall hosts the points are ordered along the direction of the wall's location curve,
        /// so the first and last are the extremes along the wall; width is their horizontal
        /// distance, height the Z range, and the centre of min and max is returned. The points list
        /// is sorted in place, so the caller's list changes order. A host without a location curve
        /// or any exception gives null and zero sizes, which the callers treat as a cue to use
        /// JoinRectangles.
        /// </summary>
        public static XYZ JoinRectanglesWall(Element host, List<XYZ> points, Plane plane, out double width, out double heigth, out XYZ min, out XYZ max)
        {
            try
            {
                var curve = host.GetLocationCurveCurve();
                if (curve != null)
                {
                    var comparer = new XYZ_ByDirectionComparer(curve.GetVectorOfCurve());
                    points.Sort(comparer);

                    var pointFirst = points.FirstOrDefault();
                    var pointLast = points.LastOrDefault();
                    // maxZ holds the lowest Z and maxZ2 the highest; both ends of the width are
                    // taken at the lowest Z so elevation differences do not add to the width.
                    var maxZ = points.Min(p => p.Z);
                    var maxZ2 = points.Max(p => p.Z);
                    width = new XYZ(pointFirst.X, pointFirst.Y, maxZ).DistanceTo(new XYZ(pointLast.X, pointLast.Y, maxZ));
                    heigth = maxZ2 - maxZ;
                    min = new XYZ(pointFirst.X, pointFirst.Y, maxZ);
                    max = new XYZ(pointLast.X, pointLast.Y, maxZ2);
                    return PointUtils.GetMiddlePoint(min, max);
                }
            }
            catch { }
            min = null;
            max = null;
            heigth = 0;
            width = 0;
            return null;
        }

        /// <summary>
        /// Measures how far the outer box reaches past the bare box: the gaps between the two
        /// minimum corners along the plane's X and Y axes and between the two maximum corners along
        /// the same axes, returning the smallest. Example: gaps 0.2, 0.2, 0.25 and 0.2 give 0.2.
        /// Any null corner or plane gives 0.
        /// </summary>
        private static double GetMinCutOffset(XYZ minCut, XYZ maxCut, XYZ minWoCut, XYZ maxWoCut, Plane plane)
        {
            try
            {
                if (minCut != null && maxCut != null && minWoCut != null && maxWoCut != null && plane != null)
                {
                    var inLeft = Math.Abs(minCut.Subtract(minWoCut).DotProduct(plane.XVec));
                    var inBottom = Math.Abs(minCut.Subtract(minWoCut).DotProduct(plane.YVec));
                    var inRight = Math.Abs(maxCut.Subtract(maxWoCut).DotProduct(plane.XVec));
                    var inTop = Math.Abs(maxCut.Subtract(maxWoCut).DotProduct(plane.YVec));

                    var minC = new List<double>() { inLeft, inBottom, inRight, inTop };

                    return minC.Min();
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Picks the level through LevelUtils.GetLevelByElevation from the Z of the point; a null
        /// point or a failing lookup gives null.
        /// </summary>
        private static Level GetGoodLevel(Document doc, List<Level> levels, XYZ point)
        {
            var levGood = default(Level);
            try
            {
                levGood = LevelUtils.GetLevelByElevation(point.Z, false, doc, true);
            }
            catch { }

            return levGood;
        }

        #endregion Methods

        #region STRUCTURAL-METHODS

        /// <summary>
        /// Splits each joined pair with UnjoinStructuralOpening and concatenates the results;
        /// unlike UnjoinOpenings it opens no subtransaction per pair.
        /// </summary>
        public static List<ElementPair> UnjoinStructuralOpenings(ModelDataAnalyzerOld mda, List<ElementPair> openings)
        {
            var pairsToCreate = new List<ElementPair>();
            if (!CollectionUtils.IsNullOrEmpty(openings))
            {
                foreach (var p in openings)
                {
                    if (p != null && !p.SubElementPairs.IsNullOrEmpty())
                    {
                        var result = UnjoinStructuralOpening(mda, p);
                        if (!CollectionUtils.IsNullOrEmpty(result))
                        {
                            pairsToCreate.AddRange(result);
                        }
                    }
                }
            }

            return pairsToCreate;
        }

        /// <summary>
        /// Deletes the joined instance and reinserts its sub pairs through
        /// InsertUpdateStructuralOpening. The joined pair is returned first in state Delete,
        /// followed by sub pairs already marked Delete and by reinserted sub pairs that end with an
        /// element and state None.
        /// </summary>
        public static List<ElementPair> UnjoinStructuralOpening(ModelDataAnalyzerOld mda, ElementPair joinedPair)
        {
            var pairsToCreate = new List<ElementPair>();
            if (joinedPair != null && !joinedPair.SubElementPairs.IsNullOrEmpty())
            {
                try
                {

                    var opening = joinedPair.oElement as FamilyInstance;

                    // The joined instance's type is read before deletion and serves as the
                    // fallback for sub pairs whose own family and type cannot be found.
                    var model = opening?.Symbol;

                    try
                    {
                        if (joinedPair.oElement != null && joinedPair.oElement.Id != ElementId.InvalidElementId)
                        {
                            // oElement is cleared only when the delete call returns deleted ids;
                            // otherwise it still refers to the old instance.
                            var result = joinedPair.oElement.DeleteElement();
                            if (!CollectionUtils.IsNullOrEmpty(result))
                            {
                                joinedPair.oElement = null;
                            }
                            mda.DocManager.DocH.RegenerateDocument();
                        }
                    }
                    catch { }

                    joinedPair.PairStateType = ElementChangeType.Delete;

                    pairsToCreate.Add(joinedPair);

                    var notDeletedSubPairs = new List<ElementPair>();

                    foreach (var subPair in joinedPair.SubElementPairs)
                    {
                        if (subPair.PairStateType == ElementChangeType.Delete)
                        {
                            pairsToCreate.Add(subPair);
                        }
                        else
                        {
                            subPair.PairStateType = ElementChangeType.Add;
                            notDeletedSubPairs.Add(subPair);
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(notDeletedSubPairs) &&
                        !CollectionUtils.IsNullOrEmptyIList(notDeletedSubPairs))
                    {
                        foreach (var subPair in notDeletedSubPairs)
                        {
                            // FamilyAndType is split on ':' into family name and type name, so
                            // "Opening : 600x600" looks up type "600x600" in family "Opening". A
                            // value without ':' throws at family[1], which ends the loop through
                            // the outer catch and leaves SubElementPairs in place.
                            var family = subPair.FamilyAndType.Split(':');

                            var symbol = CollectorUtils.GetFamilySymbolBySymbolNameAndFamilyName(mda.DocManager.DocH.CurrentProjectDocument,
                                family[1].Trim(), family[0].Trim()) ?? model;

                            var tt = ElementChangeTypeResult.None;

                            subPair.InsertUpdateStructuralOpening(mda, symbol, ref tt);

                            if (subPair.oElement != null && subPair.PairStateType == ElementChangeType.None)
                            {
                                pairsToCreate.Add(subPair);
                            }
                        }
                    }

                    // The sub pairs are detached from the joined pair only after all of them have
                    // been processed.
                    joinedPair.SubElementPairs = null;
                }
                catch { }
            }
            return pairsToCreate;
        }
        #endregion
    }
}
