using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CommonControls.UI.Commands;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.ElementExtentions;
using FenteTia.BimTreeCore.ViewModels.MenuManager.DataGridCommands;
using FenteTia.Wpf.Extensions.Base;
using Prism.Events;

namespace FenteTia.BimTreeCore.ViewModels.MenuManager
{
    /// <summary>The commands of a window, and those of its right-side menu and of its grid's context menu in menu order.</summary>
    public class CommandsViewModel : BindableBase
    {
        public CommandsViewModel(List<IUiCommand> commands)
        {
            AllCommands = commands;
        }

        public List<IUiCommand> AllCommands { get; }

        public List<IUiCommand> RightSideCommands => AllCommands.Where(c => c.PlaceHolder == MenuPlaceHolder.Right).ToList();

        public List<IUiCommand> ContextMenuCommands => AllCommands.Where(c => c.PlaceHolder == MenuPlaceHolder.ContextMenu).ToList();
    }

    /// <summary>Builds the commands of a provider into a <see cref="CommandsViewModel"/>, ordered by their priority.</summary>
    public class CommandViewModelBuilderByPriorities
    {
        private GeneralUiCommandsProvider _provider;
        private IMessageDialogService _messageDialogService;

        private CommandViewModelBuilderByPriorities(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _provider = new GeneralUiCommandsProvider(eventAggregator, docH, taskExecutor);
        }

        public static CommandViewModelBuilderByPriorities Create(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor) =>
            new CommandViewModelBuilderByPriorities(eventAggregator, docH, taskExecutor);

        public CommandViewModelBuilderByPriorities Set(GeneralUiCommandsProvider provider)
        {
            _provider = provider;
            return this;
        }

        public CommandViewModelBuilderByPriorities SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
            return this;
        }

        /// <summary>The provider's commands, each given the message service, ordered by group and then by own priority.</summary>
        public CommandsViewModel Build()
        {
            List<IUiCommand> commands = _provider.Provide().ToList();
            commands.ForEach(c => c.SetMessageService(_messageDialogService));
            return new CommandsViewModel(commands.OrderBy(c => c.Group?.Priority ?? 0).ThenBy(c => c.Id?.Priority ?? 0).ToList());
        }
    }

    /// <summary>The commands every elements grid has: changing a parameter's value on the selected cells.</summary>
    public class GeneralUiCommandsProvider
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly DocumentContainer _docH;
        private readonly IExecutor<Action> _taskExecutor;

        protected GeneralUiCommandsProvider()
        {
        }

        public GeneralUiCommandsProvider(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _taskExecutor = taskExecutor;
        }

        public virtual IEnumerable<IUiCommand> Provide()
        {
            yield return new ChangeValueCommand(_eventAggregator, _docH, _taskExecutor);
        }
    }
}
