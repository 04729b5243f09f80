/*
 * Rereads the interference items already present in the current document and hands them to the UI
 * through ReadCurrentDocumentFinishedEvent. It can run only while the parent view model is Ready
 * and GlobalParametersOpenings.IsPro is true. The tooltip text is picked once, in the constructor,
 * from the same flag. Execute clears both the view model cache and the core controller state, then
 * collects the items on a thread-pool task. After the await it publishes a clear of the visible
 * elements, followed by the collected list. Exceptions raised while re-announcing CanExecute after
 * a parent property change are logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.LoggingUtility;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.Enums;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands;

internal class ReviewCurrentDocumentItemsCommand : BindableBase, IUiCommand, IUiMenuItem
{
	public CommandVisualState VisualState { get; set; }
	public MenuItemIdentification Id { get; set; }
	public MenuPlaceHolder PlaceHolder { get; set; }
	public MenuItemIdentification Group { get; set; }

	public static string Uid = nameof(ReviewCurrentDocumentItemsCommand);

	private readonly IEventAggregator _eventAggregator;
	private readonly ManageOpeningsViewModel _parentVm;
	private CoreController _coCore;
	private RelayCommand _command;
	private Visibility _visibilityState = Visibility.Collapsed;
	private IMessageDialogService _messageDialogService;
	/// <summary>
	/// Fixed at true; only ToolTipMessage depends on the edition flag.
	/// </summary>
	public bool ToolTipEnabled { get; } = true;
	public string ToolTipMessage { get; }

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

	public ReviewCurrentDocumentItemsCommand(
		ManageOpeningsViewModel parentVm,
		IEventAggregator eventAggregator,
		CoreController coCore)
	{
		_parentVm = parentVm;
		_eventAggregator = eventAggregator;
		_coCore = coCore;
		_command = new RelayCommand(Execute, CanExecute);
		Id = MenuItemIdentification.Create(CutOpeningMui.GetString("buttonRead", "Read"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
		_parentVm.PropertyChanged += ParentVm_PropertyChanged;
		// IsPro is read only here for the tooltip, while CanExecute reads it on every query, so a
		// later change to the flag does not alter this text.
		ToolTipMessage = GlobalParametersOpenings.IsPro ? CutOpeningMui.GetString("buttonReviseOpeningsTooltip", "Reviews inserted openings for changes.") : CutOpeningMui.GetString("messageOpeningRevisionIsAvailableInFullCutOpeningVersion", "Opening revision is available in full Cut Opening version");
	}


	public ReviewCurrentDocumentItemsCommand SetGroup(MenuItemIdentification group)
	{
		Group = group;

		return this;
	}

	public void SetMessageService(IMessageDialogService messageDialogService)
	{
		_messageDialogService = messageDialogService;
	}

	private void ParentVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		try
		{
			_command?.OnCanExecuteChanged();
		}
		catch (Exception ex)
		{
			Logger.WriteLine(ex);
		}
	}


	public async void Execute(object obj)
	{
		_parentVm.ClearCache();
		// Both clears run on the calling thread and finish before the background collection
		// starts.
		_coCore.ClearAll();

		// ToList inside Task.Run forces the enumeration on the worker thread, so none of the
		// collection work is left for subscribers to run later.
		var items = await Task.Run(() => _coCore.CollectCurrentInterferenceResultItems().ToList());

		// When Execute starts on the WPF UI thread, the await resumes there, so both events are
		// published on that thread.
		_eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();
		_eventAggregator.GetEvent<ReadCurrentDocumentFinishedEvent>().Publish(items);
	}

	public bool CanExecute(object obj)
	{
		// Both conditions have to hold; outside the Pro edition the command stays unavailable even
		// when the UI is Ready.
		return _parentVm.UiStatus == UiState.Ready && GlobalParametersOpenings.IsPro;
	}

	public void Undo()
	{
	}
}
