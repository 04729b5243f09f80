/*
 * Decides whether an opening pair still fits its cutting element by recomputing the dimension and
 * shape through DimAndShapeForRevisionProvider. When no insertion point can be computed, it tests
 * whether the cutting element's curve still crosses the existing opening's bounding box. If the
 * curve crosses the box, or an insertion point exists, the decision is handed to a
 * MepCurvePositionPairChangeProvider. Otherwise the result is Delete. For joined pairs, each
 * sub-pair's first result is written into its PairStateType, and the joined pair reports Unjoin if
 * any sub-pair ends up as Delete.
 */
using Autodesk.Revit.DB;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape;
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges
{
    public class MepCurveIntersectionCheckPairChangeProvider : IPairChangesProvider
    {
        private CoBimCoreManager _coCore;
        private MepCurvePositionPairChangeProvider _mepCurvePositionPairChangeProvider;

        public MepCurveIntersectionCheckPairChangeProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
            // The position provider shares the same core manager, so both providers read the same
            // parser and transforms.
            _mepCurvePositionPairChangeProvider = new MepCurvePositionPairChangeProvider(coCore);
        }

        /// <summary>
        /// It will basically check if curve intersection on in element locations of cutting element and host element change which 
        /// may affect the dimension and shape of element.
        /// </summary>
        public List<ElementChangeType> Provide(ElementPair item)
        {

            var changeChekcingTypes = new List<ElementChangeType>();
            try
            {


                // Joined pairs yield at most [Unjoin]; unjoined pairs yield the per-pair list
                // unchanged.
                var masterIntersectionCheckings = CheckMepCurveIntersections(item);

                if (!CollectionUtils.IsNullOrEmptyIList(masterIntersectionCheckings))
                {
                    changeChekcingTypes.AddRange(masterIntersectionCheckings);
                }
            }
            catch 
            {

            }
            return changeChekcingTypes;
        }

        /// <summary>
        /// It will basically check if element is unjoined of cutting element location changed position 
        /// in the project to update dimension and shape.
        /// </summary>
        private List<ElementChangeType> CheckMepCurveIntersections(ElementPair item)
        {
            var checkings = new List<ElementChangeType>();
            try
            {
                // Joined path: sub-pairs are re-evaluated against their parent, and the outcome is
                // stored on each sub-pair as a side effect that callers may read later.
                if (item.IsJoined)
                {
                    foreach (var subItem in item.SubElementPairs)
                    {
                        // Sub-pairs already marked Delete are skipped, so they keep that state and
                        // still count in the Unjoin test below.
                        if (subItem != null && subItem.PairStateType != ElementChangeType.Delete)
                        {
                            var changes = CheckCuttingElemntLocationLineIntersection(subItem, item);
                            if (!CollectionUtils.IsNullOrEmptyIList(changes))
                            {
                                // Only the first change is stored, for example Delete or
                                // CuttingElementChangedPosition from the position provider.
                                subItem.PairStateType = changes[0];
                            }
                        }
                    }
                    // For example, with two sub-pairs where one now yields [Delete], that
                    // sub-pair's state becomes Delete and the joined pair reports [Unjoin].
                    if (item.SubElementPairs.Any(x=> x.PairStateType == ElementChangeType.Delete))
                    {
                        checkings.Add(ElementChangeType.Unjoin);
                    }
                }
                else
                {
                    // An unjoined pair returns its own check list directly, with no parent.
                    return CheckCuttingElemntLocationLineIntersection(item);
                }
            }
            catch 
            {

            }
            return checkings;
        }
        private List<ElementChangeType> CheckCuttingElemntLocationLineIntersection(ElementPair item, ElementPair? parent=null)
        {
            var checkings = new List<ElementChangeType>();
            try
            {
                // Without both a cutting and a host element the list stays empty, which means no
                // change.
                if (item.CuttingElement?.oElement != null && item.HostElement?.oElement != null)
                {

                    DimensionAndShapeRevisionResult dimensionAndShapeRevision = _coCore.BimParser.DimAndShapeForRevisionProvider.Provide(item);
                    if (dimensionAndShapeRevision != null)
                    {
                        // A missing insertion point means the revision could not place the
                        // opening. Before reporting Delete, the code checks whether the cutting
                        // element's curve still physically passes through the current opening.
                        if (dimensionAndShapeRevision.InsertionData != null && dimensionAndShapeRevision.InsertionData.InsertionPoint == null)
                        {
                            // A sub-pair without its own element uses the parent's element, so the
                            // joined opening's geometry is tested.
                            Element localElement= item.oElement!=null?item.oElement:parent?.oElement;
                            var openingBoundingBox = localElement.GetBoundingBox(null);
                            if (openingBoundingBox != null)
                            {
                                // The bounding box is turned into a solid so that Revit's
                                // solid-curve intersection can be used against the cutting
                                // element's location curve.
                                var solidBBox = openingBoundingBox.GetBoundingBoxAsSolid();
                                if (solidBBox != null)
                                {
                                    var curveHasEpoint = solidBBox.IntersectWithCurve(dimensionAndShapeRevision.Pair.CuttingElement.LC, new SolidCurveIntersectionOptions());
                                    if (curveHasEpoint != null)
                                    {
                                        // Any intersection segment means the curve still crosses
                                        // the opening, so the position provider's result is
                                        // returned in place of Delete.
                                        if (curveHasEpoint.ToList()?.Count > 0)
                                        return _mepCurvePositionPairChangeProvider.Provide(item);
                                    }
                                    // Reached only when the curve misses the box; the temporary
                                    // solid is released here.
                                    solidBBox.Dispose();
                                }
                            }
                        }
                        if (dimensionAndShapeRevision.InsertionData != null)
                        {
                            if (dimensionAndShapeRevision.InsertionData.InsertionPoint == null)
                            {
                                // No insertion point and no crossing of the opening box means the
                                // opening no longer belongs to this cutting element.
                                checkings.Add(ElementChangeType.Delete);
                            }
                            else
                            {
                                // With a valid insertion point, the outcome is left wholly to the
                                // position comparison, which may be an empty list.
                                checkings = _mepCurvePositionPairChangeProvider.Provide(item);
                            }
                        }
                        else
                        {
                            // Missing insertion data is treated the same as no insertion point.
                            checkings.Add(ElementChangeType.Delete);
                        }
                    }
                    else
                    {
                        // A null revision result also counts as Delete.
                        checkings.Add(ElementChangeType.Delete);
                    }
                }
            }
            catch
            {

            }
            return checkings;
        }
    }
}
