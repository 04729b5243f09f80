/*
 * Carries a pair together with either one cutting element or a list of them. The cached provider
 * stores location curves by the single cutting element's UniqueGuidByLinkInstance, delegating
 * misses to LocationCurveProvider.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Each constructor fills only one of Ce and CuttingElements and leaves the other null. The
    /// location curve providers read Ce; the fitting host datum provider reads CuttingElements.
    /// </summary>
    public class ElementPairAndCuttingElement
    {
        public ElementPair Pair { get; private set; }
        public CuttingElement Ce { get; private set; }
        public List<CuttingElement> CuttingElements { get; private set; }
        public ElementPairAndCuttingElement(ElementPair pair, CuttingElement ce)
        {
            Pair = pair;
            Ce = ce;
        }
        public ElementPairAndCuttingElement(ElementPair pair, List<CuttingElement> cuttingElements)
        {
            Pair = pair;
            CuttingElements = cuttingElements;
        }
    }

    public class LocationCurveCachedProvider : ILocationCurveProvider
    {
        private ILocationCurveProvider _provider;
        /// <summary>
        /// Keyed by UniqueGuidByLinkInstance of Ce only, so two items with the same element but
        /// different pairs get the first curve computed.
        /// </summary>
        private Dictionary<string, Curve> _cached = new Dictionary<string, Curve>();

        public LocationCurveCachedProvider(CoBimCoreManager coCore)
        {
            _provider = new LocationCurveProvider(coCore);
        }

        public Curve Provide(ElementPairAndCuttingElement item)
        {
            // A cached null counts as a miss, so a failed lookup is retried on every call.
            if(_cached.ContainsKey(item.Ce.UniqueGuidByLinkInstance) && _cached[item.Ce.UniqueGuidByLinkInstance] != null)
            {
                return _cached[item.Ce.UniqueGuidByLinkInstance];
            }
            Curve result = _provider?.Provide(item);
            // The entry is overwritten on each miss, including with null.
            _cached[item.Ce.UniqueGuidByLinkInstance] = result;
            return result;
        }
    }
}
