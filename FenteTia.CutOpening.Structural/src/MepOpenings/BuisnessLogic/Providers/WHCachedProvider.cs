/*
 * Memoizes width and height vectors computed by an inner WHProvider for the life of this instance,
 * keyed by the cutting element's UniqueGuidByLinkInstance. A stored null counts as a miss, so
 * failed lookups are retried on each call.
 */
using System.Collections.Generic;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Models.Pair;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Caches width/height vectors per cutting element's unique id within its link instance; null
    /// results are recomputed.
    /// </summary>
    public class WHCachedProvider : IWHProvider
    {
        IWHProvider _provider;
        CoBimCoreManager _docH;

        private Dictionary<string, MepCurveWHVectors> _cached = new Dictionary<string, MepCurveWHVectors>();

        public WHCachedProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _provider = new WHProvider(_docH);
        }

        public MepCurveWHVectors Provide(ElementPair item)
        {
            // A key that holds null falls through to a recompute instead of returning the cached
            // null.
            if(_cached.ContainsKey(item.CuttingElement.UniqueGuidByLinkInstance) && _cached[item.CuttingElement.UniqueGuidByLinkInstance] != null)
            {
                return _cached[item.CuttingElement.UniqueGuidByLinkInstance];
            }
            MepCurveWHVectors result = _provider?.Provide(item);
            // Indexer assignment overwrites an existing entry, including a null one, instead of
            // throwing on a duplicate key.
            _cached[item.CuttingElement.UniqueGuidByLinkInstance] = result;
            return result;
        }
    }
}
