/*
 * Detects whether a cutting element's location curve has moved compared with the line stored on it
 * when the opening was made. The current curve comes from LocationCurveProvider and is transformed
 * by TransformPairLcFunc. It is then compared with the stored host-document line when the host is
 * not linked, and after that with LocationLine, or LocationLineFitting for fittings. A combined
 * cutting element is checked component by component through recursion. For joined pairs each
 * sub-pair's PairStateType is overwritten with its result, and any CuttingElementChangedPosition
 * turns the whole pair into Unjoin.
 */
using Autodesk.Revit.DB;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges
{
    public class MepCurvePositionPairChangeProvider : IPairChangesProvider
    {

        private CoBimCoreManager _coCore;

        public MepCurvePositionPairChangeProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public List<ElementChangeType> Provide(ElementPair item)
        {
            
            var changeChekcingTypes = new List<ElementChangeType>();
            try
            {


                // The check yields a single state, so the list holds at most one entry.
                var masterIntersectionCheckings = CheckMepCurveIntersections(item);
                if(masterIntersectionCheckings!= ElementChangeType.None)
                {
                    changeChekcingTypes.Add(masterIntersectionCheckings);
                }
               
            }
            catch 
            {

            }
            return changeChekcingTypes;
        }

        private ElementChangeType CheckMepCurveIntersections(ElementPair item)
        {
            var check = ElementChangeType.None;
            try
            {
                // Every non-deleted sub-pair is overwritten, including back to None, so earlier
                // non-Delete states are replaced by this comparison.
                if (item.IsJoined)
                {
                    foreach (var subItem in item.SubElementPairs)
                    {
                        if (subItem != null && subItem.PairStateType != ElementChangeType.Delete)
                        {
                            subItem.PairStateType = CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(subItem,subItem.CuttingElement);
                        }
                    }
                    // If no sub-pair moved, control falls through to the final return, giving
                    // None.
                    if (item.SubElementPairs.Any(x=> x.PairStateType == ElementChangeType.CuttingElementChangedPosition))
                    {
                        return ElementChangeType.Unjoin;
                    }
                }
                else
                {
                    // An unjoined pair reports its own comparison result directly.
                    return CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(item,item.CuttingElement);
                }
            }
            catch 
            {

            }
            return check;
        }
      
        /// <summary>
        /// It will check location line of cutting element is changed or not.
        /// </summary>
        private ElementChangeType CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(ElementPair elementPair,CuttingElement ce)
        {
            // Stays None for a null cutting element, a null current curve, an exception, or any
            // match below.
            ElementChangeType check = ElementChangeType.None;
            try
            {
                if(ce != null)
                {
                    // If cutting element is combined cutting element
                    if(ce is CombinedCuttingElement cce)
                    {
                        // Components are compared one by one; the first component that differs
                        // decides the result, and if all match the result is None.
                        foreach(var item in cce.CuttingElements)
                        {
                            ElementChangeType compareState = CompareCuttingElemntLocationLineIntersectionToCurrentLocationLineIntersection(elementPair, item);
                            if(compareState != ElementChangeType.None)
                            {
                                check = compareState;
                                // it means that cutting element is removed or changed the position in the project.
                                return check;
                            }
                        }
                        return check;
                    }
                    // The current curve comes from the model; a null curve is reported as no
                    // change.
                    Curve curveLocation = _coCore.BimParser.LocationCurveProvider.Provide(new ElementPairAndCuttingElement(elementPair, ce));
                    if (curveLocation != null)
                    {
                        // The curve is transformed for this pair so it is in the same coordinates
                        // as the stored lines.
                        curveLocation = _coCore.BimParser.TransformPairLcFunc(elementPair,curveLocation);

                        Curve cloneFromHostInCurrentDocument = null;
                        // The stored host-document line is tried first, and only when the host
                        // element has no linked-document instance.
                        if(elementPair.HostElement.DocInfo?.LinkDocInst == null && ce.LocationLineInHost!=null)
                        {
                            cloneFromHostInCurrentDocument = ce.LocationLineInHost.GetGeometryLine();
                            // A match within 0.0001 on both ends, in either direction, counts as
                            // no movement.
                            if (curveLocation != null && cloneFromHostInCurrentDocument != null && cloneFromHostInCurrentDocument.AreEqualInAnyDirection(curveLocation, 0.0001))
                            {
                                return check;
                            }
                            else
                            {
                                // A copy is made unbound so that the comparison is against the
                                // infinite line through the current curve. This keeps
                                // curveLocation itself bounded for the later comparison.
                                var curveLocation2 = curveLocation.Clone();
                                curveLocation2.MakeUnbound();
                                // If the stored line lies on that infinite line within 0.001, the
                                // element is treated as unmoved; for example, a pipe that was only
                                // lengthened along its own axis.
                                if (CurveUtils.IsOnCurve(cloneFromHostInCurrentDocument, curveLocation2, 0.001))
                                {
                                    return check;
                                }
                            }
                        }

                        // Fallback comparison against the stored location line, or the
                        // fitting-specific line when GlobalParametersOpenings marks the element as
                        // a fitting.
                        Curve cloneLocationLCurveInCurrentDocument = ce.LocationLine.GetGeometryLine();
                        if (GlobalParametersOpenings.IsFittingCuttingElement(ce.oElement))
                        {
                            cloneLocationLCurveInCurrentDocument = ce.LocationLineFitting.GetGeometryLine();
                        }
                        if (curveLocation != null && cloneLocationLCurveInCurrentDocument != null && cloneLocationLCurveInCurrentDocument.AreEqualInAnyDirection(curveLocation, 0.0001))
                        {
                            return check;
                        }
                        else
                        {
                            // Same unbound-line test as above, using the stored location line.
                            var curveLocation2 = curveLocation.Clone();
                            curveLocation2.MakeUnbound();
                            if (CurveUtils.IsOnCurve(cloneLocationLCurveInCurrentDocument, curveLocation2, 0.001))
                            {
                                return check;
                            }
                        }
                        // The result is reached only when neither the exact match nor the on-line
                        // test succeeded against the stored lines.
                        return ElementChangeType.CuttingElementChangedPosition;
                    }
                }
            }
            catch 
            {

            }
            return check;
        }
    }
}
