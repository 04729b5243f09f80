using System.Windows.Input;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.ElementExtentions;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.BimTreeCore.ViewModels.MenuManager.DataGridCommands
{
    /// <summary>
    /// Sets the value given as the command parameter on the parameters of the selected cells of the elements grid, in one
    /// transaction run through the executor; an action set beforehand sees each element, parameter and value first.
    /// </summary>
    public class ChangeValueCommand : BindableBase, IUiCommand, IUiMenuItem
    {
        private readonly DocumentContainer _docH;
        private readonly IExecutor<Action> _taskExecutor;
        private readonly RelayCommand _command;
        private DataGridSelectionChangedArgs _selection = new DataGridSelectionChangedArgs();
        private Action<IBimElement, IParamInfo, object> _beforeAction;
        private IProgressReportService _progressReporter = EmptyProgressReporter.Empty;

        public static string Uid = "ChangeValueCommand";

        public ChangeValueCommand(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _command = new RelayCommand(Execute, CanExecute);
            Command = _command;
            Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString("menuItemChangeValue", "Change Value"), Uid, 0);
            eventAggregator?.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(args =>
            {
                _selection = args ?? new DataGridSelectionChangedArgs();
                _command.OnCanExecuteChanged();
            });
        }

        public MenuItemIdentification Id { get; set; }
        public MenuItemIdentification Group { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.ContextMenu;
        public ICommand Command { get; set; }

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
        }

        public void SetBeforeActionForTransaction(Action<IBimElement, IParamInfo, object> beforeAction) => _beforeAction = beforeAction;

        public void SetProgressReporter(IProgressReportService progressReporter) => _progressReporter = progressReporter ?? EmptyProgressReporter.Empty;

        /// <summary>True while cells of at least one element and parameter are selected.</summary>
        public bool CanExecute(object value) => _selection.Elements?.Count > 0 && _selection.Parameters?.Count > 0;

        public void Execute(object value)
        {
            List<IBimElement> elements = _selection.Elements.Select(e => e.Value).ToList();
            List<IParamInfo> parameters = _selection.Parameters.ToList();
            _taskExecutor.ExecuteWithExternalEvent(() =>
            {
                _progressReporter.Show();
                _progressReporter.ProgressInit(elements.Count);
                _docH.StartTransaction(Id.Name);
                foreach (IBimElement element in elements)
                {
                    foreach (IParamInfo parameter in parameters)
                    {
                        _beforeAction?.Invoke(element, parameter, value);
                        parameter[element, true, true, true] = value;
                    }

                    _progressReporter.ProgressNext();
                }

                _docH.CommitTransaction();
                _progressReporter.Hide();
            });
        }
    }
}
