/*
 * Brings an existing structural opening back in line with its cutting element after the pair has
 * been flagged as changed. UpdateStructuralOpening reads PairStateType and dispatches the work. A
 * position change goes to FixPosition, which maps the cutting point through a link transform when
 * needed and moves the opening. A size change goes to FixDimension, which writes instance
 * parameters or switches the opening to a matching or newly created family type. A host change
 * inserts a replacement opening and repoints the pair's stored identity and host at it.
 */
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.Services;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.Geometry;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Utilities.Extensions;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.CutOpening.Domain.DTO;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    public partial class ElementPair : IPair
    {
        /// <summary>
        /// Exceptions are swallowed here, so a failure in any branch leaves the pair in whatever
        /// state it had reached. States not listed in the switch do nothing.
        /// </summary>
        private void UpdateStructuralOpening(ModelDataAnalyzerOld mda)
        {
            try
            {
                switch (PairStateType)
                {
                    case ElementChangeType.ChangePosition:
                        FixPosition(mda.DocManager);
                        break;
                    case ElementChangeType.ChangeDimension:
                        FixDimension(oElement, CuttingElement.oElement);
                        break;
                    // Dimensions are fixed before position. If FixDimension throws, the outer
                    // catch also skips the move.
                    case ElementChangeType.ChangePositionSize:
                        FixDimension(oElement, CuttingElement.oElement);
                        FixPosition(mda.DocManager);
                        break;
                    case ElementChangeType.ChangeHost:
                        // Only a family instance has a type to re-insert with, so any other
                        // element leaves a host change unhandled.
                        var openingFailIType = (oElement as FamilyInstance)?.Symbol;
                        if (openingFailIType != null)
                        {
                            // The old element is deleted only after the replacement exists, so a
                            // failed insert leaves the pair referencing the old opening.
                            var oldOpening = oElement;
                            //create new element
                            try
                            {
                                var messAageError = "";
                                var newOpening = InsertStructuralOpening(mda, openingFailIType, ref messAageError);
                                if (newOpening != null)
                                {
                                    //delete old element
                                    oldOpening.DeleteElement();
                                    oElement = newOpening;

                                    // The identity fields are refreshed from the new element, so
                                    // later lookups by GUID or Id find it rather than the deleted
                                    // one.
                                    GUID = oElement.UniqueId;
                                    FamilyAndType = oElement.GetFamilyAndTypeName(true);
                                    Id = oElement.Id.IntOrLong();

                                    var hostData = ElementInfoCS.GetHostData(oElement);
                                    if (hostData != null && hostData.HostElement != null)
                                    {
                                        // The stored host is rebuilt from the new opening's host
                                        // only when the current HostElement still resolves to an
                                        // element.
                                        if (HostElement.oElement != null)
                                            HostElement = new HostElement(hostData.HostElement);
                                    }

                                }
                            }
                            catch { }
                        }
                        break;

                }
            }
            catch { }
        }


        /// <summary>
        /// Returns true only when the opening was actually moved. An already valid position, a
        /// missing link instance or any exception gives false.
        /// </summary>
        private bool FixPosition(CoBimCoreManager cutDocumentManager)
        {
            var flag = false;
            try
            {
                Instance rvtInstance = null;
                if (!string.IsNullOrWhiteSpace(CuttingElement.LinkedDocInstancesGUID))
                {
                    // A cutting element from a linked model needs that link's instance to map its
                    // point into this document. If the instance is gone, the pair is flagged and
                    // the opening is not moved.
                    rvtInstance = cutDocumentManager.DocH.GetRVTInstanceForCuttingElement(this) as Instance;
                    if (rvtInstance == null)
                    {
                        PairStateType = ElementChangeType.DeletedLinkedFileInstance;
                        return flag;
                    }
                }
                var p1 = CuttingElement.oElement.GetLocationPointPoint();
                // Without a link, p1 is already in this document's coordinates. With a link, the
                // instance transform maps it: a link shifted 10 ft in X turns (2,0,0) into
                // (12,0,0).
                var p2 = rvtInstance == null ? p1 : rvtInstance.GetTransform().OfPoint(p1);
                // The move runs only when the position check fails, and it takes the opening to the
                // corrected point p3 returned by the check.
                if (!StructuralOpeningUtils.IsValidPosition(oElement, p2, HostElement.oElement as Wall,
                        out var p3)&&(oElement.MoveElement(p3 - oElement.GetLocationPointPoint(), true)))
                {
                    // The pair keeps the cutting point it now stands for, as the insert stores it.
                    InsertedPoint = new XYZPoint(p2);
                    flag = true;
                }
            }
            catch{ }
            return flag;
        }

        /// <summary>
        /// Reads the cutting element's size and records it, then applies it to the opening through
        /// instance parameters or by switching type. Exceptions before the final try propagate to
        /// the caller.
        /// </summary>
        private bool FixDimension(Element opening, Element window)
        {
            double h = 0, l = 0;
            StructuralOpeningUtils.GetDimensions(window, ref h, ref l, opening.Document, true);
            // l goes into the height slot and h into the width slot, matching how the parameters
            // below are written.
            InsertedDimentions = new DimensionsInfo { HeightOrOuterDiameter = l, WidthOrInnerDiameter = h };
            double oldH = 0, oldL = 0;
            StructuralOpeningUtils.GetDimensions(opening, ref oldH, ref oldL, opening.Document, true);
            FamilySymbol fs = null;

            // When the size lives on the instance, the built-in size parameters are written
            // whatever their current values. oldH and oldL are used only on the type path.
            if (!StructuralOpeningUtils.IsDimensionsTypeParam(((FamilyInstance) opening).Symbol))
            {
                fs = (opening as FamilyInstance).Symbol;
                bool result3 = opening.SetParameterValue(BuiltInParameter.WINDOW_HEIGHT, l);
                bool result4 = opening.SetParameterValue(BuiltInParameter.WINDOW_WIDTH, h);
                bool result1 = opening.SetParameterValue(BuiltInParameter.FAMILY_ROUGH_HEIGHT_PARAM, l);
                bool result2 = opening.SetParameterValue(BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM, h);
                bool result5 = opening.SetParameterValue(BuiltInParameter.WINDOW_HEIGHT, l);
                bool result6 = opening.SetParameterValue(BuiltInParameter.WINDOW_WIDTH, h);
                // Success needs at least one height write and at least one width write to succeed.
                // A family that exposes only rough sizes therefore still counts as updated.
                return (result3 | result1 | result5) && (result4 | result2 | result6);
            }

            // On the type path, an unchanged size keeps the current type and skips the regenerate
            // and type change.
            if (h.IsDoublesEqual(oldH) && l.IsDoublesEqual(oldL))
                return true;
            {
                // An existing type in the same family with matching h and l is reused before a new
                // one is created. As a result, openings of the same size share a type.
                fs = StructuralOpeningUtils.FindFamilySymbolInFamily((opening as FamilyInstance).Symbol.Family, h, l, opening.Document);
                if (fs == null)
                {
                    string errorMess = "";
                    fs = StructuralOpeningUtils.CreateNewType(opening.Document, (opening as FamilyInstance)?.Symbol, null,
                        ref errorMess, window, h, l);
                }

                if (fs != null)
                {
                    try
                    {
                        // Any exception from the regenerate or the type change returns false here
                        // instead of reaching the caller's catch.
                        opening.Document.Regenerate();
                        opening.ChangeTypeId(fs.Id);
                        return true;
                    }
                    catch { }
                }


                return false;
            }

        }


    }
}
