/*
 * Drives the accept-changes menu command: it computes visibility and enablement from the analysis
 * results passed in. When run, it hands the acceptance work to a task executor. Callers supply
 * results through SetVisibility, SetEnabled or SetVisibleAndEnabled, and the enabled flag they
 * store is what CanExecute returns to the bound RelayCommand. Running the command asks the core
 * controller to accept changes for the current elements and configuration, removes the accepted
 * items from its collection, and announces this through two aggregator events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class AgreeWithLastChangesCommand : BindableBase, IUiCommand, ICommandEnablerByAnalysisCategory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private readonly IExecutor<Action> _taskExecutor;
        private CoreController _coCore;
        /// <summary>
        /// Holds the IsValid result from the last SetEnabled call; it starts false, so the command
        /// is disabled until results arrive.
        /// </summary>
        private bool _enabled;
        public static string Uid = "AgreeWithLastChangesCommand";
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

        public Visibility VisibilityState { get => _visibilityState; set => SetProperty(ref _visibilityState, value); }
        private Visibility _visibilityState = Visibility.Hidden;
        /// <summary>
        /// A result qualifies only if its Category is one of these three and at least one of its
        /// subcategories appears in _validChanges.
        /// </summary>
        private List<AnalysisCategory> _validCategoryChanges = new List<AnalysisCategory>() { AnalysisCategory.Fixed, AnalysisCategory.Moved, AnalysisCategory.Added };
        private List<AnalysisSubgroup> _validChanges = new List<AnalysisSubgroup>() {
            AnalysisSubgroup.AddedCircle, AnalysisSubgroup.AddedRectangle, AnalysisSubgroup.AddedAnimal, AnalysisSubgroup.AddedBall, AnalysisSubgroup.AddedBoxAnimal, AnalysisSubgroup.AddedRocket,AnalysisSubgroup.AddedTriangle,
            AnalysisSubgroup.AddedBox, AnalysisSubgroup.AddedTurtle, AnalysisSubgroup.FixedCircle, AnalysisSubgroup.FixedRectangle, AnalysisSubgroup.FixedAnimal, AnalysisSubgroup.FixedBall, AnalysisSubgroup.FixedBoxAnimal, AnalysisSubgroup.FixedAnimal, AnalysisSubgroup.FixedBox,
            AnalysisSubgroup.FixedRocket, AnalysisSubgroup.FixedTriangle, AnalysisSubgroup.FixedTurtle, AnalysisSubgroup.MovedCircle, AnalysisSubgroup.MovedRectangle, AnalysisSubgroup.MovedAnimal, AnalysisSubgroup.MovedBall, AnalysisSubgroup.MovedBoxAnimal, AnalysisSubgroup.MovedAnimal,
            AnalysisSubgroup.MovedBox, AnalysisSubgroup.MovedRocket, AnalysisSubgroup.MovedTriangle, AnalysisSubgroup.AddedAnimal, AnalysisSubgroup.Inserted
        };
        /// <summary>
        /// Subcategories that veto a result even when a valid one is present; nothing in this class
        /// adds to this list, so as shown the veto check in IsValid always passes.
        /// </summary>
        private List<AnalysisSubgroup> _invalidChanges = new List<AnalysisSubgroup>();

        public AgreeWithLastChangesCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator, IExecutor<Action> taskExecutor, CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            // The menu entry's identity is the label under the menuItemAcceptChanges key, the Uid,
            // and a position taken from the right-side menu ordering for that Uid.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemAcceptChanges", "Accept Changes"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            // Any property change on this object, such as VisibilityState, re-raises
            // CanExecuteChanged so bound controls re-query the command.
            PropertyChanged += AgreeWithLastChangesCommand_PropertyChanged;
        }

        public AgreeWithLastChangesCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        private IMessageDialogService _messageDialogService;

        private void AgreeWithLastChangesCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Exceptions thrown while notifying are discarded, so a property change never
                // fails here.
                _command?.OnCanExecuteChanged();
            }
            catch (Exception)
            {
            }
        }

        public void Execute(object obj)
        {
            _taskExecutor.ExecuteWithExternalEvent(
                () =>
                {
                    // The accepted results returned here feed both later steps, so this call must
                    // come first; the removal and the update event use the same list.
                    List<IInterferenceResult> acceptedResults = _coCore.AgreeWithChanges(_parentVm.BimPropertiesVM.CurrentCutOpeningBimElements, _parentVm.GetCurrentConfigurationSet());
                    _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
                    _coCore.RemoveItemsFromCollection(acceptedResults);
                    _eventAggregator.GetEvent<InterferingItemsUpdatedEvent>()?.Publish(acceptedResults);
                }
                );
        }

        public bool CanExecute(object obj)
        {
            return _enabled;
        }

        public void Undo()
        {
        }

        public void SetEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Because _enabled is a plain field that raises no notification, the explicit
            // OnCanExecuteChanged is what makes bound controls re-read it.
            _enabled = IsValid(analysisCategory);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // An empty list hides the command outright; IsValid would also return false for it,
            // because Any over no items is false.
            if (analysisCategory.IsNotEmpty())
            {
                VisibilityState = IsValid(analysisCategory) ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                VisibilityState = Visibility.Hidden;
            }
        }

        public void SetVisibleAndEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }

        private bool IsValid(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Example: a result with Category Moved and subcategories {MovedBox} passes all three
            // checks. One with Category Moved and only {AddedCircle} also passes, because the
            // subcategory test is not tied to the category. A NewConfig result always fails.
            return analysisCategory.Any(c => _validCategoryChanges.Any(validCategory => c.Category == validCategory) && c.AllSubCategories.Any(s => _validChanges.Contains(s)) && !c.AllSubCategories.Any(s => _invalidChanges.Contains(s)));
        }
    }
}
