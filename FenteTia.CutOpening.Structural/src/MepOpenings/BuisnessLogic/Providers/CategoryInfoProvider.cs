/*
 * Supplies CategoryInfo for a pair's cutting element, caching results by the element's
 * UniqueGuidByLinkInstance. CategoryInfoCachedProvider serves hits from its dictionary and sends
 * misses to CategoryInfoProvider, which builds the info from the element's oElement.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    public class CategoryInfoCachedProvider : IValueProvider<ElementPair, CategoryInfo>
    {
        private IValueProvider<ElementPair, CategoryInfo> _provider;

        /// <summary>
        /// A null result is stored but never served, so a key holding null is recomputed and
        /// overwritten on each call.
        /// </summary>
        private Dictionary<string, CategoryInfo> _cached = new Dictionary<string, CategoryInfo>();

        public CategoryInfoCachedProvider()
        {
            _provider = new CategoryInfoProvider();
        }

        public CategoryInfo Provide(ElementPair item)
        {
            // The key is taken from the cutting element only, so pairs that share a cutting
            // element share one cached entry.
            if (_cached.ContainsKey(item.CuttingElement.UniqueGuidByLinkInstance))
            {
                if(_cached[item.CuttingElement.UniqueGuidByLinkInstance] is not null)
                {
                    return _cached[item.CuttingElement.UniqueGuidByLinkInstance];
                }
            }

            var result = _provider?.Provide(item);

            _cached[item.CuttingElement.UniqueGuidByLinkInstance] = result;

            return result;

        }
    }

    public class CategoryInfoProvider : IValueProvider<ElementPair, CategoryInfo>
    {
        public CategoryInfo Provide(ElementPair item)
        {
            // Built fresh from the Revit element on each call; only the wrapper caches.
            return new CategoryInfo(item.CuttingElement.oElement);
        }
    }

}
