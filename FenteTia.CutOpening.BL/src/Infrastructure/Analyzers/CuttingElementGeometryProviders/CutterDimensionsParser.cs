/*
 * Picks size information for a cutting element from a set of rules and caches it by cutter UID.
 * The constructor finds every concrete ICutterDimensionsRule in this assembly by reflection. It
 * gives each one a shared GeometricalByBasisXYZParsingRule as its AdditionalRule, plus the master
 * element parser. It then appends that basis rule last, so it is tried after all the others.
 * Construct walks the rules in list order and keeps the first non-null result, and ClearCache
 * empties this cache and each rule's own.
 */
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders.Rules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.CuttingElementGeometryProviders
{
    public class CutterDimensionsParser
    {
        private readonly DocumentContainer _docH;
        private readonly MasterElementParsingController _masterElementParser;
        /// <summary>
        /// Keyed by Cutter.UID. Only non-null rule results are stored, so a lookup that ends in the
        /// default is tried again on the next call.
        /// </summary>
        private Dictionary<string, ICutterSizeInformation> _cache = new Dictionary<string, ICutterSizeInformation>();

        private List<ICutterDimensionsRule> _rules;

        public CutterDimensionsParser(DocumentContainer docH, MasterElementParsingController masterElementParser)
        {
            _docH = docH;
            _masterElementParser = masterElementParser;

            var ruleType = typeof(ICutterDimensionsRule);
            // Activator.CreateInstance needs a parameterless constructor on each type found. The
            // basis rule is left out here so that one instance is built below and shared.
            _rules = GetType()
                .Assembly.GetTypes()
                .Where(p => ruleType.IsAssignableFrom(p) && !p.IsInterface && p != typeof(GeometricalByBasisXYZParsingRule))
                .Select(r => Activator.CreateInstance(r) as ICutterDimensionsRule)
                .ToList();
      
            var basisBy = new GeometricalByBasisXYZParsingRule()
            {
                MasterElementParser = masterElementParser
            };
            
            
            foreach (var rule in _rules)
            {
                rule.AdditionalRule = basisBy;
                rule.MasterElementParser = masterElementParser;
            }

            // Added only after the loop, so the basis rule never gets itself as AdditionalRule and
            // is the last rule tried.
            _rules.Add(basisBy);
        }

        public ICutterSizeInformation Construct(IInterferenceResult item)
        {
            try
            {
                //1) - - - Validate cache - - - 
                if (_cache.ContainsKey(item.Cutter.UID))
                {
                    return _cache[item.Cutter.UID];
                }

                //2) - - - Parse each cutting element - - -  
                foreach (var rule in _rules)
                {
                    var predicate = rule.Predicate(item);

                    if (predicate == false)
                    {
                        continue;
                    }

                    var dimensions = rule.Construct(item);
                    // A rule that returns InvalidCutterSizeInformation is still non-null, so it
                    // also ends the search and is cached.
                    if (dimensions != null)
                    {
                        _cache[item.Cutter.UID] = dimensions;
                        return dimensions;
                    }
                }
            }
            catch (Exception e)
            {
                // After an exception nothing is cached, and the default below is returned.
                Logger.WriteLine(System.Reflection.MethodBase.GetCurrentMethod(), e, item);
            }

            //3) - - - Default - - -
            return new InvalidCutterSizeInformation();
        }

        public void ClearCache()
        {
            _cache.Clear();

            _rules?.ForEach(x => x.ClearCache());
        }
    }
}
