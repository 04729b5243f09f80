/*
 * Caches parameter values per element so each parameter is read from an element at most once until
 * ClearCache is called. Collect takes the element's cached dictionary (keyed by parameter Uid),
 * reads only the requested parameters it lacks, and stores the dictionary back in the cache. It
 * also assigns that same dictionary to the item as its ParameterValues. Any exception from the
 * outer steps is swallowed, and the item is returned either way.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using System.Collections.Generic;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CollectionExtensions;

namespace FenteTia.CutOpening.UI.ViewModels.BimProperties;

public class ParameterValuesCollector
{
        private Dictionary<string, Dictionary<string, object>> _cache = new ();
    
        public BimElementDisplayModel Collect(BimElementDisplayModel item, List<IParamInfo> parameters)
        {
            try
            {
                if (!_cache.TryGetValue(item.Id, out var readParams))
                {
                    readParams = new Dictionary<string, object>();
                }

                // Only parameters not yet in the dictionary are read. With parameters A and B
                // requested and A already cached, only B is read.
                var nonReadParams = parameters
                    .FindAll(param => !readParams.ContainsKey(param.Uid));

                if (nonReadParams.IsNotEmpty())
                {
                    foreach (var param in nonReadParams)
                    {
                        try
                        {
                            readParams[param.Uid] = param[item.Value, 
                                true, 
                                true,
                                param is ParamInfoCustomEnum];
                        }
                        catch (Exception e)
                        {
                            // A failed read is stored as null, so the key counts as read and is
                            // not retried until ClearCache.
                            readParams[param.Uid] = null;
                        }
                    }
                }

                _cache[item.Id] = readParams;
                // The item and the cache hold the same dictionary instance, so later Collect calls
                // for this Id add to the item's values too.
                item.ParameterValues = readParams;
            }
            catch (Exception e)
            {
                //nothing
            }
            return item;
        }

        public void ClearCache()
        {
            _cache.Clear();
        }
}
