/*
 * Backs the settings dialog for structural openings. The constructor keeps the document container
 * and the settings repository and builds the OK and Close commands. ViewLoaded then loads the
 * stored settings and gives each section to its own child view model. OK builds a new settings
 * object from the three children's current sections, saves it through the repository and closes
 * the view with true. Close closes the view with false and saves nothing.
 */
using System.Linq;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.ElementExtentions;
using FenteTia.Repository.Repositories.Interfaces;
using FenteTia.Wpf.Extensions.Base;


namespace FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels;

public class StructuralOpeningsSettingsMainViewModel : ViewModelBaseWithUIValidation
{
    private DocumentContainer _docH;

    private OpeningBottomOffsetViewModel _bottomOffsetViewModel;

    private OpeningJoinViewModel _joinViewModel;

    private StructureDistanceControlViewModel _distanceControlViewModel;

    private IRepository<StructuralOpeningsSettings> SettingsRep { get; set; }

    public DocumentContainer DocH
    {
        get => _docH;
        set => SetProperty(ref _docH, value);
    }

    public RelayCommandWithRS OkCommand { get; private set; }
    public RelayCommandWithRS CloseCommand { get; private set; }

    #region ViewModels

    /// <summary>
    ///     Bottom offset view model
    /// </summary>
    public OpeningBottomOffsetViewModel BottomOffsetViewModel
    {
        get => _bottomOffsetViewModel;
        set => SetProperty(ref _bottomOffsetViewModel, value);
    }

    /// <summary>
    ///     Opening join view model
    /// </summary>
    public OpeningJoinViewModel JoinViewModel
    {
        get => _joinViewModel;
        set => SetProperty(ref _joinViewModel, value);
    }

    /// <summary>
    ///     Distance control view model
    /// </summary>
    public StructureDistanceControlViewModel DistanceControlViewModel
    {
        get => _distanceControlViewModel;
        // This setter raises the change notification on every assignment, even when the same
        // instance is assigned again.
        set
        {
            _distanceControlViewModel = value;
            OnPropertyChanged();
        }
    }
    #endregion

    public StructuralOpeningsSettingsMainViewModel(DocumentContainer docH,
        IRepository<StructuralOpeningsSettings> settingsRep)
    {
        DocH = docH;
        SettingsRep = settingsRep;

        Initialize();
    }

    private void Initialize()
    {
        OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
        CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
    }

    private void OkCommand_CanExecuteChanged(object sender, System.EventArgs e)
    {
        CanExecuteOkCommand(default);
    }

    public override void ViewLoaded()
    {
        // Settings are loaded here rather than in the constructor, so all three child view models
        // stay null until the view has loaded.
        LoadSettings();
    }

    private void LoadSettings()
    {
        var settings = SettingsRep.Load();
        BottomOffsetViewModel = new OpeningBottomOffsetViewModel(DocH, settings.ExpansionSettings);
        
        JoinViewModel = new OpeningJoinViewModel(DocH,  settings.JoinerySettings);
        DistanceControlViewModel = new StructureDistanceControlViewModel(DocH, settings.InsertionSettings);
    }

    /// <summary>
    /// OK is enabled only while the base class's UI error collection is empty, so any field that
    /// fails validation blocks saving.
    /// </summary>
    private bool CanExecuteOkCommand(object obj) => !_uiErrors.Any();

    private void ExecuteOkCommand(object obj)
    {
        CollectAndSaveSettings();
        // The view closes with true only after saving, so a save that throws leaves the dialog
        // open.
        CloseView(true);
    }

    /// <summary>
    /// LoadSettings must have run first, because before that the child view models are null and
    /// reading their settings throws.
    /// </summary>
    private void CollectAndSaveSettings()
    {
        var settings = new StructuralOpeningsSettings()
        {
            ExpansionSettings = BottomOffsetViewModel.ExtendOpeningSettings,
            JoinerySettings = JoinViewModel.JoinerySettings,
            InsertionSettings = DistanceControlViewModel.InsertionSettings,
        };

        SettingsRep.Save(settings);
    }

    private void ExecuteCloseCommand(object obj) => CloseView(false);
}
