/*
 * Detects depth changes for an opening pair and returns a list that is either empty or holds
 * ChangeDepth. Both classes branch on IsJoined. Joined openings get their combined boundary from
 * JoinedOpeningUpdatedInsertionDataProvider. Before that call, any open transaction is committed
 * and a new one is started, and afterwards the caller's transaction is reopened under its name.
 * Unjoined openings are compared with the depth from DimAndShapeForRevisionProvider.
 * DepthPairChangeProviderByRecalculation adds a branch for partial-depth cutouts that uses
 * InsertedDimentions.Depth as the target. Exceptions are swallowed at every level and read as no
 * change.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.Comparers;
using FenteTia.Geometry;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using FenteTia.Common.Processing.SingleItem;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges
{
    /// <summary>
    /// Reports ChangeDepth for an opening. Joined openings are compared with the combined boundary
    /// depth, and single openings with the recomputed depth.
    /// </summary>
    public class DepthPairChangeProvider : IPairChangesProvider,IChangesProvider<ElementPair,List<ElementChangeType>>
    {
        /// <summary>
        /// Supplies both the transaction handling through DocH and the depth providers through
        /// BimParser.
        /// </summary>
        private CoBimCoreManager _coCore;

        public DepthPairChangeProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }
        /// <summary>
        /// Wraps the single result from CheckOpeningDepth in a list, adding it only when it is not
        /// None.
        /// </summary>
        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeTypeList = new List<ElementChangeType>();
            try
            {
                // CheckOpeningDepth catches its own exceptions, so a failure inside it arrives
                // here as None.
                ElementChangeType itemChange = CheckOpeningDepth(item);
                if (itemChange != ElementChangeType.None)
                {
                    changeTypeList.Add(itemChange);
                }
            }
            catch
            {
                // ignored
            }

            return changeTypeList;
        }
        private ElementChangeType CheckOpeningDepth(ElementPair item)
        {
            var changeType = ElementChangeType.None;
            try
            {
                // The joined path needs the combined boundary of all pairs, which is rebuilt by a
                // provider that runs inside its own transaction.
                if (item.IsJoined)
                {
                    // Any open transaction is remembered so it can be reopened under the same name
                    // after the check.
                    bool isTrans = _coCore.DocH.Transaction != null &&
                                   _coCore.DocH.Transaction.GetStatus() ==
                                   TransactionStatus.Started;
                    // The name is captured before CommitTransaction so the finally block can
                    // reopen a transaction under the same name.
                    string transName = isTrans ? _coCore.DocH.Transaction.GetName() : "";
                    // The current transaction is committed before the joined insertion data
                    // provider runs inside a transaction named for the revision command.
                    _coCore.DocH.CommitTransaction(false);
                    
                    // The result tells whether this method owns the new transaction; only then is
                    // it committed below.
                    bool isNewTransactionStarted = _coCore.DocH.StartTransaction(CutOpeningMui.GetString("commandMepOpeningsRevision", ""));
                    // The finally block runs even when the provider or Max throws. This way
                    // transaction state is restored before the outer catch swallows the exception.
                    try
                    {

                    JoinOpeningInsertionData joinOpeningBoundary =
                        _coCore.BimParser.JoinedOpeningUpdatedInsertionDataProvider
                            .Provide(item);
                    // A null result or a null Boundary leaves None, so a joined opening whose
                    // boundary cannot be rebuilt is never reported.
                    if (joinOpeningBoundary != null && joinOpeningBoundary.Boundary != null)
                    {
                        var depth = item.oElement.GetMultiLanguageParameter(GlobalParametersOpenings
                            .ParameterNameDepthComputed);

                        // A missing depth parameter, or one that does not hold a double, also
                        // leaves None rather than comparing against 0.
                        if (depth != null && depth.StorageType == StorageType.Double)
                        {
                            var existDepth = depth.GetParameterValueAsDoubleNotNullable();
                            
                            // A zero boundary depth is treated as not computed, and the deepest
                            // pair is used. Example: pair depths 0.5 and 0.8 give 0.8. Max throws
                            // on empty Pairs, which is caught and yields None.
                            if (DoubleUtilities.IsDoublesEqual(joinOpeningBoundary.Boundary.Depth, 0))
                            {
                                // The maximum is written into the returned Boundary object before
                                // the comparison below.
                                joinOpeningBoundary.Boundary.Depth =
                                    joinOpeningBoundary.Pairs.Max(x => x.Depth);
                            }
                            // The joined tolerance of 0.002 ft is about 0.6 mm, tighter than the 1
                            // mm used for single openings. Example: a stored 0.800 against a
                            // boundary of 0.8015 differs by 0.0015 and is not reported.
                            if (!DoubleUtilities.IsDoublesEqual(existDepth, joinOpeningBoundary.Boundary.Depth,0.002))
                            {
                                changeType = ElementChangeType.ChangeDepth;
                            }
                        }
                    }

                    }
                    finally
                    {
                    // Only a transaction this method started is committed. If StartTransaction
                    // returned false, nothing is committed here.
                    if (isNewTransactionStarted)
                    {
                        _coCore.DocH.CommitTransaction(true);
                    }

                    // The caller's transaction is reopened so the caller still has an active one.
                    // Its earlier work was already committed above.
                    if (isTrans)
                    {
                        _coCore.DocH.StartTransaction(transName);
                    }
                    }
                }
                else
                {
                    // Unjoined openings are checked by the per-element overload.
                    return CheckOpeningDepth(item.oElement,item);
                }
            }
            catch
            {
                //ignore
            }

            return changeType;
        }
        /// <summary>
        /// opening is the element whose depth parameter is read, while item goes to the provider;
        /// the caller passes item.oElement for opening. The method returns None when the provider
        /// gives null, or when the parameter is missing or does not hold a double.
        /// </summary>
        private ElementChangeType CheckOpeningDepth(Element opening,ElementPair item)
        {
            var changeType = ElementChangeType.None;
            try
            {
                // The provider is called before the depth parameter is read, so it runs even for
                // openings that lack that parameter.
                var dimAndShape = _coCore.BimParser.DimAndShapeForRevisionProvider
                    .Provide(item);
                if (dimAndShape != null)
                {

                    var depth = opening.GetMultiLanguageParameter(GlobalParametersOpenings
                        .ParameterNameDepthComputed);

                    if (depth != null && depth.StorageType == StorageType.Double)
                    {
                        // Example: a stored 0.500 ft against a recomputed 0.503 ft differs by
                        // 0.003, which is under the 1 mm tolerance, so no change is reported.
                        var existDepth = depth.GetParameterValueAsDoubleNotNullable();
                        // The tolerance 0.0032808398950131233 ft equals 1 mm (0.001 / 0.3048),
                        // since Revit stores lengths in feet.
                        if (!DoubleUtilities.IsDoublesEqual(existDepth, dimAndShape.DimAndShape.Depth,0.0032808398950131233))
                        {
                            changeType = ElementChangeType.ChangeDepth;
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }

            return changeType;
        }
    }

    /// <summary>
    /// Same flow as DepthPairChangeProvider, except that partial-depth cutouts are compared with
    /// their inserted depth rather than a recalculated one.
    /// </summary>
    public class DepthPairChangeProviderByRecalculation : IPairChangesProvider, IChangesProvider<ElementPair, List<ElementChangeType>>
    {
        private CoBimCoreManager _coCore;

        public DepthPairChangeProviderByRecalculation(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }
        /// <summary>
        /// Same wrapping as DepthPairChangeProvider.Provide: at most one entry, and empty on None.
        /// </summary>
        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeTypeList = new List<ElementChangeType>();
            try
            {
                ElementChangeType itemChange = CheckOpeningDepth(item);
                if (itemChange != ElementChangeType.None)
                {
                    changeTypeList.Add(itemChange);
                }
            }
            catch
            {
                // ignored
            }

            return changeTypeList;
        }
        private ElementChangeType CheckOpeningDepth(ElementPair item)
        {
            var changeType = ElementChangeType.None;
            try
            {
                // The joined handling matches DepthPairChangeProvider, including the commit, the
                // fresh revision transaction and the restore in finally.
                if (item.IsJoined)
                {
                    bool isTrans = _coCore.DocH.Transaction != null &&
                                   _coCore.DocH.Transaction.GetStatus() ==
                                   TransactionStatus.Started;
                    string transName = isTrans ? _coCore.DocH.Transaction.GetName() : "";
                    _coCore.DocH.CommitTransaction(false);

                    bool isNewTransactionStarted = _coCore.DocH.StartTransaction(CutOpeningMui.GetString("commandMepOpeningsRevision", ""));
                    try
                    {

                    JoinOpeningInsertionData joinOpeningBoundary =
                        _coCore.BimParser.JoinedOpeningUpdatedInsertionDataProvider
                            .Provide(item);
                    if (joinOpeningBoundary != null && joinOpeningBoundary.Boundary != null)
                    {
                        var depth = item.oElement.GetMultiLanguageParameter(GlobalParametersOpenings
                            .ParameterNameDepthComputed);

                        if (depth != null && depth.StorageType == StorageType.Double)
                        {
                            var existDepth = depth.GetParameterValueAsDoubleNotNullable();

                            // When every pair in the joined opening is a partial cutout, this
                            // pair's inserted depth is the target, and a null InsertedDimentions
                            // gives a target of 0. All returns true on an empty Pairs list.
                            if (joinOpeningBoundary.Pairs.All(pair=>pair.InsertedDimentions.PartialDepthCutout))
                            {
                                // Example: an inserted depth of 0.25 ft against a stored 0.252 ft
                                // differs by 0.002, under the 1 mm tolerance of about 0.00328 ft,
                                // so no change is reported.
                                if (!DoubleUtilities.IsDoublesEqual(existDepth, item.InsertedDimentions?.Depth??0, 0.0032808398950131233))
                                {
                                    changeType = ElementChangeType.ChangeDepth;
                                }
                            }
                            else
                            {
                                // This path is reached only when at least one pair is not a
                                // partial cutout. It then applies the same zero-to-maximum rule
                                // and the 0.002 tolerance as DepthPairChangeProvider.
                                if (DoubleUtilities.IsDoublesEqual(joinOpeningBoundary.Boundary.Depth, 0))
                                {
                                    joinOpeningBoundary.Boundary.Depth =
                                        joinOpeningBoundary.Pairs.Max(x => x.Depth);
                                }

                                if (!DoubleUtilities.IsDoublesEqual(existDepth, joinOpeningBoundary.Boundary.Depth, 0.002))
                                {
                                    changeType = ElementChangeType.ChangeDepth;
                                }
                            }
                        }
                    }

                    }
                    finally
                    {
                    // The transaction is restored in the same order as in DepthPairChangeProvider:
                    // the owned transaction is committed first, then the caller's is reopened.
                    if (isNewTransactionStarted)
                    {
                        _coCore.DocH.CommitTransaction(true);
                    }

                    if (isTrans)
                    {
                        _coCore.DocH.StartTransaction(transName);
                    }
                    }
                }
                else
                {
                    // Unjoined openings use the per-element overload, which has the partial-cutout
                    // rule.
                    return CheckOpeningDepth(item.oElement, item);
                }
            }
            catch
            {
                //ignore
            }

            return changeType;
        }

        /// <summary>
        /// This overload returns None whenever the recomputed shape is null, even for partial-depth
        /// cutouts, whose comparison does not use it.
        /// </summary>
        private ElementChangeType CheckOpeningDepth(Element opening, ElementPair item)
        {
            var changeType = ElementChangeType.None;
            try
            {
                var dimAndShape = _coCore.BimParser.DimAndShapeForRevisionProvider.Provide(item);

                if (dimAndShape != null)
                {
                    var depth = opening.GetMultiLanguageParameter(GlobalParametersOpenings
                        .ParameterNameDepthComputed);

                    if (depth != null && depth.StorageType == StorageType.Double)
                    {
                        var existDepth = depth.GetParameterValueAsDoubleNotNullable();

                        // A partial-depth single opening keeps its inserted depth instead of the
                        // recomputed depth.
                        if (item.InsertedDimentions.PartialDepthCutout)
                        {
                            // Example: an inserted depth of 0.5 ft with a stored 0.5 ft gives
                            // None, even if the recomputed depth would be 0.8 ft.
                            if (!DoubleUtilities.IsDoublesEqual(existDepth, item.InsertedDimentions?.Depth ?? 0, 0.0032808398950131233))
                            {
                                changeType = ElementChangeType.ChangeDepth;
                            }
                        }
                        else
                        {
                            // A single opening that is not a partial cutout uses the recomputed
                            // depth, with the same 1 mm tolerance as DepthPairChangeProvider.
                            if (!DoubleUtilities.IsDoublesEqual(existDepth, dimAndShape.DimAndShape.Depth, 0.0032808398950131233))
                            {
                                changeType = ElementChangeType.ChangeDepth;
                            }
                        }
                    }
                }
            }catch(System.Exception ex)
            {

            }

            // An exception at any step ends here with None.
            return changeType;
        }
    }
}
