/*
 * Runs the core controller's interference search and publishes the results through
 * InterferenceRunFinishedEvent. Execute first clears the view model cache, the controller state
 * and the visible elements, then picks where the search runs. When the clash controller searches
 * only between visible elements, the search goes through the task executor's external-event
 * callback; otherwise it runs through Task.Run on the thread pool. Both paths turn the results
 * into a list with ToList before publishing. The command is available whenever the parent view
 * model reports UiState.Ready, and any parent property change raises CanExecuteChanged again, with
 * exceptions from that logged.
 */
using System;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.Enums;
using Prism.Events;
using System.Windows;
using System.Windows.Input;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.LoggingUtility;
using System.Linq;
using System.Threading.Tasks;

namespace FenteTia.CutOpening.UI.Commands;

internal class RunInterferenceCommand : BindableBase, IUiCommand, IUiMenuItem
{
    public CommandVisualState VisualState { get; set; }
    public MenuItemIdentification Id { get; set; }
    public MenuPlaceHolder PlaceHolder { get; set; }
    public MenuItemIdentification Group { get; set; }

    public static string Uid = nameof(RunInterferenceCommand);

    private readonly IEventAggregator _eventAggregator;
    private readonly ManageOpeningsViewModel _parentVm;
    private CoreController _coCore;
    private RelayCommand _command;
    private Visibility _visibilityState = Visibility.Collapsed;
    private IMessageDialogService _messageDialogService;
    /// <summary>
    /// Used only on the visible-only search path.
    /// </summary>
    private readonly IExecutor<Action> _taskExecutor;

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

    public RunInterferenceCommand(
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
        Id = MenuItemIdentification.Create(CutOpeningMui.GetString("globalCaptionSearch", "Search"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
        _parentVm.PropertyChanged += ParentVm_PropertyChanged;
    }

    public RunInterferenceCommand SetGroup(MenuItemIdentification group)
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
        _coCore.ClearAll();

        // The clear goes out before the search starts, so visible elements are already cleared
        // whichever branch runs and however it ends.
        _eventAggregator.GetEvent<ClearVisibleElementEvent>().Publish();

        // Only the visible-only search is handed to the executor. In that branch Execute does not
        // await anything, so results reach subscribers only through the event published inside the
        // callback.
        if (_coCore.ClashController.SearchOnlyBetweenVisible())
        {
            _taskExecutor.ExecuteWithExternalEvent(
                () =>
                {
                    // ToList makes the full list inside the callback, before the event carries it
                    // out.
                    var interferenceResults = _coCore.RunInterference().ToList();

                    _eventAggregator.GetEvent<InterferenceRunFinishedEvent>().Publish(interferenceResults);
                });
        }
        else
        {
            // The await resumes on the calling context, so when Execute starts on the UI thread
            // the event is published there, after the worker finishes.
            var interferenceResults = await Task.Run(() => _coCore.RunInterference().ToList());

            _eventAggregator.GetEvent<InterferenceRunFinishedEvent>().Publish(interferenceResults);
        }
    }

    public bool CanExecute(object obj)
    {
        // Unlike the read command, this one has no edition check, only the Ready state.
        return _parentVm.UiStatus == UiState.Ready;
    }

    public void Undo()
    {
    }
}
