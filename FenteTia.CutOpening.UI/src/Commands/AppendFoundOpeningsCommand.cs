/*
 * A right-side menu command for appending found openings, shown only while the analysis results
 * include invalid items or missing configurations. Analysis results arrive through
 * SetVisibleAndEnabled, which sets VisibilityState and then raises CanExecuteChanged. CanExecute
 * reads VisibilityState, so the bound button is available exactly when the item is visible. A
 * handler on the object's own PropertyChanged event also re-raises CanExecuteChanged after any
 * property notification. The menu position comes from UiCommandsProviderCo's ordered Uid list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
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
    internal class AppendFoundOpeningsCommand: BindableBase, IUiCommand, IUiMenuItem, ICommandEnablerByAnalysisCategory
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ManageOpeningsViewModel _parentVm;
        private CoreController _coCore;
        private RelayCommand _command;
        private bool _enabled;
        private IMessageDialogService _messageDialogService;

        #endregion

        #region Properties

        public CommandVisualState VisualState { get; set; }

        public MenuItemIdentification Id { get; set; }

        public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.Right;

        public MenuItemIdentification Group { get; set; }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                // The as-cast stores null for any value that is not a RelayCommand.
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

        /// <summary>
        /// Starts collapsed, so the item stays hidden until SetVisibility receives a qualifying
        /// analysis result.
        /// </summary>
        private System.Windows.Visibility _visibilityState = System.Windows.Visibility.Collapsed;

        #endregion

        #region Constructor

        public AppendFoundOpeningsCommand(ManageOpeningsViewModel parentVm, IEventAggregator eventAggregator,
            CoreController coCore)
        {
            _parentVm = parentVm;
            _eventAggregator = eventAggregator;
            _coCore = coCore;
            _command = new RelayCommand(Execute, CanExecute);
            // The label falls back to "Append Openings" when no localized string is found.
            // RightSideMenuOrder returns 3 for this Uid, because it is the fourth entry in the
            // provider's ordered list.
            Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemAppendOpenings", "Append Openings"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
            // Subscribes to the object's own PropertyChanged event, so a change such as
            // VisibilityState makes the command re-query CanExecute.
            PropertyChanged += AppendOpeningsCommand_PropertyChanged;

        }

        public AppendFoundOpeningsCommand SetGroup(MenuItemIdentification group)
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

        private void AppendOpeningsCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The null-conditional covers a _command left null by the Command setter. Any
                // exception thrown by CanExecuteChanged subscribers is swallowed here.
                _command?.OnCanExecuteChanged();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void Execute(object obj)
        {

        }

        public bool CanExecute(object obj)
        {
            // Availability follows visibility, so a collapsed item can never be executed.
            return VisibilityState == System.Windows.Visibility.Visible;
        }

        public void Undo()
        {

        }

        public void SetEnabled(List<AnalysisResult> analysisCategory)
        {
            // True when at least one result has the InvalidItems or MissingConfigurations
            // category. An empty list gives false.
            _enabled = analysisCategory.Any(c => c.Category == AnalysisCategory.InvalidItems || c.Category == AnalysisCategory.MissingConfigurations);
            _command.OnCanExecuteChanged();
        }

        public void SetVisibility(List<AnalysisResult> analysisCategory)
        {
            // This uses the same category test as SetEnabled. For example, a single
            // MissingConfigurations result makes the item Visible, and an empty list makes it
            // Collapsed.
            VisibilityState = analysisCategory.Any(
                c => c.Category == AnalysisCategory.InvalidItems || c.Category == AnalysisCategory.MissingConfigurations)
                ? System.Windows.Visibility.Visible
                : System.Windows.Visibility.Collapsed;
        }

        public void SetVisibleAndEnabled(List<AnalysisResult> analysisCategory)
        {
            // Visibility is set first, so when SetEnabled raises CanExecuteChanged, CanExecute
            // already reads the new VisibilityState.
            SetVisibility(analysisCategory);
            SetEnabled(analysisCategory);
        }

        public static string Uid = "AppendFoundOpeningsCommand";

        #endregion
    }
}
