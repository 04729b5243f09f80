/*
 * Asks the core controller to import openings for the parent view model's current configuration
 * set, then either broadcasts the imported items or tells the user that nothing was found. The
 * constructor wraps Execute and CanExecute in a RelayCommand and registers a localized menu
 * identity. It also subscribes to the parent's PropertyChanged, so any parent property change
 * makes bound controls query CanExecute again. SetGroup returns the same instance so calls can be
 * chained. SetMessageService has to be called before Execute for the empty-result dialog to show,
 * because a null service skips the dialog without any notice.
 */
using System;
using System.Windows;
using System.Windows.Input;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.BL;
using FenteTia.CutOpening.Domain.DataStructures.Import;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.UI.Events;
using FenteTia.CutOpening.UI.ViewModels;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Commands;

internal class ImportOpeningsRequestCommand : BindableBase, IUiCommand, IUiMenuItem
{
    public CommandVisualState VisualState { get; set; }
    public MenuItemIdentification Id { get; set; }
    public MenuPlaceHolder PlaceHolder { get; set; }
    public MenuItemIdentification Group { get; set; }

    /// <summary>
    /// The class name serves both as the menu item id and as the key for looking up the right-side
    /// menu order.
    /// </summary>
    public static string Uid = nameof(ImportOpeningsRequestCommand);

    private readonly IEventAggregator _eventAggregator;
    private readonly ManageOpeningsViewModel _parentVm;
    private CoreController _coCore;
    private RelayCommand _command;
    private bool _enabled = true;
    private Visibility _visibilityState = Visibility.Collapsed;
    private IMessageDialogService _messageDialogService;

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

    public ImportOpeningsRequestCommand(
        ManageOpeningsViewModel parentVm,
        IEventAggregator eventAggregator,
        CoreController coCore)
    {
        _parentVm = parentVm;
        _eventAggregator = eventAggregator;
        _coCore = coCore;
        _command = new RelayCommand(Execute, CanExecute);
        Id = MenuItemIdentification.Create(CutOpeningMui.GetString("menuItemImportOpenings", "Import Openings"), Uid, UiCommandsProviderCo.RightSideMenuOrder(Uid));
        // Every parent property change, not only UiStatus, raises CanExecuteChanged through this
        // handler.
        _parentVm.PropertyChanged += ParentVm_PropertyChanged;
    }

    public ImportOpeningsRequestCommand SetGroup(MenuItemIdentification group)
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
            // Exceptions thrown by CanExecuteChanged subscribers are caught and dropped, so they
            // never reach the parent's property setter.
            _command?.OnCanExecuteChanged();
        }
        catch (Exception) { }
    }

    public void Execute(object obj)
    {
        // The cache is cleared before the request, so it is already empty even when the import is
        // cancelled.
        _parentVm.ClearCache();

        var importResult = _coCore.RequestImportOpenings(_parentVm.GetCurrentConfigurationSet());
        // A CancelSelectionImportResult ends the command with neither an event nor a dialog, which
        // keeps a cancel apart from an empty result.
        if (importResult is CancelSelectionImportResult)
        {
            return;
        }

        // A null result and a result with an empty Items collection both fall through to the
        // information dialog.
        if (importResult != null && importResult.Items.IsNotEmpty())
        {
            // Subscribers get only the Items collection, not the result object; if GetEvent
            // returns null, nothing is published.
            _eventAggregator.GetEvent<ImportRequestFinishedEvent>()?.Publish(importResult.Items);
        }
        else
        {
            _messageDialogService?.ShowOkDialog(
                CutOpeningMui.GetString("commandImportOpenings"),
                CutOpeningMui.GetString("messageNoNewItemsForImportFound", "No items for import found"),
                MessageDialogResult.Information,
                Properties.Resources.CutOpeningLogo.BitmapToImageSource());
        }
    }

    public bool CanExecute(object obj)
    {
        // Readiness is checked on every query, so the command turns unavailable while the parent
        // is in any UiState other than Ready.
        return _enabled && _parentVm.UiStatus == Wpf.Extensions.Enums.UiState.Ready;
    }

    public void Undo()
    {
    }
}
