/*
 * Lets the user pick one round and one rectangular opening family symbol from the names available
 * in a library, and stores the choice in a repository-backed OpeningSymbolsConfiguration. LoadData
 * reads the saved configuration, fetches both name lists through CoreController and preselects the
 * saved names where they still exist. Each name setter writes straight into that configuration and
 * saves it, so a selection is stored as soon as it changes. Valid reports whether both names are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.Repos;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.ElementExtentions;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.UI.ViewModels.OpeningSymbols
{
    /// <summary>
    /// ViewModel provides two combobox lists from which you can select opening symbols
    /// </summary>
    public class OpeningsSymbolsSelectionViewModel : ViewModelBaseWithUIValidation
    {
        #region Public fields and Properties

        private IExecutor<Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        private readonly string _libraryLocation;
        private DocumentContainer _docH;
        private CoreController _coreController;

        private string _roundOpeningName = string.Empty;
        /// <summary>
        /// A non-null name is copied into _config and the whole configuration is saved, so _config
        /// must already have been loaded by LoadData. A null value only updates the bound field.
        /// </summary>
        public string RoundOpeningName
        {
            get => _roundOpeningName;
            set
            {
                SetProperty(ref _roundOpeningName, value);
                if (value != null)
                {
                    _config.RoundOpeningName = value;
                    _repository.Save(_config);
                }
            }
        }

        private string _rectOpeningName = string.Empty;
        /// <summary>
        /// Uses the same save-on-set behaviour as RoundOpeningName, for the rectangular symbol.
        /// </summary>
        public string RectOpeningName
        {
            get => _rectOpeningName;
            set
            {
                SetProperty(ref _rectOpeningName, value);
                if (value != null)
                {
                    _config.RectOpeningName = value;
                    _repository.Save(_config);
                }
            }
        }

        private List<string> _roundOpenings = new List<string>();
        public List<string> RoundOpenings
        {
            get => _roundOpenings;
            set => SetProperty(ref _roundOpenings, value);
        }

        private List<string> _rectOpenings = new List<string>();
        public List<string> RectOpenings
        {
            get => _rectOpenings;
            set => SetProperty(ref _rectOpenings, value);
        }

        private IRepository<OpeningSymbolsConfiguration> _repository;
        private OpeningSymbolsConfiguration _config;
        public OpeningSymbolsConfiguration Config => _config;

        #endregion Public fields and Properties


        #region Construction
        /// <summary>
        /// Constructs the view model and creates the repository of the opening symbols configuration
        /// </summary>
        public OpeningsSymbolsSelectionViewModel(DocumentContainer docH, IExecutor<Action> taskExecutor,
            IEventAggregator eventAggregator, string libraryLocation,
            CoreController coreController)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _libraryLocation = libraryLocation;
            // The repository is built from the document's display unit system, converted to text.
            _repository =
                OpeningSymbolsSelectionRepository.ConstructRepository(docH.DisplayUnitSystem.ToString());
            _coreController = coreController;
        }
        public async Task LoadData()
        {
            // The configuration is loaded before the library names are checked, so _config is set
            // even when LoadData returns early.
            _config = _repository.Load();
            var openingNames = await _coreController.GetAvailableFamilySymbolNamesFromLibrary(_libraryLocation);

            // If either name list is missing or empty, the method returns and leaves both lists
            // and both selections unchanged.
            if (CollectionUtils.IsNullOrEmptyIList(openingNames?.RectOpenings))
                return;
            if (CollectionUtils.IsNullOrEmptyIList(openingNames?.RoundOpenings))
                return;

            RoundOpenings = openingNames.RoundOpenings;
            RectOpenings = openingNames.RectOpenings;
            // Keeps the saved name if the list still contains it and otherwise falls back to the
            // first entry. For example, a saved "B" with the list ["A","B"] selects "B", while a
            // saved "C" selects "A". Each assignment goes through its setter, so the configuration
            // is saved again here.
            RectOpeningName = RectOpenings.FirstOrDefault(x => x == _config.RectOpeningName) ?? RectOpenings.FirstOrDefault();
            RoundOpeningName = RoundOpenings.FirstOrDefault(x => x == _config.RoundOpeningName) ?? RoundOpenings.FirstOrDefault();

        }
        #endregion Construction
        #region Public methods
        /// <summary>
        /// Writes both current names into the configuration and saves it in a single call.
        /// </summary>
        public void PersistSelection()
        {
            _config.RectOpeningName = this.RectOpeningName;
            _config.RoundOpeningName = this.RoundOpeningName;
            _repository.Save(_config);
        }

        #region Validation

        /// <summary>
        /// Reads the backing fields directly, so a null, empty or whitespace-only name makes the
        /// selection invalid.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_roundOpeningName))
                    return false;

                if (string.IsNullOrWhiteSpace(_rectOpeningName))
                    return false;

                return true;
            }
        }

        #endregion Validation
        #endregion Public methods
    }
}
