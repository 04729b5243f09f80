/*
 * Turns an element pair into a placed opening instance. Provide asks the insertion-data provider
 * for data and, when that data is valid, passes it with the pair to the opening creator. Invalid
 * or missing data becomes a result that carries only an exclusion category and reason. The static
 * methods are helpers for the creation providers. PlaceInstanceInstance places a face-hosted
 * family instance on the insertion reference, retries at the nearest face-edge point when the
 * first instance has no host, and deletes any instance left unhosted or hosted on an unexpected
 * element. RotateOpening and SetRotationParameterOpening compute one angle and either rotate the
 * element or write it to a parameter.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;
using  FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.ElementUtils.CreateElementUtils;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Geometry.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion
{
    public class OpeningInserter : IOpeningInserter, IValueProvider<ElementPair, OpeningCreationResult>
    {
        /// <summary>
        /// Provide treats a null return from this provider as an unexpected error.
        /// </summary>
        private IValueProvider<ElementPair, IOpeningInsertionData> _insertionDataProvider;
        private IValueProvider<OpeningCreationData, OpeningCreationResult> _openingCreator;
        private CoBimCoreManager _docH;

        public OpeningInserter(CoBimCoreManager docH, IValueProvider<ElementPair, IOpeningInsertionData> insertionDataProvider, IValueProvider<OpeningCreationData, OpeningCreationResult> openingCreator)
        {
            _docH = docH;
            _insertionDataProvider = insertionDataProvider;
            _openingCreator = openingCreator;
        }

        /// <summary>
        /// There are three outcomes. Valid data goes to the creator, and its result, even null, is
        /// returned. Data that fails IsValid yields a result carrying the data's own status
        /// category and reason. Null data yields Invalid with UnexpectedErrorOccured.
        /// </summary>
        public OpeningCreationResult Provide(ElementPair item)
        {
            OpeningCreationResult result = null;
            var insertionData = _insertionDataProvider.Provide(item);
            if (insertionData != null && insertionData.IsValid())
            {
                result = _openingCreator.Provide(new OpeningCreationData { InsertionData = insertionData, Pair = item });
            }
            else if (insertionData != null)
            {
                result = new OpeningCreationResult
                {
                    CreationResultExcludeCategory = insertionData.InsertionStatusCategory,
                    CreationResultExcludeReason = insertionData.InsertionStatus
                };
            }
            else
            {
                result = new OpeningCreationResult
                {
                    CreationResultExcludeCategory = Enums.ExcludeCategory.Invalid,
                    CreationResultExcludeReason = Enums.ExcludeReason.UnexpectedErrorOccured
                };
            }
            return result;
        }

        /// <summary>
        /// Builds an unbound axis through the insertion point along the insertion-point normal. It
        /// then measures the angle, on the plane with that normal, from the instance's facing
        /// orientation to HVonHost, and rotates the element about the axis by that angle. Elements
        /// that are not family instances are skipped, and exceptions are swallowed, so a failed
        /// rotation leaves the instance as placed.
        /// </summary>
        public static void RotateOpening(OpeningCreationData creationData, Element instance)
        {
            try
            {
                if (instance is FamilyInstance)
                {
                    Line axis = LineUtils.NewLineUnbound(
                       creationData.InsertionData.InsertionPoint,
                       creationData.InsertionData.InsertionPointNormal);
                    var angle = AngleUtils.GetAngleOnPlane((instance as FamilyInstance).FacingOrientation
                       , creationData.InsertionData.HVonHost, creationData.InsertionData.InsertionPointNormal, true, false, false);
                    ElementTransformUtils.RotateElement(instance.Document,
                       instance.Id, axis, angle);
                }
            }
            catch
            { }
        }
       
        /// <summary>
        /// Computes the same angle as RotateOpening but stores it in the rotate parameter instead
        /// of moving the element. Non-family instances and exceptions are ignored the same way.
        /// </summary>
        public static void SetRotationParameterOpening(OpeningCreationData creationData, Element instance)
        {
            try
            {
                if (instance is FamilyInstance)
                {
                    Line axis = LineUtils.NewLineUnbound(
                       creationData.InsertionData.InsertionPoint,
                       creationData.InsertionData.InsertionPointNormal);
                    var angle = AngleUtils.GetAngleOnPlane((instance as FamilyInstance).FacingOrientation
                       , creationData.InsertionData.HVonHost, creationData.InsertionData.InsertionPointNormal, true, false, false);
                    ParameterUtilsAc.SetParameterValue(instance, GlobalParametersOpenings.ParameterNameRotate, angle);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Creates the instance in the symbol's document on the insertion reference, facing along
        /// WVonHost. Rejected instances are deleted and null is returned.
        /// SetOriginalPointAfterDimensions is assigned only on the face-edge fallback path.
        /// </summary>
        public static Element PlaceInstanceInstance(CoBimCoreManager docH, OpeningCreationData creationData,
            FamilySymbol oFamilySymbol)
        {
            FamilyInstance instance = null;
            try
            {
                // This is the expected host id for the final check; for a linked host it is
                // replaced by the link reference's id below.
                var elementId = creationData.InsertionData.InsertionReference.ElementId;
                if (creationData.Pair.HostElement != null && creationData.Pair.HostElement.DocInfo != null && creationData.Pair.HostElement.DocInfo.LinkDocInst != null)
                {
                    // A linked host's face has to be referenced through the link instance so the
                    // new instance can be hosted on it in the main document.
                    var ref1 = creationData.InsertionData.InsertionReference.CreateLinkReference(creationData.Pair.HostElement.DocInfo.LinkDocInst as RevitLinkInstance);

                    var point = new XYZ();
                    var vector = new XYZ();

                    // For a column host, the point and direction are mapped first through the
                    // column's symbol geometry transform and then into main-document coordinates.
                    // Other hosts need only the second step.
                    if (creationData.InsertionData.HostDatum is StructuralColumnDatumInfo datum)
                    {
                        point = datum.SymbolGeometryTransform.OfPoint(creationData.InsertionData.InsertionPoint);
                        vector = datum.SymbolGeometryTransform.OfVector(creationData.InsertionData.WVonHost);
                        point = creationData.Pair.HostElement.DocInfo.OfPointInMainDocument(point);
                        vector = creationData.Pair.HostElement.DocInfo.OfVectorInMainDocument(vector);
                    }
                    else
                    {
                        point = creationData.Pair.HostElement.DocInfo.OfPointInMainDocument(creationData.InsertionData.InsertionPoint);
                        vector = creationData.Pair.HostElement.DocInfo.OfVectorInMainDocument(creationData.InsertionData.WVonHost);
                    }
                    
                    // A link reference's ElementId is the link instance, so the host check below
                    // compares against the link instance, not the element inside the link.
                    elementId = ref1.ElementId;
                    instance = CreateFamilyInstanceUtils.NewFamilyInstance(
                        oFamilySymbol.Document,
                        ref1,
                        point,
                        vector,
                        oFamilySymbol);
                }
                else
                {
                    // Without a link, only a structural column datum changes the coordinates. Any
                    // other datum uses the identity transform, so the insertion point and WVonHost
                    // pass through unchanged.
                    var transform = (creationData.InsertionData.HostDatum as StructuralColumnDatumInfo)?.SymbolGeometryTransform ?? Transform.Identity;

                    instance = CreateFamilyInstanceUtils.NewFamilyInstance(
                        oFamilySymbol.Document,
                        creationData.InsertionData.InsertionReference,
                        transform.OfPoint(creationData.InsertionData.InsertionPoint),
                        transform.OfVector(creationData.InsertionData.WVonHost),
                        oFamilySymbol);
                }
                oFamilySymbol.Document.Regenerate();
                if (instance != null)
                {
                    // An unhosted instance is deleted, and placement is retried at the face-edge
                    // point nearest the insertion point. The flag records whether the retry got a
                    // host, so the providers can move the instance back after sizing. A null retry
                    // makes the next line throw, and the catch then leaves null.
                    if (instance.Host == null)
                    {
                        oFamilySymbol.Document.DeleteElement(instance);
                        oFamilySymbol.Document.Regenerate();

                        instance = TryInsertingByGeometryFromReference(docH, creationData, oFamilySymbol);
                        creationData.SetOriginalPointAfterDimensions = instance.Host != null;
                    }
                    if (instance.Host == null)
                    {
                        oFamilySymbol.Document.DeleteElement(instance);
                        instance = null;
                    }
                    else if (elementId != null && instance.Host.Id.IntOrLong() != elementId.IntOrLong())
                    {
                        // The instance is hosted, but not on the expected element, which is the
                        // reference's element or, for a linked host, the link instance. It is
                        // deleted, so null is returned.
                        oFamilySymbol.Document.DeleteElement(instance);
                        instance = null;
                    }
                }
            }
            catch
            { }

            // Exceptions are swallowed, so the caller gets whatever instance value was held when
            // one occurred.
            return instance;
        }

        /// <summary>
        /// Gets the face behind the insertion reference on the host element and collects points on
        /// its edges. It then places the instance at the point nearest the insertion point, mapped
        /// through the column symbol transform or identity. Returns null when there is no face, no
        /// edge point or no nearest point, or when anything throws.
        /// </summary>
        private static FamilyInstance TryInsertingByGeometryFromReference(CoBimCoreManager docH, OpeningCreationData creationData,
            FamilySymbol oFamilySymbol)
        {
            FamilyInstance instance = null;
            try
            {
                var face = creationData.Pair.HostElement.oElement.GetGeometryObjectFromReference(
                    creationData.InsertionData.InsertionReference) as Face;
                if (face != null)
                {
                    var facesEages = face.GetPointsOfFaceEadges();
                    if (!facesEages.IsNullOrEmptyIList())
                    {
                        // This holds a transform, not a point: the column symbol transform or
                        // identity, applied to both the point and the direction.
                        var pointOnHost = (creationData.InsertionData.HostDatum as StructuralColumnDatumInfo)?.SymbolGeometryTransform ?? Transform.Identity;
                        var nearestPoint = pointOnHost.OfPoint(creationData.InsertionData.InsertionPoint).FindNearestPoint(facesEages);
                        if (nearestPoint != null)
                        {
                            instance = CreateFamilyInstanceUtils.NewFamilyInstance(
                                oFamilySymbol.Document,
                                creationData.InsertionData.InsertionReference,
                                nearestPoint,
                                pointOnHost.OfVector(creationData.InsertionData.WVonHost),
                                oFamilySymbol);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return instance;
        }
    }
}
