/*
 * Reports ChangePosition when an opening element's location point no longer matches the point it
 * was inserted at. Small moves along the cutting element's location line, and offsets that
 * disappear once the inserted point is mapped into the main document through the host's DocInfo,
 * do not count as changes. The result is an empty list or [ChangePosition], and any exception
 * yields an empty list.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges
{
    public class PositionPairChangeProvider : IPairChangesProvider
    {
        private CoBimCoreManager _coCore;

        public PositionPairChangeProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeChekcingTypes= new List<ElementChangeType>();
            try
            {
                var subElementLocationPoint = item.oElement.GetLocationPointPoint();
                var cllocation = item.CuttingElement.LocationLine.GetGeometryLine();
                bool positonChanged = false;
                // A move counts only when the point differs from the inserted point by more than
                // 0.0001 and is also off the cutting element's line, so sliding along the line is
                // ignored.
                if (! subElementLocationPoint.IsTwoPointsEqualByDoubleComparison(item.InsertedPoint.GetXYZ(),0.0001))
                {
                    if (!CurveUtils.IsPointOnCurve(cllocation, subElementLocationPoint))
                    {
                        positonChanged = true;
                    }
                }
                if(positonChanged)
                {

                    // if position change by due to project document to main project manager then dont inform user
                    try
                    {
                        // The inserted point may be stored in the host document's coordinates. If
                        // mapping it into the main document matches the current point, the offset
                        // is only a coordinate change and is not reported. A failure in this
                        // mapping leaves the change flagged.
                        if (item.HostElement?.DocInfo != null)
                        {
                            var innerPoint = item.HostElement.DocInfo.OfPointInMainDocument(item.InsertedPoint.GetXYZ(), false);
                            if (subElementLocationPoint.IsTwoPointsEqualByDoubleComparison(innerPoint,0.0001))
                            {
                                positonChanged = false;
                            }
                        }
                    }
                    catch 
                    {

                    }
                }
                if (positonChanged)
                {
                    changeChekcingTypes.Add(ElementChangeType.ChangePosition);
                }

            }
            catch 
            {

            }
            // An empty list means no position change, including when an exception such as a
            // missing element or location point occurred.
            return changeChekcingTypes;
        }
    }
}
