/*
 * Runs a list of opening updaters in order against one pair and merges their results. Each
 * non-null result replaces the working pair, so later updaters see any pair an earlier one
 * replaced, such as a reinserted opening. If every result is Updated, the last one is returned
 * with its pair state cleared. Otherwise the remaining changes are detected again and stored as
 * the pair's state.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.Models.Pair;
using Common.ValueProviders.Interfaces;
using Utilities;

public class OpeningUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _docH;
    private IPairChangesProvider _pairChangesProvider;
    private IValueProvider<List<ElementChangeType>, ElementChangeType> _mainChangeDefiner;
    private List<IValueProvider<ElementPair, IOpeningUpdateResult>> _changeUpdaters;
    public OpeningUpdater(CoBimCoreManager docH, IPairChangesProvider pairChangesProvider,
        IValueProvider<List<ElementChangeType>, ElementChangeType> mainChangeDefiner,
        List<IValueProvider<ElementPair, IOpeningUpdateResult>> changeUpdaters)
    {
        this._docH = docH;
        this._pairChangesProvider = pairChangesProvider;
        _mainChangeDefiner = mainChangeDefiner;
        _changeUpdaters = changeUpdaters;
    }

    public IOpeningUpdateResult Provide(ElementPair item)
    {
        if (item != null && !CollectionUtils.IsNullOrEmptyIList(this._changeUpdaters))
        {
            var res = new List<IOpeningUpdateResult>();
            foreach (var changeUpdater in this._changeUpdaters)
            {
                var result = changeUpdater.Provide(item);
                // Null means the updater found nothing to do, and it is left out of the merged
                // result.
                if (result != null)
                {
                    item = result.Pair;
                    res.Add(result);
                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(res))
            {


                if (res.All(x => x.UpdateResult == ElementChangeTypeResult.Updated))
                {
                    // A pair marked Delete keeps that state; any other pair becomes None, since
                    // all its changes were applied.
                    if (res.LastOrDefault().Pair.PairStateType != ElementChangeType.Delete)
                    {
                        res.LastOrDefault().Pair.PairStateType = ElementChangeType.None;
                    }

                    return res.LastOrDefault();

                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(res))
            {
                if (res.Any(x => x.UpdateResult != ElementChangeTypeResult.Updated))
                {
                    // Changes are detected again on the latest pair, and the main change picked
                    // from them becomes its state; the returned result carries only the pair. With
                    // no changes left, null is returned.
                    var pairState = this._pairChangesProvider.Provide(item);
                    if (!CollectionUtils.IsNullOrEmptyIList(pairState))
                    {
                        item.PairStateType = this._mainChangeDefiner.Provide(pairState);

                        return new OpeningUpdateResult { Pair = item };
                    }
                }
            }
        }

        return null;
    }
}
