/*
 * Collects parameter descriptions for Revit categories and derives several lists from them: the
 * parameters available for the current categories, those common to every one of them, and one
 * combined sorted list. CollectAvailableParameters drives the process. It clears the combined
 * list, asks the provider about categories not yet cached, copies the cached entries for the
 * requested categories into the available map, and then rebuilds the common list. Custom
 * calculated parameters are generated once, in the constructor. Any provider result equal to a
 * custom parameter is bound to that custom parameter and removed from its category. The custom
 * parameters are then added to both the common and combined lists.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.CutOpening.BL.CustomParametes;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CollectionExtensions;
using FenteTia.Utilities.Comparers;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Controllers
{
    public class ParametersManager
    {
        #region Properties
        private DocumentContainer _docH { get; set; }
        private IParamInfosByCategoriesProvider _paramInfosByCategoriesProvider;
        /// <summary>
        /// Per-category cache keyed by category id; the methods shown only add to it, so a category
        /// is queried once per manager.
        /// </summary>
        public Dictionary<long, IEnumerable<IParamInfo>> AllParametersByCategories
        {
            get => _allParametersByCategories;
            set => _allParametersByCategories = value;
        }

        /// <summary>
        /// Built lazily whenever the backing list is empty. The available parameters are flattened,
        /// made distinct, sorted by name in natural order, grouped by built-in id and merged with
        /// the alternative custom parameters. The custom parameters are then appended, unsorted, at
        /// the end.
        /// </summary>
        public List<IParamInfo> AllParameters
        {
            get
            {
                if (_allParameters.IsNullOrEmptyIList())
                {
                    _allParameters = AvailableParametersByCategories?.SelectMany(x => x.Value).Distinct()
                        .OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).GroupParamsByDifferentBuiltInId();
                    _allParameters = _allParameters.CombineByOriginalBuiltInParameterId(AlternativeCustomParameters);
                    _allParameters.AddRange(CustomParameters);
                }
                return _allParameters;
            }
        }
        public Dictionary<long, IEnumerable<IParamInfo>> AvailableParametersByCategories
        {
            get => _availableParametersByCategories;
            set => _availableParametersByCategories = value;
        }

        public List<IParamInfo> CommonParameters
        {
            get => _commonParameters;
            set => _commonParameters = value;
        }

        public List<IParamInfo> CustomParameters { get; set; }
        public List<IParamInfoCustom> AlternativeCustomParameters { get; set; }
        /// <summary>
        /// Recomputed on every read, which also triggers the lazy build of AllParameters; keeps
        /// parameters whose uid matches an approval uid directly or through an alternative uid.
        /// </summary>
        public List<IParamInfo> ApprovalParameters =>
            AllParameters.FindAll(p => AdditionalCalculatedParametersProvider.GetApprovalParametersUids().Any(p.SameOrAlternativeUid));

        private Dictionary<long, IEnumerable<IParamInfo>> _allParametersByCategories = new Dictionary<long, IEnumerable<IParamInfo>>();
        /// <summary>
        /// Backing list for AllParameters; an empty list means it must be rebuilt on the next read.
        /// </summary>
        public List<IParamInfo> _allParameters = new List<IParamInfo>();
        private Dictionary<long, IEnumerable<IParamInfo>> _availableParametersByCategories = new Dictionary<long, IEnumerable<IParamInfo>>();
        private List<IParamInfo> _commonParameters = new List<IParamInfo>();
        #endregion
        public ParametersManager(DocumentContainer docH)
        {
            _docH = docH;
            _paramInfosByCategoriesProvider = ParamInfosByCategoriesProvider
                .CreateDefault(_docH)
                .SetFamilyParamsProvider(new EmptyElementParametersProvider());
            // Generated once per manager; AssignActualParametersForCustom later changes these same
            // custom instances.
            CustomParameters = AdditionalCalculatedParametersProvider.GenerateCustomParameters(_docH).ToList();
            AlternativeCustomParameters =  AdditionalCalculatedParametersProvider.GenerateAlternativeParameters(_docH).ToList();
        }

        public void CollectAvailableParameters(Category category)
        {
            CollectAvailableParameters(new List<Category> { category });
        }

        public void CollectAvailableParameters(IEnumerable<Category> categories)
        {
            // Emptying the list forces AllParameters to rebuild from the new selection the next
            // time it is read.
            _allParameters.Clear();

            CollectParameters(categories);

            // The available map holds exactly the requested categories that have cached
            // parameters. Repeated categories are added once, and categories for which the
            // provider returned nothing get no entry.
            _availableParametersByCategories.Clear();

            foreach (var category in categories)
            {
                if (_allParametersByCategories.ContainsKey(category.Id.IntOrLong()) &&
                    !_availableParametersByCategories.ContainsKey(category.Id.IntOrLong()))
                {
                    _availableParametersByCategories.Add(category.Id.IntOrLong(), _allParametersByCategories[category.Id.IntOrLong()]);
                }
            }

            // Must run after the available map is filled, because the common list is derived from
            // it.
            CollectCommonParameters();
        }

        private void CollectParameters(IEnumerable<Category> categories)
        {
            foreach (var category in categories)
            {
                // Already-cached categories are skipped, and the category id is cast directly to
                // BuiltInCategory for the provider.
                if (!_allParametersByCategories.ContainsKey(category.Id.IntOrLong()))
                {
                    var paramsToGo = _paramInfosByCategoriesProvider.Provide(new List<BuiltInCategory>() { (BuiltInCategory)category.Id.IntOrLong() }).ToList();

                    // An empty result is not stored, so the provider will be asked about that
                    // category again on the next call.
                    if (paramsToGo.IsNotEmpty())
                    {
                        // Provider parameters equal to a custom parameter give the custom one its
                        // actual parameter info and are removed from the category list, so they
                        // are not listed twice.
                        var actualCustomParameters = paramsToGo.FindAll(p => CustomParameters.Any(cp => cp.Equals(p)));
                        if (actualCustomParameters.IsNotEmpty())
                        {
                            AssignActualParametersForCustom(actualCustomParameters);
                            paramsToGo = paramsToGo.FindAll(cp => !actualCustomParameters.Any(x => x.Equals(cp)));
                        }
                        _allParametersByCategories.Add(category.Id.IntOrLong(), paramsToGo.ToList());
                    }
                }
            }
        }

        private void AssignActualParametersForCustom(IEnumerable<IParamInfo> actualCustomParameters)
        {
            foreach (var p in actualCustomParameters)
            {
                // Only custom parameters that implement IParamInfoCustom can receive an actual
                // parameter; any others are skipped.
                if (CustomParameters.Find(cp => cp.Equals(p)) is IParamInfoCustom customP)
                {
                    customP.SetActualParamInfo(p);
                }
            }
        }

        /// <summary>
        /// Custom parameters come first, followed, in first-seen order and without duplicates, by
        /// each parameter found in every available category. For example, categories {x, y} and {y,
        /// z} add only y; with no available categories, only the custom parameters remain.
        /// </summary>
        private void CollectCommonParameters()
        {
            _commonParameters.Clear();
            _commonParameters.AddRange(CustomParameters);
            foreach (var availableCategory in _availableParametersByCategories)
            {
                var parameters = availableCategory.Value;
                foreach (var param in parameters)
                {
                    if (_commonParameters.All(p => !p.Equals(param)) && 
                        _availableParametersByCategories.All(x => x.Value.Any(parameter => param.Equals(parameter))))
                    {
                        _commonParameters.Add(param);
                    }
                }
            }
        }
    }
}
