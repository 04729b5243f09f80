/*
 * Wraps another IHostDatumProvider and caches its results per host, keyed by
 * UniqueGuidByLinkInstance. A cached datum is returned only while its IsValid check passes.
 * Otherwise the inner provider is asked again and the new result replaces the entry. Null results
 * are never cached, so hosts that fail are recomputed on every call. RemoveItem drops one key and
 * ClearCache drops everything, so callers can invalidate entries when hosts change.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers
{
    public class CachedDatumProvider : IHostDatumProvider, IValueProvider<ElementPair, IHostDatumInfo>
    {
        private readonly IHostDatumProvider _datumProvider;
        private readonly Dictionary<string, IHostDatumInfo> _cached = new Dictionary<string, IHostDatumInfo>();

        public CachedDatumProvider(IHostDatumProvider datumProvider)
        {
           _datumProvider = datumProvider;
        }



        public IHostDatumInfo Provide(ElementPair item)
        {
            if(item?.HostElement?.oElement != null)
            {
                IHostDatumInfo hostDatumInfo = null;
                // An entry that exists but fails IsValid falls through to a recompute. If that
                // recompute returns null, the old invalid entry stays in the dictionary and null
                // is returned.
                if(_cached.ContainsKey(item.HostElement.UniqueGuidByLinkInstance) && _cached[item.HostElement.UniqueGuidByLinkInstance] != null)
                {
                    hostDatumInfo = _cached[item.HostElement.UniqueGuidByLinkInstance];

                    if(hostDatumInfo.IsValid())
                    {
                        return hostDatumInfo;
                    }
                }

                // A null inner provider behaves like a provider that always returns null.
                hostDatumInfo = _datumProvider?.Provide(item);

                if(hostDatumInfo != null)
                {
                    _cached[item.HostElement.UniqueGuidByLinkInstance] = hostDatumInfo;
                    return hostDatumInfo;
                }

                
            }
            return null;
        }

        public void ClearCache()
        {
            _cached?.Clear();
        }

        /// <summary>
        /// The guid must use the same UniqueGuidByLinkInstance form as the cache keys, or nothing
        /// is removed. An unknown key does nothing.
        /// </summary>
        public void RemoveItem(string guid)
        {
            try
            {
                if (_cached != null && _cached.ContainsKey(guid))
                {
                    _cached.Remove(guid);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
