/*
 * Computes where and how an opening should be placed in a structural framing host for one host and
 * cutting element pair, returning either placement data or an exclusion category and reason.
 * Provide asks the injected host datum provider for the host's faces and symbol transform, moves
 * the cutting element's location curve into the host symbol's local coordinates and intersects it
 * with those faces. From the planar hits it picks the pair of opposite-facing faces that lie
 * farthest apart, treating one as the insertion face and the other as the opposite face. From that
 * pair it derives the insertion point, host thickness and the width and height directions on the
 * host. FindDistanceBetweenIntersectingFaces repeats the pair search only to measure the distance,
 * which Provide uses to decide whether the curve crosses the host fully.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.Utilities;
using Autodesk.Revit.UI;
using FenteTia.Revit.Extentions.AdditionalRevitUtils.Calculators;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities.GenericUtils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Mechanical;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers
{
    /// <summary>
    /// Провайдер для вычисления данных вставки проёма для структурного каркаса
    /// </summary>
    public class StructuralFramingInsertionDataProvider :
        HostObjectInsertionCalculation.IInsertionDataProvider
    {
        private readonly CoBimCoreManager _docH;
        /// <summary>
        /// Supplies the host datum for a pair; Provide only continues when it returns a
        /// StructuralColumnDatumInfo, whose Faces and SymbolGeometryTransform drive all later
        /// geometry.
        /// </summary>
        private readonly IValueProvider<ElementPair, IHostDatumInfo> _hostDatumProvider;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StructuralFramingInsertionDataProvider"/>.
        /// </summary>
        /// <param name="docH">Ядро БИМ документа</param>
        public StructuralFramingInsertionDataProvider(CoBimCoreManager docH, IValueProvider<ElementPair, IHostDatumInfo> hostDatumProvider)
        {
            _docH = docH;
            _hostDatumProvider = hostDatumProvider;
        }

        /// <inheritdoc />
        public IOpeningInsertionData Provide(ElementPair item)
        {
            // The result is returned on every path, so its status fields are the only signal of
            // failure; placement data is filled in only when an insertion face with a reference
            // and an opposite face were both found.
            var result = new OpeningInsertionData();

            try
            {
                // Any other datum type, or null, falls through to the
                // CouldNotParseHostElementGeometry branch at the end.
                if (_hostDatumProvider.Provide(item) is StructuralColumnDatumInfo hostDatumInfo)
                {
                    // Преобразование в локальные координаты
                    var invertedSymbolTransform = hostDatumInfo.SymbolGeometryTransform;
                    // The cutting element's location curve is cloned and then moved by the inverse
                    // symbol transform, which puts it in the same frame as the host's faces.
                    var curveClone = item.CuttingElement.LC.Clone();
                    curveClone = curveClone.CreateTransformed(invertedSymbolTransform.Inverse);

                    // Пересечение с анализируемыми гранями основы
                    var intersections = FaceInfo
                        .FindIntersections(curveClone, hostDatumInfo.Faces, startFromZero: false);

                    // If the search with startFromZero false yields null or nothing, it is
                    // repeated with startFromZero true, and that second result is used as it is.
                    if (CollectionUtils.IsNullOrEmptyIList(intersections))
                        intersections = FaceInfo.FindIntersections(curveClone, hostDatumInfo.Faces, startFromZero: true);

                    if (intersections.Count > 0)
                    {
                        // This check runs before non-planar faces are removed, so a curve meeting
                        // only cylindrical faces is excluded, while a mix of cylindrical and
                        // planar hits goes on with the planar ones.
                        if (intersections.All(i => i.Item1.F is CylindricalFace))
                        {
                            // Нашли пересечения цилиндров - пропускаем
                            result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                            result.InsertionStatus = ExcludeReason.IntersectingCylindrical;
                            return result;
                        }

                        // Only planar hits are kept from here on; if none remain, Count is 0,
                        // neither branch below runs and the IntersectionNotFoundForLocationLine
                        // branch is reached.
                        intersections.RemoveAll(x => !(x.Item1.F is PlanarFace));

                        // A single planar hit gives no opposite face to pair with, so the opening
                        // is marked as not full and the curve is lengthened by 100 and 100 to find
                        // more faces; a face already hit, matched by GUID, is not added twice.
                        if (intersections.Count == 1)
                        {
                            result.FullIntersection = false;
                            var lengthedIntersections = FaceInfo.FindIntersections(curveClone.Clone().LengthenCurve(100, 100), hostDatumInfo.Faces, startFromZero: true);
                            lengthedIntersections.RemoveAll(x => !(x.Item1.F is PlanarFace));

                            foreach (var intersection in lengthedIntersections)
                            {
                                if (!intersections.Any(x => x.Item1.GUID == intersection.Item1.GUID))
                                    intersections.Add(intersection);
                            }
                        }
                        else if ((item.CuttingElement.ElementCategory != ElementCategory.StructuralColumn) && intersections.Count > 1)
                        {
                            // For a cutting element that is not a structural column, the widest
                            // opposite-face distance from the real curve is compared with the same
                            // distance after adding hits from the lengthened curve. Example:
                            // original hits on faces 0.3 apart, lengthened hits add faces 0.5
                            // apart, so 0.5 > 0.3 and FullIntersection becomes false. If the
                            // original hits hold no opposite pair, distOrigin stays
                            // double.MinValue and any pair found later clears it too.
                            var distOrigin = FindDistanceBetweenIntersectingFaces(intersections);

                            var lengtheIntersections = FaceInfo.FindIntersections(curveClone.Clone().LengthenCurve(100, 100), hostDatumInfo.Faces, startFromZero: true);
                            lengtheIntersections.RemoveAll(x => !(x.Item1.F is PlanarFace));

                            foreach (var intersection in lengtheIntersections)
                            {
                                if (!intersections.Any(x => x.Item1.GUID == intersection.Item1.GUID))
                                    intersections.Add(intersection);
                            }

                            var distExtended = FindDistanceBetweenIntersectingFaces(intersections);

                            if (distExtended > distOrigin)
                            {
                                result.FullIntersection = false;
                            }
                        }

                        // For each hit, the planar hits whose normal is the negation of its normal
                        // are sorted by plane distance and the farthest is taken; the widest such
                        // pair overall wins. Example: hits with normals +X, -X and +Y; +X pairs
                        // with -X at 0.4, -X pairs back with +X at the same 0.4 but does not
                        // replace it because the comparison is strict, and +Y finds no partner, so
                        // maxDistance is 0.4 and the +X hit becomes insertionData. Only the first
                        // point of each hit's point list is used.
                        if (intersections.Count > 1)
                        {
                            // поиск пересечений из параллельных поверхностей с наибольшим расстоянием между точками
                            // ==============================
                            var maxDistance = double.MinValue;
                            Tuple<FaceInfo, XYZ> insertionData = null;
                            Tuple<FaceInfo, XYZ> insertionOppositeData = null;
                            foreach (var intersection in intersections)
                            {
                                var parallels = intersections
                                    .FindAll(x => x.Item1.F is PlanarFace
                                        && VectorUtils.IsVectorsEqual(x.Item1.N.Negate(), intersection.Item1.N));
                                if (parallels.Count > 0)
                                {
                                    parallels = parallels
                                        .OrderBy(x => PlaneUtils.GetDistanceBetweenPlanes(intersection.Item1.P, x.Item1.P)).ToList();
                                    var distanceBetween = PlaneUtils
                                        .GetDistanceBetweenPlanes(intersection.Item1.P, parallels.Last().Item1.P);
                                    if (distanceBetween > maxDistance)
                                    {
                                        maxDistance = distanceBetween;
                                        insertionData = Tuple.Create(intersection.Item1, intersection.Item2[0]);
                                        insertionOppositeData = Tuple.Create(
                                            parallels.Last().Item1,
                                            parallels.Last().Item2[0]);
                                    }
                                }
                            }
                            // ==============================

                            if (insertionData != null &&
                                insertionData.Item1.R == null &&
                                insertionOppositeData.Item1.R != null)
                            {
                                // The success branch below requires a Reference on the insertion
                                // face, so when only the opposite face has one the two sides are
                                // exchanged.
                                SwapUtills.Swap(ref insertionData, ref insertionOppositeData);
                            }

                            // при успехе
                            if (insertionData != null &&
                                insertionData.Item1.R != null &&
                                insertionOppositeData != null)
                            {
                                result.InsertionFace = insertionData.Item1.F;
                                result.InsertionReference = insertionData.Item1.R;
                                result.IntersectionPoint = insertionData.Item2;

                                result.InsertionOppositeFace = insertionOppositeData.Item1.F;
                                result.IntersectionOppositePoint = insertionOppositeData.Item2;

                                // The widest opposite-face distance found above is reported as the
                                // host thickness.
                                result.AdditionalData["HostThickness"] = maxDistance;

                                // нормаль к поверхности точки вставки - уже без трансформации элемента в локальные координаты
                                var insertFaceNormal = FaceUtils.GetNormal(result.InsertionFace);
                                // The else branch below handles a null plane, using exc to tell a
                                // point outside the document bounds from other errors.
                                Exception exc = null;
                                var insertFacePlane = PlaneUtils.NewPlane(insertFaceNormal, result.IntersectionPoint,
                                    true, ref exc);
                                if (insertFacePlane != null)
                                {
                                    // For a lintel the point already stored on the pair is used;
                                    // otherwise the point midway between the insertion and
                                    // opposite intersection points is projected onto the insertion
                                    // face plane, so it lies on that face centred over the
                                    // crossing.
                                    if (item.OpeningStatus == OpeningType.Lintel)
                                    {
                                        result.InsertionPoint = item.InsertedPoint.GetXYZ();
                                    }
                                    else
                                    {
                                        result.InsertionPoint = insertFacePlane.Project(
                                            PointExtensions.GetMiddlePoint(insertionData.Item2, insertionOppositeData.Item2));
                                    }
                                    result.InsertionPointNormal = insertFaceNormal;

                                    // Направления ширины и высоты проёма, спроецированные на грань вставки
                                    result.WVonHost = VectorUtils.GetVectorOnPlane(
                                        invertedSymbolTransform.Inverse.OfVector(item.WHV.WidthVector), insertFacePlane);

                                    // The height direction is the width direction rotated a
                                    // quarter turn about the face normal at the insertion point.
                                    var rot_trans = Transform.CreateRotationAtPoint(insertFaceNormal, Math.PI / 2, result.InsertionPoint);
                                    result.HVonHost = rot_trans.OfVector(result.WVonHost);

                                    // A temporary pair carries only the width and height vectors,
                                    // moved into the host's local frame with the same inverse
                                    // transform as the curve, so that
                                    // WHProvider.CorrectWHVectorsOnHost can adjust the on-host
                                    // vectors in the result.
                                    var wh = new ElementPair();

                                    {
                                        wh.WHV = new MepCurveWHVectors(invertedSymbolTransform.Inverse.OfVector(item.WHV.WidthVector), invertedSymbolTransform.Inverse.OfVector(item.WHV.HeigthVector));
                                    }

                                    WHProvider.CorrectWHVectorsOnHost(result, wh);

                                    // HostDatum is set only on this fully successful path.
                                    result.HostDatum = hostDatumInfo;
                                }
                                else
                                {
                                    if (exc != null)
                                    {
                                        // Создание плоскости вне пределов документа - случай некорректной геометрии
                                        if (exc.HResult == -2146233088 || (!string.IsNullOrWhiteSpace(exc.Message) && exc.Message.Contains("point lies outside of Revit")))
                                        {
                                            // An exception with this HResult, or whose message
                                            // mentions a point outside Revit, is reported as
                                            // OutOfRevitBounds; any other plane failure becomes
                                            // UnexpectedErrorOccured below.
                                            result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                            result.InsertionStatus = ExcludeReason.OutOfRevitBounds;
                                            return result;
                                        }
                                    }

                                    // error
                                    result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                    result.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
                                }
                            }
                            else
                            {
                                // Reaching here with insertionData set but no reference means
                                // neither side had a face Reference, which is reported as
                                // unparsable host geometry; when no opposite-normal pair was found
                                // at all, insertionData is null and the reason is a missing
                                // intersection.
                                if (insertionData != null && insertionData.Item1?.R == null)
                                {
                                    result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                    result.InsertionStatus = ExcludeReason.CouldNotParseHostElementGeometry;
                                    return result;
                                }

                                // error
                                result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                                result.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                            }
                        }
                        else
                        {
                            // error
                            result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                            // Fewer than two planar hits remain, even after any lengthening, so no
                            // face pair can be formed.
                            result.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                        }
                    }
                    else
                    {
                        // error
                        result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                        // The curve meets no host face on either search.
                        result.InsertionStatus = ExcludeReason.IntersectionNotFoundForLocationLine;
                    }
                }
                else
                {
                    // The host datum was not a StructuralColumnDatumInfo.
                    result.InsertionStatusCategory = ExcludeCategory.NotSupportedIntersection;
                    result.InsertionStatus = ExcludeReason.CouldNotParseHostElementGeometry;
                }
            }
            catch (Exception)
            {
                // Only the reason is set here; InsertionStatusCategory keeps whatever value it
                // had, its default unless a branch set it before the exception.
                result.InsertionStatus = ExcludeReason.UnexpectedErrorOccured;
            }

            return result;
        }

        /// <summary>
        /// Measures the widest opposite-normal pair distance the same way as the search in Provide,
        /// without keeping the faces; returns double.MinValue when no hit has an opposite-normal
        /// partner, so any real distance compares as larger.
        /// </summary>
        private double FindDistanceBetweenIntersectingFaces(List<Tuple<FaceInfo, List<XYZ>>> intersections)
        {
            var maxDistance = double.MinValue;
            foreach (var intersection in intersections)
            {
                var parallels = intersections
                    .FindAll(x => x.Item1.F is PlanarFace
                        && VectorUtils.IsVectorsEqual(x.Item1.N.Negate(), intersection.Item1.N));
                if (parallels.Count > 0)
                {
                    parallels = parallels
                        .OrderBy(x => PlaneUtils.GetDistanceBetweenPlanes(intersection.Item1.P, x.Item1.P)).ToList();
                    var distanceBetween = PlaneUtils
                        .GetDistanceBetweenPlanes(intersection.Item1.P, parallels.Last().Item1.P);
                    if (distanceBetween > maxDistance)
                    {
                        maxDistance = distanceBetween;
                        var insertionData = Tuple.Create(intersection.Item1, intersection.Item2[0]);
                        var insertionOppositeData = Tuple.Create(
                            parallels.Last().Item1,
                            parallels.Last().Item2[0]);
                    }
                }
            }

            return maxDistance;
        }

        /// <summary>
        /// Возвращает True, если подходящий для данного типа вставки элемент
        /// </summary>
        public static bool IsStructuralFraming(ElementPair item)
        {
            // Both the pair and its host element may be null; the null-propagated value goes to
            // GlobalParametersOpenings.IsHostStructuralFramingElement, which gives the answer.
            return GlobalParametersOpenings.IsHostStructuralFramingElement(item?.HostElement?.oElement);
        }
    }

}
