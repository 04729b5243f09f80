/*
 * Provides a right-side menu command that deletes the cut-opening BIM elements currently held by
 * the parent view model. Analysis results decide whether the command is shown and whether it can
 * run. It is visible when any result has the SleveIsMoved category. It is enabled only when such a
 * result also carries a subgroup from _validChanges. Execute runs the deletion through the task
 * executor's external event, then publishes events that clear the visible elements and refresh the
 * tree.
 */
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class DeleteInvalidOpeningCommand : BindableBase, IUiCommand, IUiMenuItem, ICommandEnablerByAnalysisCategory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private readonly IExecutor<Action> _taskExecutor;
        private CoreController _coCore;
        private bool _enabled;
        public CommandVisualState VisualState { get; set; }
        public MenuItemIdentification Id { get; set; }
        public MenuItemIdentification Group { get; set; }
        private RelayCommand _command;
        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value as RelayCommand); }
        }
        public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.Right;

        private Visibility _visibilityState = Visibility.Collapsed;
        public Visibility VisibilityState
        {
            get { return _visibilityState; }
            set
            {
                SetProperty(ref _visibilityState, value);
            }
        }
        /// <summary>
        /// Subgroups that enable the command. A SleveIsMoved result with subgroup RelocatedPipe
        /// enables it; one whose subgroups are all outside this list leaves it visible but
        /// disabled.
        /// </summary>
        private List<AnalysisSubgroup> _validChanges = [
            AnalysisSubgroup.ReplacedMep,
            AnalysisSubgroup.RelocatedPipe
            ];
        private IMessageDialogService _messageDialogService;
        public static string Uid = "DeleteInvalidOpeningCommand";

        public DeleteInvalidOpeningCommand(
            ManageOpeningsViewModel parentVm,
            IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor,
            CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            // The menu label is the localized "menuItemDeleteInvalidOpening" text, falling back to
            // the English default, and the order comes from the menu order registered for Uid.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemDeleteInvalidOpening", "Delete Invalid Opening"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));

            // Any property change raised through SetProperty, such as VisibilityState, re-raises
            // CanExecuteChanged so bound controls query CanExecute again.
            PropertyChanged += DeleteInvalidOpeningCommand_PropertyChanged;
        }

        /// <summary>
        /// Returns the same instance so the group can be set in a chained call after construction.
        /// </summary>
        public DeleteInvalidOpeningCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }
        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }


        private void DeleteInvalidOpeningCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
            // All three steps run inside the one delegate, so the elements are deleted before the
            // clear and tree-update events are published.
            _taskExecutor.ExecuteWithExternalEvent(() =>
            {
                _coCore.DeleteItems(_parentVm.BimPropertiesVM.CurrentCutOpeningBimElements);
                _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
                _eventAggregator.GetEvent<UpdateTreeEvent>()?.Publish();
            });
        }
        public bool CanExecute(object obj)
        {
            // Both the visibility and the enabled flag are required; a hidden command never runs
            // even when _enabled is true.
            return VisibilityState == Visibility.Visible && _enabled;
        }
        public void Undo()
        {
        }

        public void SetEnabled(List<AnalysisResult> analysisCategory)
        {
            _enabled = IsValid(analysisCategory);
            // _enabled is a plain field that does not go through SetProperty, so CanExecuteChanged
            // is raised here explicitly.
            _command.OnCanExecuteChanged();
        }
        public void SetVisibility(List<AnalysisResult> analysisCategory)
        {
            // An empty list matches nothing, so the command is collapsed.
            VisibilityState = analysisCategory.Any(c => c.Category == AnalysisCategory.SleveIsMoved) ? Visibility.Visible : Visibility.Collapsed;
        }
        public void SetVisibleAndEnabled(List<AnalysisResult> analysisCategory)
        {
            // Visibility is set first so that the CanExecuteChanged raised by SetEnabled is
            // evaluated against the new visibility.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }
        private bool IsValid(List<AnalysisResult> analysisCategory)
        {
            // The category and the subgroup must match on the same result; two separate results
            // cannot combine to satisfy this check.
            return analysisCategory.Any(c => c.Category == AnalysisCategory.SleveIsMoved &&
                   c.AllSubCategories.Any(s => _validChanges.Contains(s)));
        }
    }
    /// <summary>
    /// Lets a caller push the current analysis results to a command so it can update its own
    /// visibility and enabled state.
    /// </summary>
    public interface ICommandEnablerByAnalysisCategory
    {
        void SetVisibility(List<AnalysisResult> analysisCategory);
        void SetEnabled(List<AnalysisResult> analysisCategory);
    }
}
