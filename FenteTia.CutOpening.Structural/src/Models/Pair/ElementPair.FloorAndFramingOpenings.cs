/*
 * Places opening family instances into floors, ceilings and roofs, and into structural framing,
 * then sizes and orients them from the geometry where the cutting element meets the host. For
 * floors, AddOpeningInFloorCeilingRoof(uiApp) gathers intersection points and faces and settles on
 * an insertion point, face and normal. It then picks the family symbol for CurrentElementForm and
 * passes everything to its overload, which creates, aligns and sizes the instance;
 * SetRotateParameter then writes the slope and rotation. For framing, the public
 * AddOpeningInStructuralFraming gets two outer intersection points and faces from the beam, and
 * the private overload derives thickness and offsets, inserts on the first face and sets the size
 * parameters. The methods share the pair's oElement, InsertedDimentions and CalculatedInsertPoint,
 * and most steps run inside try/catch blocks that discard exceptions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace FenteTia.CutOpening.Structural.Models.Pair;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;

using System.Collections.Generic;
using FenteTia.Geometry;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Utils;

public partial class ElementPair : Interfaces.IPair, IEquatable<Interfaces.IPair>
{
    /// <summary>
    /// Устанавливает значение параметра глубины и прочих габаритных размеров для вырезаний в полах, перекрытиях и крышах
    /// </summary>
    /// <param name="hostThicness">Значение глубины</param>
    /// <param name="object_width">Значение ширины или диаметра(в зависимости от типа проёма)</param>
    /// <param name="object_height">Значение высоты или диаметра(в зависимости от типа проёма)</param>
    /// <param name="horizontal_delta">Значение горизонтального сдвига</param>
    private void SetOpeningDimmensionsAndParametersInFloorCeilingRoof(double object_width, double object_height,
        double horizontal_delta, double hostThicness)
    {
        // The switch runs on the shape of the opening being placed (CurrentElementForm), while
        // ElementForm, the shape of the cutting element, decides how sizes carry over between
        // shapes; any other shape skips sizing and only sets the depth below.
        switch (CurrentElementForm)
        {
            case Domain.Enums.OpeningShape.Circle:
                var diameterParam =
                    ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                        GlobalParametersOpenings.ParameterNameDiameterComputed);
                // A parameter is written only when it exists and stores a double, so families
                // without a computed diameter are left as they are.
                if (diameterParam != null && diameterParam.StorageType == StorageType.Double)
                {
                    // For Cylindrical status the diameter comes from the stored InsertedDimentions
                    // instead of from the geometry, so InsertedDimentions must already be set on
                    // this path.
                    if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                        diameterParam.Set(InsertedDimentions.HeightOrOuterDiameter);
                    else
                    {
                        // A rectangular element cut by a round opening takes twice the larger half-size
                        // as its diameter. Otherwise the element's actual outer diameter is used.
                        var diameterParameterValue = this.ElementForm == Domain.Enums.OpeningShape.Rectangle
                            ? System.Math.Max(object_width, object_height) * 2
                            : Dimentions.ActualHeightOrOuterDiameter;

                        // The value goes both to the instance and to InsertedDimentions, and the
                        // Cylindrical branches of this file read it back from there.
                        diameterParam.Set(diameterParameterValue);
                        // The DTO is created only when absent, so a width stored earlier is kept
                        // when the height is overwritten.
                        InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                        InsertedDimentions.HeightOrOuterDiameter = diameterParameterValue;
                    }
                }

                break;
            case Domain.Enums.OpeningShape.Rectangle:
                // если в качестве подрезки заменили круг на квадрат - то заменяем высоту на ширину. У нас у квадратных есть и высота и ширина, а у круглых только диаметр
                if (ElementForm == Domain.Enums.OpeningShape.Circle) object_width = object_height;
                // After a circle-to-rectangle swap, width and height both equal the circle's size,
                // giving a square opening.
                var widthParam = ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                    GlobalParametersOpenings.ParameterNameWidthComputed);

                // Read-only parameters are skipped, so a width driven by a formula inside the
                // family is not overwritten.
                if (widthParam != null && widthParam.StorageType == StorageType.Double && !widthParam.IsReadOnly)
                {
                    if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                    {
                        widthParam.Set(InsertedDimentions.WidthOrInnerDiameter);
                    }
                    else
                    {
                        // The width is the doubled width value plus the horizontal offset: for
                        // example, object_width 0.25 and horizontal_delta 0.1 give 0.6.
                        var widthParamValue = object_width * 2 + horizontal_delta;
                        widthParam.Set(widthParamValue);
                        InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                        InsertedDimentions.WidthOrInnerDiameter = widthParamValue;
                    }
                }


                var heightParam = ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                    GlobalParametersOpenings.ParameterNameHeightComputed);
                if (heightParam != null && heightParam.StorageType == StorageType.Double && !heightParam.IsReadOnly)
                {
                    if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                    {
                        heightParam.Set(InsertedDimentions.HeightOrOuterDiameter);
                    }
                    else
                    {
                        // The horizontal offset is added to the height as well; the floor caller
                        // passes 0, so there the height is simply object_height * 2.
                        var heightParamValue = object_height * 2 + horizontal_delta;
                        heightParam.Set(heightParamValue);
                        InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                        InsertedDimentions.HeightOrOuterDiameter = heightParamValue;
                    }
                }

                break;
        }

        // The depth is looked up by the multi-language helper for every shape, and nothing is
        // written if the parameter is missing.
        var depthParam2 =
            ElementUtils.ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                GlobalParametersOpenings.ParameterNameDepthComputed);
        depthParam2?.Set(hostThicness);
    }

    /// <summary>
    /// Метод создает отверстие в полах, перекрытиях и крышах
    /// </summary>
    /// <param name="uiApp">Экземпляр UIApplication</param>
    private void AddOpeningInFloorCeilingRoof(UIApplication uiApp)
    {
        // Any exception ends the method and is discarded, so a failed placement simply leaves no
        // new instance.
        try
        {
            List<Face> intersectingFaces = new();
            List<XYZ> intersectingPoints = new();

            // Both lists start empty and are filled by reference with the faces and points where
            // the cutting element meets the host.
            FindIntersectionPointAndFaces(uiApp, ref intersectingFaces, ref intersectingPoints);

            // The normal path needs exactly two intersection points, one per host face;
            // Cylindrical openings go on even without them because their point is replaced later.
            if ((intersectingPoints is { Count: 2 }) ||
                OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
            {
                // A planar face gives its normal directly; a cylindrical face is sampled at UV
                // (0,0); any other face type leaves the zero vector.
                var xp = intersectingFaces[0] as PlanarFace;
                var faceNormal = new XYZ(0, 0, 0);
                CylindricalFace cylindricalFace = null;

                if (xp == null)
                {
                    cylindricalFace = intersectingFaces[0] as CylindricalFace;
                    if (cylindricalFace != null)
                        faceNormal = cylindricalFace.ComputeNormal(new UV());
                }

                if (xp != null)
                    faceNormal = xp.FaceNormal;

                var insertionFace = intersectingFaces[0];

                // Вычисление точки вставки (середина пересекающихся точек)
                var insertPoint = (intersectingPoints[0] + intersectingPoints[1]) / 2.0;

                // For a partial intersection the helper may move insertPoint and swap
                // insertionFace; the result is stored in FullIntersect for later steps.
                FullIntersect =
                    RecalculateInsertionPointAndFaceForNotFullIntersection(intersectingFaces, intersectingPoints,
                        ref insertPoint, ref insertionFace);

                // Если точка вставки не проецируется на подходящую грань - ищем подходящие
                var pointProjected = ProjectionUtils.GetPointProjected(insertionFace, insertPoint);
                // The point is moved onto the face only when a projection exists; otherwise the
                // previous point is kept.
                if (pointProjected != null)
                {
                    insertPoint = pointProjected;
                }

                // The helper may change insertPoint again and returns the face to host on; when
                // that face is planar its normal replaces the one found above.
                var neededFace = CommonOpening.GetPointAndFaceForRoofFloor(intersectingFaces, intersectingPoints,
                    ref insertPoint);
                if (neededFace != null && neededFace is PlanarFace face)
                {
                    faceNormal = face.FaceNormal;
                }

                // Получение семейства для вставки
                var oFamilySymbol =
                    CutDocumentManager.GetOpeningSymbolByOpeningShape(uiApp.ActiveUIDocument.Document,
                        CurrentElementForm);

                // Without a family symbol for the current shape nothing is placed and rotation is
                // not set.
                if (oFamilySymbol == null) return;
                // Создание экземпляра
                double object_width = 0;
                double object_height = 0;

                // GetWH fills the width and height that the overload later writes, doubled, into
                // the size parameters.
                MepOpenings.BuisnessLogic.OpeningDimensionsAndForms.DimensionsAndShape.GetWH(this, out object_width,
                    out object_height);
                // Cylindrical openings keep their stored insertion point, so all the geometric
                // adjustments above are overridden.
                if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                {
                    insertPoint = InsertedPoint.GetXYZ();
                }

                // The final point is recorded before placement, so CalculatedInsertPoint is in
                // host-document coordinates even when the host is linked.
                this.CalculatedInsertPoint = new(insertPoint);
                // The slope vector is passed down so the overload can turn the instance's facing
                // up the slope of a sloped face.
                var slopeUpVector = VectorUtils.GetSlopeVector(insertPoint, faceNormal);
                // Floors use a horizontal offset of 0, which leaves the width and height as their
                // doubled values.
                AddOpeningInFloorCeilingRoof(uiApp, insertPoint, intersectingPoints, oFamilySymbol,
                    insertionFace, object_width, object_height, 0, neededFace, slopeUpVector);

                // Если отверстие в полу вставляется под уклоном - его необходимо выставить под уклон

                SetRotateParameter(this, faceNormal);
            }
        }
        catch (Exception exception)
        {
        }
    }

    /// <summary>
    /// Добавить отверстие в полу, перекрытии или крыше
    /// </summary>
    private void AddOpeningInFloorCeilingRoof(UIApplication uiApp,
        XYZ point,
        List<XYZ> intersectingPoints,
        FamilySymbol oFamilySymbol,
        Face insertionFace,
        double object_width,
        double object_height,
        double horizontal_delta, Face neededFace = null, XYZ slopeUpVector = null)
    {
        // Рассчитать точку вставки, угол поворота элемента 
        XYZ rotationVector = new XYZ(0, 0, 0);
        // The thickness is taken from the host element before placement and later becomes the
        // opening's depth.
        var hostThickness = HostObjectUtilities.GetHostThickness(HostElement.oElement);

        // This normal belongs to the original insertion face, even when neededFace supplies the
        // reference, and is used only for the depth correction at the end.
        var normal = insertionFace.GetNormal();

        // neededFace, when given, takes priority as the host reference over insertionFace.
        var reference = insertionFace.Reference;
        if (neededFace != null)
        {
            reference = neededFace.Reference;
        }

        // For a linked host, the reference is converted to a link reference and the point is
        // mapped into the main document; this path always uses insertionFace's reference.
        if (HostElement != null && HostElement.DocInfo != null && HostElement.DocInfo.LinkDocInst != null)
        {
            var oLinkedReference =
                insertionFace.Reference.CreateLinkReference(HostElement.DocInfo.LinkDocInst as RevitLinkInstance);
            point = HostElement.DocInfo.OfPointInMainDocument(point);
            this.oElement =
                CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, oLinkedReference, point,
                    rotationVector, oFamilySymbol);
        }
        else if (reference == null)
        {
            // With no reference available, the instance is placed on the face object itself.
            this.oElement =
                CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, insertionFace, point,
                    rotationVector, oFamilySymbol);
        }
        else
        {
            // fN stays the zero vector when neededFace is null or not planar, because reading
            // FaceNormal then throws and the catch keeps the default.
            var fN = XYZ.Zero;
            try
            {
                fN = (neededFace as PlanarFace).FaceNormal;
            }
            catch
            {
                // ignored
            }

            this.oElement =
                CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, reference, point,
                    rotationVector, oFamilySymbol);
            // The document is regenerated so that FacingOrientation reflects the new instance
            // before the angle is measured.
            DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
            try
            {
                if (neededFace != null && neededFace is PlanarFace && slopeUpVector != null)
                {
                    DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                    // The instance is turned about an unbound line through the insertion point
                    // along the face normal, by the angle from its facing to the slope vector
                    // measured in the face's plane, so its facing ends up pointing up the slope.
                    var lineRotation = LineUtils.NewLineUnbound(point, fN);
                    var mvAng = (this.oElement as FamilyInstance).FacingOrientation.AngleOnPlaneTo(slopeUpVector, fN);
                    ElementTransformUtils.RotateElement(uiApp.ActiveUIDocument.Document, this.oElement.Id,
                        lineRotation, mvAng);
                }
            }
            catch
            {
                // ignored
            }
        }

        // Face-based placement can shift the location; after regeneration any offset above 0.001
        // is moved back, e.g. a point landing at (1,2,3.05) for a target of (1,2,3) is moved by
        // (0,0,-0.05).
        DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
        if ((this.oElement as FamilyInstance).Location is { })
        {
            if ((this.oElement as FamilyInstance).Location is LocationPoint lE)
            {
                var elvt = lE.Point;
                if (elvt.DistanceTo(point) > 0.001)
                {
                    var movevector = point - elvt;
                    ElementTransformUtils.MoveElement(uiApp.ActiveUIDocument.Document,
                        this.oElement.Id,
                        movevector);
                }
            }
        }

        // Sizes are set only after placement because the parameters are read from the new
        // oElement.
        SetOpeningDimmensionsAndParametersInFloorCeilingRoof(object_width, object_height, horizontal_delta, hostThickness);

        // The depth written just above is then corrected for a host that the cutting element
        // crosses only partly, using the point and the original face normal.
        CalculateAndSetDepthForNotFullInterference(point, normal);
    }

    /// <summary>
    /// Add opening in structural framing
    /// </summary>
    /// <param name="uiApp">Экземпляр UIApplication</param>
    public void AddOpeningInStructuralFraming(UIApplication uiApp)
    {
        try
        {
            // The cutting element's location line is the line tested against the beam.
            var cuttingLine = this.CuttingElement.LocationLine.GetGeometryLine();
            // A cutting line colinear with the beam's own location line gives no entry and exit
            // pair, so no opening is made.
            if (!BeamUtils.CheckLocationLineColinearityWithBeamLocationLine(cuttingLine, HostElement.oElement))
            {
                List<XYZ> intersectingPoints = new();
                List<Tuple<Face, Transform>> intersectingFaces = new();

                // The helper fills, by reference, the points where the line enters and leaves the
                // beam's outer faces and those faces paired with their transforms.
                BeamUtils.GetOuterIntersectionDataFromBeam(uiApp, HostElement.oElement, cuttingLine, ref intersectingPoints,
                    ref intersectingFaces);
                // Because && binds before ||, the retry runs when both lists are empty or when
                // each holds exactly one item; the line is lengthened by 33 at each end and the
                // search is repeated.
                if (CollectionUtils.IsNullOrEmptyIList(intersectingPoints) &&
                    CollectionUtils.IsNullOrEmptyIList(intersectingFaces) ||
                    (intersectingPoints.Count == 1 && intersectingFaces.Count == 1))
                {
                    // Escape situation - trope instersection with very thin elements
                    cuttingLine = LineUtils.LengthenLine(cuttingLine, 33, 33);
                    BeamUtils.GetOuterIntersectionDataFromBeam(uiApp, HostElement.oElement, cuttingLine, ref intersectingPoints,
                        ref intersectingFaces);
                }

                // Placement needs exactly two points and two faces, one for entry and one for
                // exit.
                if (intersectingPoints != null && intersectingPoints.Count == 2 && intersectingFaces != null &&
                    intersectingFaces.Count == 2)
                {
                    AddOpeningInStructuralFraming(uiApp, intersectingPoints, intersectingFaces);
                }
            }
        }
        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Добавить отверстие в качестве балки
    /// </summary>
    /// <param name="uiApp">Экземпляр UIApplication</param>
    /// <param name="intersectingPoints">Массив пересекающихся точек</param>
    /// <param name="intersectingFaces">List of intersecting faces</param>
    /// <param name="dummyCalulate">Флаг, обозначающий, что необходимо лишь посчитать значения для рассчетов, без вставки и дальнейших вычислений (нужно для поиска дополнительных пересечений нестандартными опенингами)</param>
    private void AddOpeningInStructuralFraming(UIApplication uiApp, List<XYZ> intersectingPoints,
        List<Tuple<Face, Transform>> intersectingFaces, bool dummyCalulate = false)
    {
        try
        {
            // transitionVector stays null unless the precalculation finds a shift larger than
            // 0.001.
            XYZ transitionVector = null!;
            double object_width = 0;
            double object_height = 0;
            double vertical_d = 0;
            double horizontal_delta = 0;
            double horizontal_d = 0;
            double hostThickness = 0;

            // All sizes and offsets come back by reference; if the precalculation fails part way,
            // the remaining values stay 0.
            PrecalculateInitialDimmensionsData(uiApp, intersectingPoints, intersectingFaces, ref transitionVector,
                ref object_width, ref object_height, ref hostThickness, ref horizontal_d, ref vertical_d,
                ref horizontal_delta);

            // This may replace object_width for a round opening crossing the beam at an angle.
            DefineIfRoundOpeningShouldBeReplacedByRectangular(horizontal_delta, vertical_d, ref object_width);

            // Получение семейства по форме
            var oFamilySymbol = CutDocumentManager.GetOpeningSymbolByOpeningShape(uiApp.ActiveUIDocument.Document,
                this.CurrentElementForm);
            if (oFamilySymbol != null)
            {
                // The first intersection point is the insertion point, and intersectingFaces[0] is
                // the face it is placed on.
                var insertionPoint = intersectingPoints[0];
                if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                {
                    insertionPoint = this.InsertedPoint.GetXYZ();
                }

                this.CalculatedInsertPoint = new(insertionPoint);
                // With dummyCalulate no instance is inserted, and the sizing below runs only if
                // oElement already holds an element.
                if (!dummyCalulate)
                {
                    oElement = InsertOpeningFaceBasedOpening(uiApp, intersectingFaces[0].Item1, oFamilySymbol,
                        insertionPoint, transitionVector);
                }

                if (oElement != null)
                {
                    SetOpeningDimmensionsInFraming(object_width, object_height, vertical_d, horizontal_delta, hostThickness);
                    // The position correction runs after sizing and shifts the opening by the
                    // vector from the precalculation.
                    CorrectOpeningsPossition(uiApp, transitionVector);

                }
            }
        }
        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Inserts and opening based on a face
    /// </summary>
    /// <param name="uiApp">Экземпляр огтсрфср UIApplication</param>
    /// <param name="face">Грань, на которую "сажается" отверстие</param>
    /// <param name="oFamilySymbol">Объект семейства отверстия</param>
    /// <param name="insertionPoint">Точка вставки</param>
    /// <param name="transitionVector">Вектор перемещения</param>
    private FamilyInstance InsertOpeningFaceBasedOpening(UIApplication uiApp, Face face, FamilySymbol oFamilySymbol,
        XYZ insertionPoint, XYZ transitionVector)
    {
        FamilyInstance autoPlaced = null;
        XYZ rotationVector = new XYZ(0, 0, 0);

        // For a linked host the face reference becomes a link reference and the point is mapped
        // into the main document, as in the floor overload.
        if (HostElement != null && HostElement.DocInfo != null && HostElement.DocInfo.LinkDocInst != null)
        {
            var reference = face.Reference.CreateLinkReference(HostElement.DocInfo.LinkDocInst as RevitLinkInstance);
            insertionPoint = HostElement.DocInfo.OfPointInMainDocument(insertionPoint);
            autoPlaced =
                CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, reference,
                    insertionPoint,
                    rotationVector, oFamilySymbol);
        }
        else
        {
            var reference = face.Reference;
            if (reference == null)
            {
                autoPlaced =
                    CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, face,
                        insertionPoint,
                        rotationVector, oFamilySymbol);
            }
            else
            {
                autoPlaced =
                    CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document,
                        reference,
                        insertionPoint, rotationVector, oFamilySymbol);
            }
        }

        // Regeneration makes the new instance's parameters and location available to the sizing
        // and correction steps that follow.
        uiApp.ActiveUIDocument.Document.Regenerate();
        return autoPlaced;
    }

    /// <summary>
    /// Method is used for the reuse of the data initially
    /// </summary>
    /// <param name="uiApp">Экземпляр UIApplication</param>
    /// <param name="intersectingPoints">Массив точек пересечения</param>
    /// <param name="intersectingFaces">Список пересекающихся граней</param>
    /// <param name="transitionVector">Вектор перемещения</param>
    /// <param name="object_width">Значение первого габарита (ширина)</param>
    /// <param name="object_height">Значение второго габарита (высота)</param>
    /// <param name="hostThickness">Толщина</param>
    /// <param name="horizontal_d">Горизонтальная дельта</param>
    /// <param name="vertical_d">Вертикальная дельта</param>
    /// <param name="horizontal_delta">Смещение</param>
    private void PrecalculateInitialDimmensionsData(UIApplication uiApp,
        List<XYZ> intersectingPoints,
        List<Tuple<Face, Transform>> intersectingFaces,
        ref XYZ transitionVector,
        ref double object_width,
        ref double object_height,
        ref double hostThickness,
        ref double horizontal_d,
        ref double vertical_d,
        ref double horizontal_delta)
    {
        var point0 = intersectingPoints[0];
        var point1 = intersectingPoints[1];

        XYZ topFace = null;
        XYZ bottomFace = null;
        XYZ insertionFace = null;

        // Three vectors are taken from the face list; insertionFace is later passed on as a
        // normal, and each plane pairs it with the top or bottom value.
        CommonOpening.ExtractTopBottomFacesForPlaneCreation(intersectingFaces, ref topFace, ref bottomFace, ref insertionFace);

        // Without the bottom or insertion value nothing is computed and every output keeps the
        // caller's value.
        if (bottomFace != null && insertionFace != null)
        {
            try
            {
                var hostPlane = PlaneUtils.NewPlane(insertionFace, topFace);
                var insertionPlane = PlaneUtils.NewPlane(insertionFace, bottomFace);
                if (insertionPlane != null)
                {
                    var point0ProjectionOnInsertionPlane =
                        ProjectionUtils.PointProjectionOnPlane(insertionPlane, intersectingPoints[0]);
                    if (point0ProjectionOnInsertionPlane != null)
                    {
                        // The middle of the two intersection points is projected onto the host
                        // plane, and the shift from point0 to it is kept only when it exceeds
                        // 0.001.
                        var iPp = ProjectionUtils.PointProjectionOnPlane(hostPlane, PointUtils.GetMiddlePoint(point0, point1));
                        if (iPp != null)
                        {
                            if (iPp.DistanceTo(point0) > .001)
                                transitionVector = iPp - point0;
                        }

                        // The thickness is the distance from the entry point to its projection on
                        // the opposite (bottom) plane.
                        hostThickness = point0ProjectionOnInsertionPlane.DistanceTo(point0);

                        object_height = 0;
                        object_width = 0;

                        MepOpenings.BuisnessLogic.OpeningDimensionsAndForms.DimensionsAndShape.GetWH(this,
                            out object_width,
                            out object_height);

                        // переносим точки до совпадения
                        RotatePointsOfIntersectionIfNormalOfPlaneIsRotated(HostElement.oElement, ref point0, ref point1, insertionFace);

                        // horizontal_d is the plan distance between the points with Z ignored, and
                        // vertical_d below is their height difference.
                        var preHorDelta0 = new XYZ(point0.X, point0.Y, 0);
                        var preHorDelta1 = new XYZ(point1.X, point1.Y, 0);
                        horizontal_d = preHorDelta0.DistanceTo(preHorDelta1);

                        preHorDelta0 = new XYZ(0, 0, point0.Z);
                        preHorDelta1 = new XYZ(0, 0, point1.Z);
                        vertical_d = preHorDelta0.DistanceTo(preHorDelta1);

                        horizontal_delta = 0;
                        // When the plan distance exceeds the thickness, the extra run along the
                        // beam face is the other leg of the right triangle: for example
                        // horizontal_d 0.5 and thickness 0.3 give sqrt(0.25 - 0.09) = 0.4.
                        if (horizontal_d - hostThickness > .001)
                            horizontal_delta = System.Math.Sqrt(System.Math.Pow(horizontal_d, 2) -
                                                                System.Math.Pow(hostThickness, 2));
                    }
                }
            }
            catch
            {
                // ignore
            }
        }
    }

    /// <summary>
    /// Measures how far the insertion-face normal tilts out of the horizontal plane, as the angle
    /// between the normal and its XY projection. Above 0.0001 radians both points are rotated by
    /// that angle about their midpoint around the beam's location-line vector. For example, a
    /// normal along (1,0,1) projects to (1,0,0), giving 45 degrees.
    /// </summary>
    private void RotatePointsOfIntersectionIfNormalOfPlaneIsRotated(Element beam, ref XYZ l0, ref XYZ l1,
        XYZ insertionFaceNormal)
    {
        var n3 = new XYZ(insertionFaceNormal.X, insertionFaceNormal.Y, 0);
        var angle = insertionFaceNormal.AngleTo(n3);
        if (angle > .0001)
        {
            var middlePoint = PointUtils.GetMiddlePoint(l0, l1);
            var oVecBeamLocLine = BeamUtils.GetBeamLocationLineVector(beam);
            l0 = TransformUtils.GetPointRotated(l0, middlePoint, oVecBeamLocLine, angle);
            l1 = TransformUtils.GetPointRotated(l1, middlePoint, oVecBeamLocLine, angle);
        }
    }

    /// <summary>
    /// If there is at least 1 mil error in diameter / width / height - then circular openings should be replaced with rectangular
    /// Check for Custom dimmensions - since their shape is not changed based on the dimmensions
    /// </summary>
    /// <param name="horizontal_delta">Значение горизонтальной дельты</param>
    /// <param name="vertical_d">Значение вертикальной дельты</param>
    /// <param name="object_width">Значение ширины</param>
    private void DefineIfRoundOpeningShouldBeReplacedByRectangular(double horizontal_delta, double vertical_d,
        ref double object_width)
    {
        // Only an angled crossing, with a horizontal or vertical offset above 0.001, changes the
        // width.
        if (horizontal_delta > .001 || vertical_d > .001)
        {
            // For a circular opening the width becomes half the actual outer diameter, e.g. a
            // diameter of 0.4 gives 0.2, which the sizing step then doubles.
            if (this.CurrentElementForm == Domain.Enums.OpeningShape.Circle &&
                this.CurrentElementForm == Domain.Enums.OpeningShape.Circle)
            {
                // если точные размеры не идентичны диаметру, то заменяем круглый опенинг на квадратный
                object_width = Dimentions.ActualHeightOrOuterDiameter / 2;
            }
        }
    }

    /// <summary>
    /// Sets openings dimmensions
    /// </summary>
    /// <param name="object_width">Значение ширины</param>
    /// <param name="object_height">Значение высоты</param>
    /// <param name="vertical_d">Значение вертикальной дельты</param>
    /// <param name="horizontal_delta">Значение горизонтальной дельты</param>
    /// <param name="hostThickness">Значение параметра глубины</param>
    private void SetOpeningDimmensionsInFraming(double object_width, double object_height, double vertical_d,
        double horizontal_delta, double hostThickness)
    {
        // Rectangles widen each side to cover the slanted passage through the host; circles get
        // their sizes from CommonOpening.GetWHRecalculated.
        switch (CurrentElementForm)
        {
            // Если объект выполняется в виде прямоугольника
            case Domain.Enums.OpeningShape.Rectangle:
                // если в качестве подрезки заменили круг на квадрат - то заменяем высоту на ширину. У нас у квадратных есть и высота и ширина, а у круглых только диаметр
                if (this.ElementForm == Domain.Enums.OpeningShape.Circle) object_width = object_height;

                // Вычисление ширины и высоты
                var object_width_recalculated = object_width * horizontal_delta / hostThickness;
                var object_width_final =
                    System.Math.Sqrt(System.Math.Pow(object_width, 2) + System.Math.Pow(object_width_recalculated, 2));

                var object_height_final = 0.0;
                // The height is widened the same way only when the vertical offset exceeds 0.001;
                // otherwise it stays as given.
                var object_height_recalculated = object_height * vertical_d / hostThickness;
                if (vertical_d > .001)
                    object_height_final =
                        System.Math.Sqrt(System.Math.Pow(object_height, 2) + System.Math.Pow(object_height_recalculated, 2));
                else
                    object_height_final = object_height;

                // Если опенинг вставляется просто из данных (без пересечений внутри) то с поправкой на тот случай, что опенинг выходит за конструкцию
                if (this.oElement != null)
                {
                    // With an element present the width is written to it; without one, the value
                    // is only stored in InsertedDimentions.
                    var widthParam = ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                        GlobalParametersOpenings.ParameterNameWidthComputed);
                    if (widthParam != null && widthParam.StorageType == StorageType.Double)
                        if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                        {
                            widthParam.Set(InsertedDimentions.WidthOrInnerDiameter);
                        }
                        else
                        {
                            // Continuing the example, the written width is 0.167 * 2 + 0.4 =
                            // 0.733.
                            var widthParamValue = object_width_final * 2 + horizontal_delta;
                            widthParam.Set(widthParamValue);
                            InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                            InsertedDimentions.WidthOrInnerDiameter = widthParamValue;
                        }
                }
                else
                {
                    // This stores the same width formula when no instance exists.
                    double test3 = object_width_final * 2 + horizontal_delta;
                    InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                    InsertedDimentions.WidthOrInnerDiameter = test3;
                }

                // Если опенинг вставляется из данных пересечений то с поправкой на те случаи, когда фактические габариты воидов выходят за пределы конструкции
                if (this.oElement != null)
                {
                    var heightParam = ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                        GlobalParametersOpenings.ParameterNameHeightComputed);
                    if (heightParam != null && heightParam.StorageType == StorageType.Double)
                        if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                        {
                            heightParam.Set(InsertedDimentions.HeightOrOuterDiameter);
                        }
                        else
                        {
                            // The height adds the vertical offset, where the width above adds the
                            // horizontal one.
                            var heightParamValue =
                                object_height_final * 2 + vertical_d;
                            heightParam.Set(heightParamValue);
                            InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                            InsertedDimentions.HeightOrOuterDiameter = heightParamValue;
                        }
                }
                else
                {
                    double test2 = object_height_final * 2 + vertical_d;
                    InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                    InsertedDimentions.HeightOrOuterDiameter = test2;
                }

                break;
            case Domain.Enums.OpeningShape.Circle:
                // The circle sizes come from the shared helper, which takes both offsets and the
                // thickness.
                CommonOpening.GetWHRecalculated(object_width, object_height, horizontal_delta, vertical_d,
                    hostThickness,
                    out var object_width_circle, out var object_height_circle);

                if (this.oElement != null)
                {
                    // The diameter is the larger of the recalculated sizes and, unlike the floor
                    // case, is not doubled here.
                    var diameterParam = ElementUtils.ParameterUtilsAc.GetParameter(oElement,
                        GlobalParametersOpenings.ParameterNameDiameterComputed);
                    if (diameterParam != null && diameterParam.StorageType == StorageType.Double)
                        if (this.ElementForm == Domain.Enums.OpeningShape.Rectangle)
                        {
                            if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                            {
                                diameterParam.Set(InsertedDimentions.HeightOrOuterDiameter);
                            }
                            else
                            {
                                var diameterParameterValue = System.Math.Max(object_width_circle, object_height_circle);
                                diameterParam.Set(diameterParameterValue);
                                InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                                InsertedDimentions.HeightOrOuterDiameter = diameterParameterValue;
                            }
                        }
                        else
                        {
                            var diameterParameterValue = System.Math.Max(object_width_circle, object_height_circle);
                            // A Cylindrical opening cut by a non-rectangular element takes the
                            // larger of its stored height and width as its diameter.
                            if (OpeningStatus == Domain.Enums.OpeningType.Cylindrical)
                            {
                                diameterParameterValue = System.Math.Max(InsertedDimentions.HeightOrOuterDiameter,
                                    InsertedDimentions.WidthOrInnerDiameter);
                            }

                            diameterParam.Set(diameterParameterValue);
                            InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                            InsertedDimentions.HeightOrOuterDiameter = diameterParameterValue;
                        }
                }
                else
                {
                    // With no instance, a rectangular cutting element gives the larger
                    // recalculated size, and any other shape gives the element's nominal outer
                    // diameter.
                    var diameterParameterValue = this.ElementForm == Domain.Enums.OpeningShape.Rectangle
                        ? System.Math.Max(object_width_circle, object_height_circle)
                        : Dimentions.HeightOrOuterDiameter;

                    InsertedDimentions ??= new Domain.DTO.DimensionsInfo();
                    InsertedDimentions.HeightOrOuterDiameter = diameterParameterValue;
                }

                break;
        }

        // Depth is written only when an instance exists; the thickness is not stored in
        // InsertedDimentions.
        if (this.oElement != null)
        {
            var depthParam1 =
                ElementUtils.ParameterUtilsAc.GetMultiLanguageParameter(oElement,
                    GlobalParametersOpenings.ParameterNameDepthComputed);
            depthParam1?.Set(hostThickness);
        }
    }

    /// <summary>
    /// Установка параметров поворота для кривых
    /// </summary>
    /// <param name="oElementPair"></param>
    /// <param name="faceNormal"></param>
    public static void SetRotateParameter(ElementPair oElementPair, XYZ faceNormal)
    {
        try
        {
            // Nothing is written without a pair and a placed instance.
            if (oElementPair != null
                && oElementPair.oElement != null)
            {
                try
                {
                    // SetSlope writes the slope before the check; a nonzero slope sets the
                    // rotation parameter, and a zero slope hands the pair to
                    // ElementPairUtils.CorrectRotationForOpeningIfNeeded.
                    if (!SetSlope(oElementPair.oElement, faceNormal).IsDoublesEqual(0))
                    {
                        // The pair's own width vector takes priority; the MEP curve's width and
                        // height vectors are used only when the pair has none.
                        if (oElementPair.WidthVector != null && oElementPair.HeightVector != null)
                        {
                            try
                            {
                                double rotationProxy = 0;
                                rotationProxy =
                                    CommonOpening.GetFamilyRotateAngle(oElementPair.WidthVector.GetXYZ(),
                                        oElementPair.oElement as FamilyInstance);


                                oElementPair.oElement.SetParameterValue(GlobalParametersOpenings.ParameterNameRotate,
                                    rotationProxy);
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                        else if (oElementPair.CuttingElement.oElement != null &&
                                 oElementPair.CuttingElement.oElement is MEPCurve mepCurve)
                        {
                            var mepCurveWHVectors =
                                FenteTia.Revit.Extentions.InsertElements.InsertElements.MepCurveWidthHeightVectors
                                    .GetMepCurveWHVectors(oElementPair.CuttingElement.oElement as MEPCurve);
                            if (mepCurveWHVectors != null)
                            {
                                var angle = CommonOpening.GetFamilyRotateAngle(mepCurveWHVectors,
                                    oElementPair.oElement as FamilyInstance);

                                oElementPair.oElement.SetParameterValue(GlobalParametersOpenings.ParameterNameRotate,
                                    angle);
                            }
                        }
                    }
                    else
                    {
                        ElementPairUtils.CorrectRotationForOpeningIfNeeded(oElementPair);
                    }

                    // Regeneration applies the slope and rotation parameters before the method
                    // returns.
                    oElementPair.oElement.Document.Regenerate();
                }
                catch
                {
                    // ignored
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Проставить подрезке уклон
    /// </summary>
    /// <param name="element">Подрезка</param>
    /// <param name="faceNormal">Нормаль поверхности, которая пересекается с вырезанием</param>
    /// <returns></returns>
    public static double SetSlope(Element element, XYZ faceNormal)
    {
        // AngleTo gives 0 to pi, so Abs changes nothing and the modulo maps only pi to 0: a level
        // face, facing up or down, gives 0, and a face tilted 30 degrees gives about 0.5236.
        var slope = faceNormal.AngleTo(XYZ.BasisZ);
        slope = System.Math.Abs(slope);
        slope = slope % System.Math.PI;
        element.SetParameterValue(GlobalParametersOpenings.ParameterNameSlope, slope);
        return slope;
    }

    #region Устаревшие методы

    /// <summary>
    /// Builds a single line spanning a chain of MEP curves, from the end points of their location
    /// curves. Returns null when no curve yields a location or when any step throws.
    /// </summary>
    private Line GetLineFromMepCurves(List<MEPCurve> connectedPipes)
    {
        Line cuttingLine = null;
        try
        {
            List<XYZ>
                pointsOfCuttingElement =
                    new List<XYZ>(); // Контрольные отметки оси трубопровода, соответствующие его полной длине
            // Both end points of each curve are collected; curves without a location curve add
            // nothing.
            foreach (var connectedPipe in connectedPipes)
            {
                var connectedPipeCurve = LocationUtils.GetLocationCurveCurve(connectedPipe);
                if (connectedPipeCurve != null)
                {
                    pointsOfCuttingElement.Add(CurveUtils.GetEndPoint(connectedPipeCurve, 0));
                    pointsOfCuttingElement.Add(CurveUtils.GetEndPoint(connectedPipeCurve, 1));
                }
            }

            if (pointsOfCuttingElement.Count > 0)
            {
                // The point farthest from the first point is one extreme end, and the point
                // farthest from that is the other, so the line spans the whole set.
                var mostDistantPointToStart =
                    PointUtils.GetMostDistantPoint(pointsOfCuttingElement, pointsOfCuttingElement[0]);
                if (mostDistantPointToStart != null)
                {
                    var mostDistantPointToStartEnd =
                        PointUtils.GetMostDistantPoint(pointsOfCuttingElement, mostDistantPointToStart);
                    if (mostDistantPointToStartEnd != null)
                    {
                        cuttingLine = LineUtils.NewLineBound(mostDistantPointToStart,
                            mostDistantPointToStartEnd);
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return cuttingLine;
    }

    #endregion
}
