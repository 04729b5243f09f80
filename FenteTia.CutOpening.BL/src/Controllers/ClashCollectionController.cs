/*
 * Gathers and stores the clash-search setup: which host, cutting and opening categories take part,
 * which documents are searched, and the common clash settings. The constructor only builds the two
 * repositories. Init must run before anything else, because it loads the stored settings and
 * category configuration and derives the category and document models from the open documents. The
 * UI can then read or replace those models through the getters and setters, and Save writes the
 * selected category ids back through the repositories. Document selections live only in memory and
 * are not part of what Save persists.
 */
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.Categories;
using FenteTia.BimCore.Models.Documents;
using FenteTia.BimCore.Services.Categories;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.Repos;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.ElementExtentions;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Utilities.Extensions;
using System.Collections.Generic;
using System.Linq;
using FenteTia.ElementUtils.ExtensionMethods;

namespace FenteTia.CutOpening.BL.Controllers
{
    public class ClashCollectionController
    {
        /// <summary>
        /// Source of the categories and documents that Init collects; it is fixed at construction.
        /// </summary>
        private readonly DocumentContainer _docH;
        private IRepository<InterferenceCategoriesConfiguration>? _interferenceCategoriesRepository;
        private IRepository<ClashCommonSettings>? _clashCommonSettingsRepository;
        /// <summary>
        /// Persisted lists of host and cutting category ids. Init sets them as the initial
        /// selection, and Save overwrites them.
        /// </summary>
        private InterferenceCategoriesConfiguration? _configuration;
        private List<Category>? _openings;
        private CategoriesModel? _cutting;
        private CategoriesModel? _host;
        //documents
        private DocumentsInfoModel? _cuttingDocuments;
        private DocumentsInfoModel? _hostDocuments;
        private ClashCommonSettings? _clashCommonSettings;
        public ClashCollectionController(DocumentContainer docH)
        {
            _docH = docH;
            _interferenceCategoriesRepository = InterferenceCategoriesRepository.ConstructRepository();
            _clashCommonSettingsRepository = ClashCommonSettingsRepository.ConstructRepository();
        }
        public ClashCollectionController Init()
        {
            // Loads both stored objects first, because the selection filters below read
            // _configuration.
            _clashCommonSettings = _clashCommonSettingsRepository.Load();
            _configuration = _interferenceCategoriesRepository.Load();
            // Opening categories are passed as long ids, cast from the built-in category enum. The
            // host and cutting lists below go to CollectCategories without that cast.
            _openings = _docH.CollectCategories(
                SupportedCategoriesUtils.SupportedMepOpeningCategories
                .Select(bic => (long)bic).ToList());
            var hostCategories = _docH.CollectCategories(
                SupportedCategoriesUtils.SupportedHostCategories.ToList());
            // Available holds every host category found in the documents, and Selected holds only
            // those whose integer id is in the stored list. For example, if the stored list holds
            // the ids of walls and floors but only walls occur, only walls start selected. Stored
            // ids with no matching category are ignored and disappear on the next Save.
            _host = new CategoriesModel()
                .SetAvailable(hostCategories)
                .SetSelected(hostCategories
                .FindAll(c => _configuration.HostCategories.Any(hc => hc == c.Id.GetInt())));
            var cuttingCategories = _docH.CollectCategories(
                SupportedCategoriesUtils.SupportedCuttingCategories.ToList());
            _cutting = new CategoriesModel()
                .SetAvailable(cuttingCategories)
                .SetSelected(cuttingCategories
                .FindAll(c => _configuration.CuttingCategories.Any(hc => hc == c.Id.GetInt())));
            //documents
            _cuttingDocuments = new DocumentsInfoModel()
                .SetAvailable(_docH.AllDocumentsInfo.ToList())
                .SetSelected(_docH.AllDocumentsInfo.ToList());
            _hostDocuments = new DocumentsInfoModel()
                .SetAvailable(_docH.AllDocumentsInfo.ToList())
                .SetSelected(_docH.AllDocumentsInfo.ToList());
            return this;
        }
        public List<Category>? GetOpenings()
            => _openings;
        public CategoriesModel? GetHost()
            => _host;
        public void SetHost(CategoriesModel? host)
        {
            _host = host;
        }
        public CategoriesModel? GetCutting()
            => _cutting;
        public void SetCutting(CategoriesModel? cutting)
        {
            _cutting = cutting;
        }
        /// <summary>
        /// Requires Init, or non-null models from the setters, since _configuration, _cutting and
        /// _host are dereferenced without checks. Only the currently selected ids are written, so a
        /// deselected category drops out of the stored configuration.
        /// </summary>
        public void Save()
        {
            _configuration.CuttingCategories = _cutting.GetSelected().Select(x => x.Id.GetInt()).ToList();
            _configuration.HostCategories = _host.GetSelected().Select(x => x.Id.GetInt()).ToList();

            _interferenceCategoriesRepository.Save(_configuration);
            _clashCommonSettingsRepository.Save(_clashCommonSettings);

        }
        public DocumentsInfoModel? GetCuttingDocuments()
              => _cuttingDocuments;
        public DocumentsInfoModel? GetHostDocuments()
            => _hostDocuments;
        public void SetHostDocuments(DocumentsInfoModel? host)
        {
            _hostDocuments = host;
        }
        public void SetCuttingDocuments(DocumentsInfoModel? cutting)
        {
            _cuttingDocuments = cutting;
        }

        /// <summary>
        /// If nothing was loaded, this returns a new default instance without storing it in the
        /// field, so edits made to that instance are not kept here.
        /// </summary>
        public ClashCommonSettings? GetClashCommonSetting()
            => _clashCommonSettings ?? new ClashCommonSettings();

        /// <summary>
        /// Creates the settings object on demand, so this works even when loading returned null.
        /// </summary>
        public void SetClashVisibleElementsInView(bool proceed)
        {
            if (_clashCommonSettings == null) _clashCommonSettings = new ClashCommonSettings();
            _clashCommonSettings.ClashVisibleElementsInView = proceed;
        }
        /// <summary>
        /// Relies on the settings having been loaded or created; a null _clashCommonSettings throws
        /// here.
        /// </summary>
        public bool SearchOnlyBetweenVisible() => _clashCommonSettings!.ClashVisibleElementsInView;

        /// <summary>
        /// Adds the supplementary host categories only when walls are among the selected hosts, and
        /// otherwise returns an empty list. Needs _host to be set by Init or SetHost.
        /// </summary>
        public List<BuiltInCategory> GetSupplementaryHostCategories()
        {
            if (_host.GetSelected().Any(x => x.GetBuiltInCategory() == BuiltInCategory.OST_Walls))
            {
                return SupportedCategoriesUtils.SupportedSupplementaryHostCategories.ToList();
            }

            return [];

        }
    }
}
