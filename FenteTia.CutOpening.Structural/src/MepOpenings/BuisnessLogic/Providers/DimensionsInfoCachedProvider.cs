/*
 * Supplies DimensionsInfo for a cutting element by asking an inner DimensionsInfoProvider, built
 * from the same core manager, and keeping each answer under the element's
 * UniqueGuidByLinkInstance. The pair overload unwraps the cutting element and calls the element
 * overload. Any exception in the lookup or the computation is swallowed, and the caller gets null.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.DimensionsInfoProviders;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using System;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    /// <summary>
    /// Caches dimensions per UniqueGuidByLinkInstance; null results are recomputed on each call.
    /// </summary>
    public class DimensionsInfoCachedProvider : IDimensionsInfoProvider
    {
        private CoBimCoreManager _coCore;

        private DimensionsInfoProvider _provider;

        /// <summary>
        /// Holds one entry per key for the life of this instance, and nothing here removes entries;
        /// a recomputation for the same key overwrites the stored value.
        /// </summary>
        private Dictionary<string, DimensionsInfo> _cached = new Dictionary<string, DimensionsInfo>();

        public DimensionsInfoCachedProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
            _provider = new DimensionsInfoProvider(coCore);
        }

        /// <summary>
        /// A null pair or cutting element yields null rather than an exception.
        /// </summary>
        public DimensionsInfo Provide(ElementPair item)
        {
            return Provide(item?.CuttingElement);
        }

        public DimensionsInfo Provide(CuttingElement ce)
        {
            DimensionsInfo result = null;
            try
            {
                if (ce is not null)
                {
                    // Checking ContainsKey before indexing avoids KeyNotFoundException on a first
                    // request; a stored null falls through to recompute.
                    if (_cached.ContainsKey(ce.UniqueGuidByLinkInstance))
                    {
                        if (_cached[ce.UniqueGuidByLinkInstance] is not null)
                        {
                            return _cached[ce.UniqueGuidByLinkInstance];
                        }
                    }

                    // Always true here; result is only assigned in this branch.
                    if (result is null)
                    {
                        result = _provider?.Provide(ce);

                        // The result is stored even when it is null; a null
                        // UniqueGuidByLinkInstance makes the dictionary throw
                        // ArgumentNullException, which the catch absorbs, so the method returns
                        // null.
                        _cached[ce.UniqueGuidByLinkInstance] = result;
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return result;
        }
    }
}
