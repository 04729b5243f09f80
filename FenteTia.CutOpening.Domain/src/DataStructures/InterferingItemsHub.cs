using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CollectionExtensions;

namespace FenteTia.CutOpening.Domain.DataStructures
{
    /// <summary>
    /// Results grouped by category, then subgroup. Add keeps both levels ordered by enum value, so
    /// enumeration follows that order rather than insertion order.
    /// </summary>
    public class InterferingItemsHub
    {
        private List<AnalysisCategory> _recheckableParsingCategories = new List<AnalysisCategory>()
        {
            AnalysisCategory.MissingConfiguration,
            AnalysisCategory.RejectedByConfiguration,
            AnalysisCategory.NewOpening
        };

        public List<AnalysisCategory> RecheckableParsingCategories => _recheckableParsingCategories;

        private List<AnalysisCategory> _existingItemsCategories = new List<AnalysisCategory>()
        {
            AnalysisCategory.CreatedOpening,
            AnalysisCategory.AlteredOpening,
            AnalysisCategory.AlteredInvalidOpening,
            AnalysisCategory.ReinsertRequired,
        };

        /// <summary>
        /// Diccionario principal de interferencias. Tiene como clave la categoría de análisis y como valor otro diccionario, en el que
        /// la clave es la subcategoría de análisis y el valor son todas interferencias con los mismos parámetros que dependen de ambas claves
        /// </summary>
        private Dictionary<AnalysisCategory, Dictionary<AnalysisSubgroup, List<IInterferenceResult>>> _interferingItems = new Dictionary<AnalysisCategory, Dictionary<AnalysisSubgroup, List<IInterferenceResult>>>();

        /// <summary>
        /// Atajo para acceder a los elementos por su categoría de análisis
        /// </summary>
        /// <param name="category"></param>
        public Dictionary<AnalysisSubgroup, List<IInterferenceResult>> this[AnalysisCategory category]
        {
            // A missing category yields a new detached dictionary, so changes to it are not stored
            // in the hub; use the setter or Add to store data.
            get => _interferingItems.ContainsKey(category) ? _interferingItems[category] : new Dictionary<AnalysisSubgroup, List<IInterferenceResult>>();
            set => _interferingItems[category] = value;
        }


        /// <summary>
        /// Atajo para acceder a los resultados de interferencias por categoría y subcategoría
        /// </summary>
        /// <param name="category"></param>
        /// <param name="subgroup"></param>
        /// <returns></returns>
        public List<IInterferenceResult> this[AnalysisCategory category, AnalysisSubgroup subgroup]
        {
            // Missing keys or a null list yield a new detached list, so adding to the returned
            // list stores nothing unless the category and subgroup already hold a list.
            get => _interferingItems.ContainsKey(category) && _interferingItems[category].ContainsKey(subgroup) 
                    ? _interferingItems[category][subgroup] ?? new List<IInterferenceResult>() : new List<IInterferenceResult>();
            set
            {
                if (!_interferingItems.ContainsKey(category))
                {
                    _interferingItems.Add(category, new Dictionary<AnalysisSubgroup, List<IInterferenceResult>>());
                }

                if (!_interferingItems[category].ContainsKey(subgroup))
                    _interferingItems[category].Add(subgroup, value);
                else
                    _interferingItems[category][subgroup] = value;
            }
        }


        /// <summary>
        /// Obtiene todos los resultados de interferencias disponibles
        /// </summary>
        /// <returns></returns>
        public Dictionary<AnalysisCategory, Dictionary<AnalysisSubgroup, List<IInterferenceResult>>> GetInterferingItems()
        {
            return _interferingItems;
        }

        /// <summary>
        /// Fija todos los resultados de interferencias disponibles
        /// </summary>
        /// <param name="items"></param>
        public void SetInterferingItems(Dictionary<AnalysisCategory, Dictionary<AnalysisSubgroup, List<IInterferenceResult>>> items)
        {
            // The passed dictionary is kept by reference, so later changes through the hub also
            // change the caller's dictionary. Ordering is not reapplied here.
            _interferingItems = items;
        }

        public List<IInterferenceResult> AllInterferencePairs()
        {
            var all = new List<IInterferenceResult>();

            // A null check is needed because SetInterferingItems can store null. The other members
            // would throw in that case.
            if (_interferingItems is not null)
            {
                foreach (var category in _interferingItems)
                {
                    foreach (var subgroup in category.Value)
                    {
                        all.AddRange(subgroup.Value);
                    }
                }
            }

            return all;
        }

        public void Add(IInterferenceResult pair)
        {
            Add(pair.AnalysisResult, pair);
        }

        public void Add(List<IInterferenceResult> pairs)
        {
            // A null list is ignored. Each pair is filed under its own AnalysisResult category and
            // subgroup.
            pairs?.ForEach(pair => Add(pair.AnalysisResult, pair));
        }


