/*
 * A right-side menu command that undoes the last changes to the current cut-opening elements. Its
 * visibility and availability both come from IsValid. That test needs a ChangedInCurrentDocuments
 * analysis result containing at least one subgroup from _validChanges and none from
 * _invalidChanges. Execute hands a local function to the task executor. The core controller
 * reverts the changes for the current elements and configuration set, visible elements are
 * cleared, and the returned results are removed from the core's collection and published as
 * updated. CanExecute reads the flag last stored by SetEnabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class UndoLastChangesCommand: BindableBase, IUiCommand, IUiMenuItem, ICommandEnablerByAnalysisCategory
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IExecutor<Action> _taskExecutor;
        private readonly ManageOpeningsViewModel _parentVm;
        private CoreController _coCore;
        private RelayCommand _command;
        private bool _enabled;
        private IMessageDialogService _messageDialogService;

        #endregion

        #region Properties

        public CommandVisualState VisualState { get; set; }

        public MenuItemIdentification Id { get; set; }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                SetProperty(ref _command, value as RelayCommand);
            }
        }

        public System.Windows.Visibility VisibilityState
        {
            get { return _visibilityState; }
            set
            {
                SetProperty(ref _visibilityState, value);
            }
        }

        private System.Windows.Visibility _visibilityState = System.Windows.Visibility.Collapsed;

        public MenuPlaceHolder PlaceHolder { get; set; }

        public MenuItemIdentification Group { get; set; }

        /// <summary>
        /// Subgroups describing changes that undo can act on. At least one of them must be present
        /// for the command to be offered.
        /// </summary>
        private List<AnalysisSubgroup> _validChanges = new List<AnalysisSubgroup>()
        {
            AnalysisSubgroup.IsExistingAndWasModified, AnalysisSubgroup.WasCreatedManually,
            AnalysisSubgroup.WasModifiedManuallyWithoutAnyConfigChange,
            AnalysisSubgroup.WasModifiedByUserWithConfigurationChange,
            AnalysisSubgroup.WasModifiedByInsertionsConfigurationsChange,
            AnalysisSubgroup.WasModifiedByDocumentConfigurationsChange, AnalysisSubgroup.WasModifiedByDocumentDisciplineConfigurationsChange,
            AnalysisSubgroup.WasCreatedManuallyAfterDocumentChanges,
            AnalysisSubgroup.WasDeletedByConfigurationsChange, AnalysisSubgroup.WasDeletedByManualChange,
            AnalysisSubgroup.CanBeDeletedNotExistsDocumentChanged, AnalysisSubgroup.WasUpdatedFromLink
        };

        /// <summary>
        /// Subgroups that block undo even when a valid change subgroup is also present.
        /// </summary>
        private List<AnalysisSubgroup> _invalidChanges = new List<AnalysisSubgroup>()
        {
            AnalysisSubgroup.InvalidDocumentConfigurations, AnalysisSubgroup.InvalidInsertionConfigurations,
            AnalysisSubgroup.ExistsLockedInsertions, AnalysisSubgroup.InsertionsConfigurationTypeDoesNotExist
        };

        #endregion

        #region Constructor

        public UndoLastChangesCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            // RightSideMenuOrder returns 8 for this Uid, its position in the provider's ordered
            // list.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemUndoLastChanges", "Undo Last Changes"),
                Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            PropertyChanged += UndoLastChangesCommand_PropertyChanged;
        }

        public UndoLastChangesCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        #endregion

        #region Methods

        private void UndoLastChangesCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                _command?.OnCanExecuteChanged();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void Execute(object obj)
        {

            // The work runs in this local function so that the task executor decides when it runs.
            void DoExecute()
            {
                // UndoChanges receives the view model's current cut-opening elements and
                // configuration set. It returns the results that the steps below remove and
                // republish.
                List<IInterferenceResult> elementsToFollowUp = _coCore.UndoChanges(
                    _parentVm.BimPropertiesVM.CurrentCutOpeningBimElements,
                    _parentVm.GetCurrentConfigurationSet());

                // Visible elements are cleared first, so subscribers see the clearing before the
                // collection shrinks and the updated results are published.
                _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
                _coCore.RemoveItemsFromCollection(elementsToFollowUp);

                // The same list that was just removed from the core's collection is published to
                // InterferingItemsUpdatedEvent subscribers.
                _eventAggregator.GetEvent<InterferingItemsUpdatedEvent>()
                    ?.Publish(elementsToFollowUp);
            }

            // Execute only schedules the work through ExecuteWithExternalEvent and does not wait
            // for it here.
            _taskExecutor.ExecuteWithExternalEvent(DoExecute);
        }

        public bool CanExecute(object obj)
        {
            // Returns the value stored by the last SetEnabled call, which is false until
            // SetEnabled first runs.
            return _enabled;
        }

        public void Undo()
        {

        }

        public void SetEnabled(List<AnalysisResult> analysisCategory)
        {
            // Raising CanExecuteChanged right after the update makes bound controls re-query the
            // new value.
            _enabled = IsValid(analysisCategory);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<AnalysisResult> analysisCategory)
        {
            // A non-empty list is judged by IsValid. An empty list collapses the item.
            if (analysisCategory.IsNotEmpty())
            {
                VisibilityState = IsValid(analysisCategory) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                return;
            }

            VisibilityState = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Both settings come from the same IsValid test, and an empty list gives false for both.
        /// So the item is visible exactly when it is enabled.
        /// </summary>
        public void SetVisibleAndEnabled(List<AnalysisResult> analysisCategory)
        {
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }

        private bool IsValid(List<AnalysisResult> analysisCategory)
        {
            // For example, a ChangedInCurrentDocuments result with subgroups WasCreatedManually
            // and ExistsLockedInsertions fails, because the second is in _invalidChanges. The same
            // result without ExistsLockedInsertions passes. Results of any other category never
            // qualify.
            return analysisCategory.Any(
                c => c.Category == AnalysisCategory.ChangedInCurrentDocuments
                     && c.AllSubCategories.Any(s => _validChanges.Contains(s))
                     && !c.AllSubCategories.Any(s => _invalidChanges.Contains(s)));
        }

        /// <summary>
        /// Key used for the menu Id and for the position lookup in UiCommandsProviderCo.
        /// </summary>
        public static string Uid = "UndoLastChangesCommand";

        #endregion
    }
}
