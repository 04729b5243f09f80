/*
 * Decides which changes a saved opening pair has undergone by running a list of
 * IPairChangesProvider checks and reducing their results to one outcome. A pair with no live
 * element is reported as Add. When the pair carries sub-pairs loaded from XML, Provide hands over
 * to AnalyzeJoindPairWithComparisionToImportedXml. That method temporarily unjoins the opening
 * inside its own transaction, runs the providers on each unjoined piece and reports Unjoin if any
 * piece changed. Otherwise the providers run on the pair itself in list order, and the result is
 * narrowed by priority: Delete, then CuttingElementNotFound, then Unjoin, each returned alone.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;

public class MepOpeningPairChangesProvider : IPairChangesProvider
{
    #region Props

    /// <summary>
    /// Shared core that gives access to the document helper (transactions, regeneration) and to the
    /// parser's caches and providers used below.
    /// </summary>
    private CoBimCoreManager _coCore { get; set; }
    /// <summary>
    /// Checks run in list order, and the order matters because the first result containing Delete
    /// or Unjoin stops the loop in Provide.
    /// </summary>
    private List<IPairChangesProvider> _changesProviders { get; set; }

    #endregion

    #region Constructors

    public MepOpeningPairChangesProvider(CoBimCoreManager coCore, List<IPairChangesProvider> changeProviders)
    {
        _coCore = coCore;
        _changesProviders = changeProviders;
    }

    #endregion

    #region Methods

    public List<ElementChangeType> Provide(ElementPair item)
    {
        var res = new List<ElementChangeType>();
        // The revision cache of dimensions and shapes is cleared on every call, even when the pair
        // turns out to be new, so values cached by an earlier call are not reused here.
        _coCore.BimParser.DimAndShapeForRevisionProvider.ClearCache();
        // A null pair, or one with no live element, counts as newly added, and the providers are
        // not consulted then.
        if (item?.oElement != null)
        {
            // With no providers configured the result stays empty, which means no change.
            if (!_changesProviders.IsNullOrEmptyIList())
            {

                // Берем сохраненные из Экспорта отверстия в которых в SubElementsPairs коллекции:
                // 1. Либо сохранены только как головные элементы которые отвечают за размеры (Прямоугольные,Круглые и т.д.)
                // 2. Либо сохранены какТемпорайли Анжойned отверстия с пометкой unjoin
                if (!item.SubElementPairsFromXml.IsNullOrEmptyIList())
                {
                    // Анадизирем только сохраненные Анжойned отверстия сравнивая со строкой и выявляя в случае изменений пометку unjoin
                    // или значения ASM-HEAD-OPENING-JOIN-STATUS и ASM-HEAD-OPENING-CUT-EXPLAIN
                    res = AnalyzeJoindPairWithComparisionToImportedXml(item);
                    // On Unjoin, the live sub-pairs that equal or belong to a stored XML sub-pair
                    // are swapped for the XML sub-pairs themselves, which now carry the live
                    // element data copied in during the analysis.
                    if (res.Any(x => x == ElementChangeType.Unjoin))
                    {
                        item.SubElementPairs.RemoveAll(
                            pair => item.SubElementPairsFromXml.Any(p => pair.IsEqualOrSubOpening(p)));
                        item.SubElementPairs.AddRange(item.SubElementPairsFromXml);
                    }
                }
                // Анализируем только сохраненные в Экспорте головные  отверстия которые отвечают за размеры и сравнение
                // значений размеров из базы со значениями из экспорта
                else
                {
                    // Results accumulate across providers, but a provider returning Delete or
                    // Unjoin ends the loop and only its own list is returned, dropping what
                    // earlier providers found.
                    foreach (var changeProvider in _changesProviders)
                    {
                        var provideResult = changeProvider.Provide(item);
                        if (!provideResult.IsNullOrEmptyIList())
                        {
                            res.AddRange(provideResult);
                            if (provideResult.Any(x => x == ElementChangeType.Delete || x == ElementChangeType.Unjoin))
                                return provideResult;
                        }
                    }

                }
                // Delete outranks CuttingElementNotFound, which outranks Unjoin, and the winner is
                // returned alone; for example [ChangeForm, CuttingElementNotFound,
                // ChangedSystemName] becomes [CuttingElementNotFound]. Without any of the three,
                // every accumulated change is returned, duplicates included.
                if (!res.IsNullOrEmptyIList())
                {
                    if (res.Any(x => x == ElementChangeType.Delete))
                    {
                        res.RemoveAll(x => x != ElementChangeType.Delete);
                        return res;
                    }

                    if (res.Any(x => x == ElementChangeType.CuttingElementNotFound))
                    {
                        res.RemoveAll(x => x != ElementChangeType.CuttingElementNotFound);
                        return res;
                    }

                    if (res.Any(x => x == ElementChangeType.Unjoin))
                    {
                        res.RemoveAll(x => x != ElementChangeType.Unjoin);
                        return res;
                    }
                }
            }
        }
        else
            res.Add(ElementChangeType.Add);
        return res;
    }

    /// <summary>
    /// Temporarily unjoins the opening, maps each resulting piece to its stored XML sub-pair and
    /// runs the providers on it. Returns a single Unjoin as soon as any piece shows a real change,
    /// or an empty list otherwise.
    /// </summary>
    private List<ElementChangeType> AnalyzeJoindPairWithComparisionToImportedXml(ElementPair item)
    {

        var res = new List<ElementChangeType>();
        // An already open transaction is remembered by name, committed, and reopened at the end,
        // so the caller still finds a transaction running after this method's own one is done.
        var transactionIsStarted = _coCore.DocH.Transaction != null &&
                                   _coCore.DocH.Transaction.GetStatus() == TransactionStatus.Started;
        var startedTransactionName = transactionIsStarted ? _coCore.DocH.Transaction.GetName() : "";

        _coCore.DocH.CommitTransaction(false, false);

        var isStarted = _coCore.DocH.StartTransaction(
            CutOpeningMui.GetString("commandMepOpeningsRevision")
        );

        // All edits made by the temporary unjoin happen inside this sub-transaction and the
        // transaction started just above.
        _coCore.DocH.StartSubTransaction();

        try
        {
            // The host's cached datum info is evicted before the unjoin and again after
            // regeneration, so neither step uses an entry computed earlier.
            _coCore.BimParser.HostDatumInfoProviderCached.RemoveItem(item.HostElement.UniqueGuidByLinkInstance);
            var unjoinedPairs =
                _coCore.BimParser.OpeningUnjoinerTmp.Construct(new List<ElementPair> { item });
            if (!unjoinedPairs.IsNullOrEmptyIList())
            {
                _coCore.DocH.RegenerateDocument();
                _coCore.BimParser.HostDatumInfoProviderCached.RemoveItem(item.HostElement.UniqueGuidByLinkInstance);
                // The piece carrying the head pair's own GUID is dropped, so only the separated
                // sub-openings are compared.
                unjoinedPairs.RemoveAll(pair => pair.GUID == item.GUID);
                foreach (var unjoinedPair in unjoinedPairs)
                {
                    // Each piece is matched to a stored XML sub-pair, and if that sub-pair has
                    // sub-pairs of its own, the match is taken one level deeper. Pieces with no
                    // match are skipped.
                    var currentSubPair = item.SubElementPairsFromXml.Find(i => unjoinedPair.IsEqualOrSubOpening(i));
                    if (currentSubPair != null && !currentSubPair.SubElementPairs.IsNullOrEmptyIList())
                        currentSubPair = currentSubPair.SubElementPairs.Find(i => unjoinedPair.IsEqualOrSubOpening(i));
                    if (currentSubPair == null)
                        continue;
                    // Only the session state is saved and restored afterwards; the identity fields
                    // copied below stay on the XML sub-pair.
                    var st = currentSubPair?.PairStateTypeInSession ?? ElementChangeType.None;
                    if (currentSubPair != null)
                    {
                        // Marking the sub-pair TemporaryUnjoined and giving it the live piece's
                        // element and ids lets the providers read the current element through the
                        // stored pair.
                        currentSubPair.PairStateTypeInSession = ElementChangeType.TemporaryUnjoined;
                        currentSubPair.PairGuid = unjoinedPair.PairGuid;
                        currentSubPair.OriginalPair = unjoinedPair;
                        currentSubPair.oElement = unjoinedPair.oElement;
                        currentSubPair.GUID = unjoinedPair.GUID;
                        currentSubPair.Id = unjoinedPair.Id;
                    }
                    foreach (var changeProvider in _changesProviders)
                    {
                        // Dimension checks are skipped for a sub-pair whose state is Add, while
                        // every other provider still runs.
                        if ((currentSubPair.PairStateType != ElementChangeType.Add ||
                             changeProvider is not DimensionsChanges.DimensionsPairChangeProvider))
                        {
                            var provideResult = changeProvider.Provide(currentSubPair);
                            if (!provideResult.IsNullOrEmptyIList())
                            {
                                // Results holding only Add or None do not count as a change.
                                // Anything else marks the whole pair Unjoin and stops the checking
                                // of further providers and pieces.
                                if (provideResult.Any(change =>
                                        change != ElementChangeType.Add &&
                                        change != ElementChangeType.None))
                                {
                                    res.Add(ElementChangeType.Unjoin);
                                    break;
                                }
                            }
                        }
                    }

                    currentSubPair.PairStateTypeInSession = st;
                    if (res.Any(x => x == ElementChangeType.Unjoin))
                        break;
                }
            }
        }
        catch (Exception)
        {
        }

        // This point is also reached after an exception, which is caught and ignored, so the
        // transactions are always closed and the caller's transaction reopened. In that case res
        // holds whatever was found before the failure.
        _coCore.DocH.CommitSubTransaction(true, false);
        if (isStarted)
        {
            _coCore.DocH.CommitTransaction(true, false);
        }

        if (transactionIsStarted)
        {
            _coCore.DocH.StartTransaction(startedTransactionName);
        }
        return res;
    }

    #endregion

}
