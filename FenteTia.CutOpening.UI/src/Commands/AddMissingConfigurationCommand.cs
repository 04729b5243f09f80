/*
 * Exposes the "Add Missing Settings" menu command, which appears only when an analysis reports
 * missing settings and then opens the configuration editor on a copy of the current configuration
 * with those settings filled in. Analysis results arrive through SetVisibleAndEnabled,
 * SetVisibility or SetEnabled. Changes to VisibilityState raise PropertyChanged, which makes the
 * relay command re-query CanExecute. Execute passes the parent view model's current configuration
 * and current cut-opening elements to ConfigurationViewModelController and shows the edit form. On
 * a non-null result it clears visible elements and reloads the configuration list.
 */
using FenteTia.CommonControls.UI;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.CutOpening.UI.Controllers.ConfigurationProcessings;
using FenteTia.CutOpening.UI.Events;
using FenteTia.Global;

namespace FenteTia.CutOpening.UI.Commands
{
    class AddMissingConfigurationCommand : BindableBase, IUiCommand, IUiMenuItem, ICommandEnablerByAnalysisCategory
    {
        public CommandVisualState VisualState { get; set; }

        public MenuItemIdentification Id { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; }
        public MenuItemIdentification Group { get; set; }

        public static string Uid = nameof(AddMissingConfigurationCommand);
        /// <summary>
        /// The setter stores the value cast with as, so assigning any ICommand that is not a
        /// RelayCommand leaves the property null.
        /// </summary>
        public ICommand Command
        {
            get => _command;
            set => SetProperty(ref _command, value as RelayCommand);
        }

        /// <summary>
        /// Use this to represent WPF visibility
        /// </summary>
        public Visibility VisibilityState
        {
            get => _visibilityState;
            set => SetProperty(ref _visibilityState, value);
        }
        private Visibility _visibilityState = Visibility.Collapsed;
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private ConfigurationViewModelController _configurationController;
        private RelayCommand _command;
        private bool _enabled;
        private IMessageDialogService _messageDialogService;
        public AddMissingConfigurationCommand(ManageOpeningsViewModel parentVm,
            IEventAggregator eventAggregator, ConfigurationViewModelController configurationController)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _configurationController = configurationController;
            // The menu label is looked up under the key "menuItemAddMissingSettings", with "Add
            // Missing Settings" passed alongside it. The position in the right-side menu comes
            // from the order registered for Uid.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemAddMissingSettings", "Add Missing Settings"), Uid,
                UiCommandsProviderCo.RightSideMenuOrder(Uid));
            _command = new RelayCommand(Execute, CanExecute);
            // Because the command subscribes to its own PropertyChanged, every property change,
            // such as VisibilityState switching, makes the relay command re-evaluate CanExecute.
            // Exceptions raised while doing so are ignored.
            this.PropertyChanged += AddMissingConfigurationCommand_PropertyChanged;
        }

        /// <summary>
        /// Returns the same instance so the call can be chained after the constructor.
        /// </summary>
        public AddMissingConfigurationCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }
        private void AddMissingConfigurationCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
            var newConfigurationVm = _configurationController.AddMissingSettingsForElements(
                _parentVm.CurrentConfig,
                _parentVm.BimPropertiesVM.CurrentCutOpeningBimElements);
            var result = TMainWindow2SCutOpeningShower
                .ShowFormForConfigEdit(CutOpeningMui.GetString("cOpeningsConfiguration", ""),
                    _parentVm.CoreController.DocH.UiApp, "", newConfigurationVm, FormState.Edit);
            // Clearing visible elements through ClearVisibleElementEvent and reloading
            // configurations happen only when the form returns a non-null result; otherwise
            // nothing else changes.
            if (result != null)
            {
                _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
                _parentVm.ConfigSelectionVM.LoadConfigurations();
            }
        }

        /// <summary>
        /// Enabling follows visibility alone: the command can run exactly when VisibilityState is
        /// Visible.
        /// </summary>
        public bool CanExecute(object obj)
        {
            return VisibilityState == Visibility.Visible ;
        }

        public void Undo()
        {
        }

        public void SetEnabled(List<AnalysisResult> analysisCategory)
        {
            // True when any analysis result has the MissingSettings category; an empty list gives
            // false. The relay command is then told to re-query CanExecute.
            _enabled = analysisCategory.Any(c => c.Category == AnalysisCategory.MissingSettings);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<AnalysisResult> analysisCategory)
        {
            // Example: results with categories DimensionsRejected and MissingSettings make the
            // item Visible, while results without MissingSettings, or an empty list, collapse it.
            VisibilityState = analysisCategory.Any(c => c.Category == AnalysisCategory.MissingSettings)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public void SetVisibleAndEnabled(List<AnalysisResult> analysisCategory)
        {
            // Visibility is set first, so when SetEnabled raises CanExecuteChanged, CanExecute
            // already sees the new VisibilityState.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }
    }
}
