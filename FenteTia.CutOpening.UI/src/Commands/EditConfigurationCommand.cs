/*
 * Offers a menu command that opens the openings configuration form for editing when the analysis
 * reports configuration conflicts. The command is Visible only if some result has Category
 * Configurations3Conflicts, and CanExecute reads that visibility, so the command is runnable
 * exactly when it is shown. The PropertyChanged subscription makes a visibility switch re-raise
 * CanExecuteChanged. On execution, the configuration controller first marks the current
 * configuration against the current elements, and the resulting view model is shown in an edit
 * form. A non-null form result clears the visible element and reloads the configuration list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.Global;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.UI.Controllers.ConfigurationProcessings;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class EditConfigurationCommand : BindableBase, IUiCommand, ICommandEnablerByAnalysisCategory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        /// <summary>
        /// Produces the marked configuration view model that Execute hands to the edit form.
        /// </summary>
        private ConfigurationViewModelController _configurationController;
        public static string Uid = "EditConfigurationCommand";
        public CommandVisualState VisualState { get; set; }
        public MenuItemIdentification Id { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; }
        public MenuItemIdentification Group { get; set; }

        public ICommand Command
        {
            get => _command;
            set => SetProperty(ref _command, value as RelayCommand);
        }

        private RelayCommand _command;
        private bool _enabled;

        public Visibility VisibilityState { get => _visibilityState; set => SetProperty(ref _visibilityState, value); }

        private Visibility _visibilityState = Visibility.Hidden;

        public EditConfigurationCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator, ConfigurationViewModelController configurationController)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _configurationController = configurationController;
            _command = new RelayCommand(Execute, CanExecute);
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemReviewConfiguration", "Review Settings"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            // This subscription is needed because CanExecute depends on VisibilityState: when that
            // property changes, the handler tells bound controls to re-query.
            PropertyChanged += EditConfigurationCommand_PropertyChanged;
        }

        public EditConfigurationCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        private IMessageDialogService _messageDialogService;

        private void EditConfigurationCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                _command?.OnCanExecuteChanged();
            }
            catch (Exception)
            {
            }
        }

        public void Execute(object obj)
        {
            // The form receives the view model returned here, built from the current configuration
            // and the current cut-opening elements.
            var tempConfigVm = _configurationController.MarkRejectedSettingsForElements(_parentVm.CurrentConfig, _parentVm.BimPropertiesVM.CurrentCutOpeningBimElements);
            var res = TMainWindow2SCutOpeningShower.ShowFormForConfigEdit(CutOpeningMui.GetString("cOpeningsConfiguration", string.Empty),
                _parentVm.CoreController.DocH.UiApp, string.Empty,
                tempConfigVm, FormState.Edit);
            // A null result from the form skips both steps, leaving the view and the configuration
            // list as they were.
            if (res != null)
            {
                _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
                _parentVm.ConfigSelectionVM.LoadConfigurations();
            }
        }

        public bool CanExecute(object obj)
        {
            // Enablement tracks visibility alone, so it follows whatever SetVisibility last
            // decided.
            return _visibilityState == Visibility.Visible;
        }

        public void Undo()
        {
        }

        public void SetEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            _enabled = analysisCategory.Any(c => c.Category == AnalysisCategory.Configurations3Conflicts);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Example: a list holding one Configurations3Conflicts result shows the command, while
            // an empty list hides it.
            VisibilityState = analysisCategory.Any(c => c.Category == AnalysisCategory.Configurations3Conflicts) ? Visibility.Visible : Visibility.Hidden;
        }

        public void SetVisibleAndEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // SetVisibility runs first, so the CanExecuteChanged raised by SetEnabled is read
            // against the new visibility.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }
    }
}
