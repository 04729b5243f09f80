/*
 * Supplies the apply-new-configuration menu entry, whose visibility follows the analysis results
 * passed in: it is shown only when at least one result has Category NewConfig. The constructor
 * wires a RelayCommand to the class's own Execute and CanExecute and subscribes to its own
 * PropertyChanged. As a result, any property change, including a visibility switch, re-raises
 * CanExecuteChanged for bound controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class ApplyNewConfigurationCommand : BindableBase, IUiCommand, ICommandEnablerByAnalysisCategory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private CoreController _coCore;
        public static string Uid = "ApplyNewConfigurationCommand";
        public CommandVisualState VisualState { get; set; }
        public MenuItemIdentification Id { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; }
        public MenuItemIdentification Group { get; set; }

        public ICommand Command
        {
            get => _command;
            // The as cast leaves the field null for any command that is not a RelayCommand; the
            // change handler's null-conditional call tolerates that.
            set => SetProperty(ref _command, value as RelayCommand);
        }

        private RelayCommand _command;
        private bool _enabled;

        public Visibility VisibilityState { get => _visibilityState; set => SetProperty(ref _visibilityState, value); }
        private Visibility _visibilityState = Visibility.Hidden;

        public ApplyNewConfigurationCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator, CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            // The label comes from the menuItemApplyNewConfig key, and the menu position is looked
            // up by this Uid in the right-side ordering.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemApplyNewConfig", "Apply New Config"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            PropertyChanged += ApplyNewConfigurationCommand_PropertyChanged;
        }

        public ApplyNewConfigurationCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            // Returning this lets a caller set the group in the same expression that constructs
            // the command.
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        private IMessageDialogService _messageDialogService;

        private void ApplyNewConfigurationCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Notification failures are swallowed, so setting a property never throws from
                // here.
                _command?.OnCanExecuteChanged();
            }
            catch (Exception)
            {
            }
        }

        public void Execute(object obj)
        {
        }

        public bool CanExecute(object obj)
        {
            return false;
        }

        public void Undo()
        {
        }

        public void SetEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            _enabled = false;
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Example: results with categories {Moved, NewConfig} give Visible, while {Moved} or
            // an empty list give Hidden.
            VisibilityState = analysisCategory.Any(c => c.Category == AnalysisCategory.NewConfig) ? Visibility.Visible : Visibility.Hidden;
        }

        public void SetVisibleAndEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Visibility goes first and enablement second, the same order the other commands of
            // this kind use.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }
    }
}