        /// <summary>
        /// Agrega elementos nuevos en los diccionarios recursivos con una sola referencia a su resultado de análisis correspondiente
        /// y su resultado de intereferencia correspondiente
        /// </summary>
        /// <param name="analysisResult"></param>
        /// <param name="pair"></param>
        public void Add(AnalysisResult analysisResult, IInterferenceResult pair)
        {
            // Both the category and the subgroup entry are created on first use, so duplicate
            // pairs are kept, not merged.
            if (!_interferingItems.ContainsKey(analysisResult.Category))
            {
                /// Agrega un nuevo diccionario bajo una categoria si no existe.
                _interferingItems.Add(analysisResult.Category, new Dictionary<AnalysisSubgroup, List<IInterferenceResult>>());
            }

            if (_interferingItems[analysisResult.Category].ContainsKey(analysisResult.Subgroup))
            {
                _interferingItems[analysisResult.Category][analysisResult.Subgroup].Add(pair);
            }
            else
            {
                _interferingItems[analysisResult.Category].Add(analysisResult.Subgroup, new List<IInterferenceResult>() { pair });
            }

            // Ordena "_interferingItems[analysisResult.Category]" por el valor enum Key.
            _interferingItems[analysisResult.Category] = _interferingItems[analysisResult.Category]
                .OrderBy(x => (int)x.Key).ToDictionary(k => k.Key, kv => kv.Value);

            // Both dictionaries are rebuilt on every call so that enumeration follows the enum's
            // integer order. Adding n items costs n re-sorts.
            _interferingItems = _interferingItems.OrderBy(x => (int)x.Key).ToDictionary(k => k.Key, kv => kv.Value);

        }

        /// <summary>
        /// Obtiene y remueve todos de los diccionarios recursivos todos los resultados de interferencia de 
        /// las categorias indicadas, y los regresa en una lista plana.
        /// </summary>
        /// <param name="categories"></param>
        public List<IInterferenceResult> GetAndRemoveCategoryElements(List<AnalysisCategory> categories)
        {
            var items = new List<IInterferenceResult>();
            foreach (var cat in categories)
            {
                if (_interferingItems.ContainsKey(cat))
                {
                    // The category is read before it is removed. The indexer returns the stored
                    // dictionary because the key is known to exist.
                    foreach (var subgroup in this[cat])
                    {
                        items.AddRange(subgroup.Value);
                    }

                    // Categories that are not present are skipped. A duplicate category in the
                    // input adds its items only once, because the first pass removes it.
                    _interferingItems.Remove(cat);
                }
            }

            return items;
        }


        /// <summary>
        /// Determina si se detecto alguna categoria reverificable (apertura faltante, rechazada por configuracion o nueva)
        /// </summary>
        /// <returns></returns>
        public bool AnyValidForConfigurationAnalysis()
        {
            // True as soon as a recheckable category key exists, even if all its subgroup lists
            // are empty. IsNotEmpty checks the content instead.
            return _interferingItems.Any(x => RecheckableParsingCategories.Contains(x.Key));
        }


        public void Remove(AnalysisCategory category)
        {
            if (_interferingItems.ContainsKey(category))
            {
                _interferingItems.Remove(category);
            }
        }

        public void Remove(IEnumerable<IInterferenceResult> items)
        {
            var allOpenings = AllInterferencePairs();
            // Results are matched by InternalUid, either against the item itself or against any
            // component from item.GetAll(). Removing a joined item therefore also drops the
            // separate entries of its components.
            allOpenings.RemoveAll(x => items.Any(item => x.InternalUid == item.InternalUid || item.GetAll().Any(component => x.InternalUid == component.InternalUid)));
            // Rebuilding through Add re-files every remaining result under its current
            // AnalysisResult. A result whose category was changed therefore moves to its new
            // group.
            FillHub(allOpenings);
        }

        public void Remove(IInterferenceResult item)
        {
            var allOpenings = AllInterferencePairs();
            allOpenings.RemoveAll(x => x.InternalUid == item.InternalUid);
            FillHub(allOpenings);
        }


        private void FillHub(List<IInterferenceResult> allOpenings)
        {
            // Clear empties the stored dictionary in place, so a dictionary passed to
            // SetInterferingItems is emptied as well.
            _interferingItems.Clear();
            allOpenings.ForEach(x => Add(x.AnalysisResult, x));
        }

        public bool IsNotEmpty()
        {
            return _interferingItems.Any(x => x.Value.Any(y => y.Value.Any()));
        }

        /// <summary>
        /// Determina si se detecto algún elemento que ya pertenece al BIM
        /// </summary>
        /// <returns></returns>
        public bool AnyInserted()
        {
            // IsNotEmpty comes from the collection extensions. An empty subgroup list does not
            // count as inserted.
            return _existingItemsCategories.Any(cat => this[cat].Any(x => x.Value.IsNotEmpty()));
        }

        /// <summary>
        /// Remueve solo los elementos que ya pertenecen al BIM
        /// </summary>
        public void RemoveAnyInserted()
        {
            foreach (var cat in _existingItemsCategories)
            {
                Remove(cat);
            }
        }


        /// <summary>
        /// Remueve elementos que ya pertenecen al BIM o que son resultado de una importacion (confirmados o por confirmar)
        /// </summary>
        public void RemoveAnyImport()
        {
            // Existing model items are removed first, then every import category, whether
            // confirmed or pending.
            RemoveAnyInserted();
            Remove(AnalysisCategory.ImportWithChanges);
            Remove(AnalysisCategory.ImportNewOpening);
            Remove(AnalysisCategory.ImportIsJoinedOpening);
            Remove(AnalysisCategory.ImportIsSubItemOpening);
            Remove(AnalysisCategory.InvalidImportElement);
        }


        /// <summary>
        /// Limpia todos los elementos de este artefacto
        /// </summary>
        public void ClearAll()
        {
            _interferingItems.Clear();
        }
    }
 
}
