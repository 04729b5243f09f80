/*
 * Places openings for the parent view model's current BIM elements and publishes the combined
 * interference results. Items with a new category go through InsertOpenings and valid import items
 * go through ImportOpenings. Availability does not depend on UI status: callers pass analysis
 * results to SetEnabled, SetVisibility or SetVisibleAndEnabled. The command counts as valid only
 * when the symbol selection is valid and at least one result has a category listed in
 * _validChanges. The model work runs inside the task executor's external-event callback, and the
 * optional before-execute action runs first there.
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
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.LoggingUtility;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands;

internal class InsertOpeningsCommand : BindableBase, IUiCommand, IUiMenuItem, ICommandEnablerByAnalysisCategory
{
	public CommandVisualState VisualState { get; set; }
	public MenuItemIdentification Id { get; set; }
	public MenuPlaceHolder PlaceHolder { get; set; }
	public MenuItemIdentification Group { get; set; }

	public static string Uid = nameof(InsertOpeningsCommand);

	private readonly IEventAggregator _eventAggregator;
	private readonly ManageOpeningsViewModel _parentVm;
	private readonly IExecutor<Action> _taskExecutor;
	private CoreController _coCore;
	private RelayCommand _command;
	/// <summary>
	/// Starts out false, so the command cannot run until SetEnabled receives a qualifying result
	/// list.
	/// </summary>
	private bool _enabled;
	private Action _beforeExecuteAction;
	private Visibility _visibilityState = Visibility.Collapsed;
	private IMessageDialogService _messageDialogService;
	/// <summary>
	/// A result list whose categories all fall outside this list leaves the command hidden and
	/// disabled.
	/// </summary>
	private List<AnalysisCategory> _validChanges = [AnalysisCategory.NewOpeningsRegions, AnalysisCategory.ImportRegions, AnalysisCategory.UpdateOpeningsSize, AnalysisCategory.ReviseOpeningsSize, AnalysisCategory.UpdateOpeningsLocation];

	public ICommand Command
	{
		get => _command;
		set => SetProperty(ref _command, value as RelayCommand);
	}

	public Visibility VisibilityState
	{
		get => _visibilityState;
		set => SetProperty(ref _visibilityState, value);
	}

	public InsertOpeningsCommand(ManageOpeningsViewModel parentVm,
		IEventAggregator eventAggregator,
		IExecutor<Action> taskExecutor,
		CoreController coCore,
		Action beforeExecuteAction)
	{
		_beforeExecuteAction = beforeExecuteAction;
		_parentVm = parentVm;
		_eventAggregator = eventAggregator;
		_taskExecutor = taskExecutor;
		_coCore = coCore;
		_command = new RelayCommand(Execute, CanExecute);
		Id = MenuItemIdentification.Create(CutOpeningMui.GetString("commandAddOpenings", "Insert Openings"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
		// The command listens to its own PropertyChanged, so setting VisibilityState through
		// SetProperty also raises CanExecuteChanged.
		PropertyChanged += InsertOpeningsCommand_PropertyChanged;
	}

	public InsertOpeningsCommand SetGroup(MenuItemIdentification group)
	{
		Group = group;

		return this;
	}

	public void SetMessageService(IMessageDialogService messageDialogService)
	{
		_messageDialogService = messageDialogService;
	}

	private void InsertOpeningsCommand_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		try
		{
			_command?.OnCanExecuteChanged();
		}
		catch (Exception) { }
	}

	public async void Execute(object obj)
	{
		// This variable is captured by the callback below, which reads the same collection
		// reference when it runs.
		var itemsToProceed = _parentVm.BimPropertiesVM.CurrentCutOpeningBimElements;
		Logger.WriteLine($"Execute insert command. Items to process - {itemsToProceed.Count}");

		_coCore.RemoveItemsFromCollection(itemsToProceed); //in case if revit add openings say symbol not fit on wall

		// The matching +1 is the last step of the callback, so the one-unit width change lasts
		// through the whole insert and import.
		_parentVm.ParentView.Width -= 1d;

		// The rest of the UI learns the outcome only through the events published at the end of
		// this callback.
		_taskExecutor.ExecuteWithExternalEvent(
			() =>
			{
				// Runs inside the callback, ahead of any insert or import.
				_beforeExecuteAction?.Invoke();
				var result = new List<IInterferenceResult>();

				// Both branches can run for a mixed set. For example, two new items and one import
				// item give one InsertOpenings call for the two FindAllNew items and one
				// ImportOpenings call for FindAllImportNew, and their results are appended in that
				// order.
				if (itemsToProceed.Any(x => x.AnalysisResult.Category.IsNew()))
				{
					var insertResult = _coCore.InsertOpenings(itemsToProceed.FindAllNew(), _parentVm.GetCurrentConfigurationSet());
					result.AddRange(insertResult);
				}

				if (itemsToProceed.Any(x => x.AnalysisResult.Category.IsValidImport()))
				{
					var importResult = _coCore.ImportOpenings(_parentVm.GetCurrentConfigurationSet(), itemsToProceed.FindAllImportNew());
					result.AddRange(importResult);
				}

				Logger.WriteLine("Openings insertion completed. Updating UI");
				// The clear event goes out before the finished event. The finished event carries
				// the list even when it is empty, which happens when neither branch ran.
				_eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
				_eventAggregator.GetEvent<InsertOpeningsFinishedEvent>()?.Publish(result);
				_parentVm.ParentView.Width += 1d;
			});
	}

	public bool CanExecute(object obj)
	{
		return _enabled;
	}

	public void Undo()
	{
	}

	public void SetEnabled(List<AnalysisResult> analysisCategory)
	{
		// Raises CanExecuteChanged directly, because _enabled is a plain field that SetProperty
		// does not track.
		_enabled = IsValid(analysisCategory);
		_command.OnCanExecuteChanged();
	}

	public void SetVisibility(List<AnalysisResult> analysisCategory)
	{
		// Visibility uses the same test as enablement but is stored separately, so calling only
		// one of the two setters can leave them out of step.
		VisibilityState = IsValid(analysisCategory) ? Visibility.Visible : Visibility.Collapsed;
	}

	public void SetVisibleAndEnabled(List<AnalysisResult> analysisCategory)
	{
		// Setting visibility first can raise CanExecuteChanged while _enabled still holds its old
		// value; SetEnabled then raises it again with the new value.
		SetVisibility(analysisCategory);
		SetEnabled(analysisCategory);
	}

	private bool IsValid(List<AnalysisResult> analysisCategory)
	{
		// Any returns false for an empty list, so an empty analysis result both hides and disables
		// the command.
		return _parentVm.OpeningsSymbolsSelectionVM.Valid && analysisCategory.Any(c => _validChanges.Contains(c.Category));
	}
}
