/*
 * Provides the export-created menu command, which hands the currently inserted cut-opening
 * elements to the core controller for export. The command is shown whenever at least one analysis
 * result has Category NewConfig, and CanExecute follows that visibility. The PropertyChanged
 * subscription re-raises CanExecuteChanged when visibility changes. IsValid applies a narrower
 * test that requires an IdNotSet subcategory on a NewConfig result, and SetEnabled stores its
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands
{
    internal class ExportCurrentOpeningsCommand : BindableBase, IUiCommand, ICommandEnablerByAnalysisCategory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private readonly IExecutor<Action> _taskExecutor;
        private CoreController _coCore;
        public static string Uid = "ExportCurrentOpeningsCommand";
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
        /// The single subcategory IsValid looks for on NewConfig results.
        /// </summary>
        private List<AnalysisSubgroup> _validChanges = new List<AnalysisSubgroup>() { AnalysisSubgroup.IdNotSet };
        private bool _enabled;

        public ExportCurrentOpeningsCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator, IExecutor<Action> taskExecutor, CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("buttonExport", "Export Created"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            // Subscribing to its own changes is what links VisibilityState to CanExecute for bound
            // controls.
            PropertyChanged += ExportCurrentOpeningsCommand_PropertyChanged;
        }

        public ExportCurrentOpeningsCommand SetGroup(MenuItemIdentification group)
        {
            Group = group;
            return this;
        }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }

        private IMessageDialogService _messageDialogService;

        private void ExportCurrentOpeningsCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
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
            // FindAll builds a new list holding only the elements whose IsInserted() is true; if
            // there are none, an empty list is still passed on.
            _coCore.ExportOpenings(_parentVm.BimPropertiesVM.CurrentCutOpeningBimElements.FindAll(x => x.IsInserted()));
        }

        public bool CanExecute(object obj)
        {
            // The command is runnable exactly while it is shown, so the NewConfig test in
            // SetVisibility decides this.
            return _visibilityState == Visibility.Visible;
        }

        public void Undo()
        {
        }

        public void SetEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // The IsValid outcome is stored, and bound controls are told to re-query CanExecute.
            _enabled = IsValid(analysisCategory);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Example: results with categories {NewConfig} or {Fixed, NewConfig} make the command
            // Visible, while {Fixed} alone hides it.
            VisibilityState = analysisCategory.Any(c => c.Category == AnalysisCategory.NewConfig) ? Visibility.Visible : Visibility.Hidden;
        }

        public void SetVisibleAndEnabled(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Visibility is set before SetEnabled raises CanExecuteChanged, so the re-query sees
            // the new state.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }
        private bool IsValid(List<Domain.DataStructures.ParsingResults.AnalysisResult> analysisCategory)
        {
            // Example: a NewConfig result with subcategories {IdNotSet} returns true. A NewConfig
            // result with only {Inserted}, or an IdNotSet subcategory under Category Fixed,
            // returns false.
            return analysisCategory.Any(c => c.Category == AnalysisCategory.NewConfig && c.AllSubCategories.Any(s=> _validChanges.Contains(s)));
        }
    }
}
