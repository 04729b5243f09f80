/*
 * Builds ManageOpeningsViewModel instances for a main view. Each call to Provide gets a view model
 * wired to the same document container, library location and progress report service captured at
 * construction.
 */
using FenteTia.CutOpening.UI.Views;
using FenteTia.ElementExtentions;
using FenteTia.CommonControls.UI.Progress;

namespace FenteTia.CutOpening.UI.ViewModels
{
    public class ManageOpeningsViewModelProvider
    {
        private DocumentContainer _docH;
        private readonly string _libraryLocation;
        private readonly IProgressReportService _progressReportService;

        public ManageOpeningsViewModelProvider(DocumentContainer docH, string libraryLocation, IProgressReportService progressReportService)
        {
            _docH = docH;
            _libraryLocation = libraryLocation;
            _progressReportService = progressReportService;
        }

        public ManageOpeningsViewModel Provide(ManageOpeningsMainView mainView)
        {
            // Init has to run first, because Set and SetProgressReportService are chained on the
            // instance it returns.
            return ManageOpeningsViewModel.Init(_docH, _libraryLocation)
                                          .Set(mainView)
                                          .SetProgressReportService(_progressReportService);
        }
    }
}
