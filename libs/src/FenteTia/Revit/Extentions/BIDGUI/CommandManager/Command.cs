using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.BIDGUI.CommandManager
{
    /// <summary>
    /// A grid command: a name (also the name of the menu items that run it) and its handler; the menu items bound to
    /// it run the handler when clicked and follow its Enabled and Visible state.
    /// </summary>
    public class Command
    {
        public delegate void ExecuteHandler(object sender, EventArgs e);

        private bool _enabled = true;
        private bool _visible = true;

        public Command(string name, ExecuteHandler execute, object tag = null)
        {
            Name = name;
            Execute = execute;
            Tag = tag;
        }

        public string Name { get; }

        public ExecuteHandler Execute { get; }

        public object Tag { get; }

        /// <summary>The menu items bound to the command.</summary>
        public List<ToolStripItem> UiInstances { get; } = new List<ToolStripItem>();

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                UiInstances.ForEach(i => i.Enabled = value);
            }
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                UiInstances.ForEach(i => i.Visible = value);
            }
        }

        public void Run(object sender, EventArgs e)
        {
            if (_enabled)
            {
                Execute?.Invoke(sender, e);
            }
        }
    }

    /// <summary>Binds a kind of UI item to the commands: a bound item runs its command.</summary>
    public abstract class CommandExecutor
    {
        public abstract bool CanBind(object uiInstance);

        public abstract void Bind(object uiInstance, Command command);
    }

    /// <summary>Binds menu items: a click runs the command.</summary>
    public class ToolStripMenuItemCommandExecutor : CommandExecutor
    {
        public override bool CanBind(object uiInstance) => uiInstance is ToolStripItem;

        public override void Bind(object uiInstance, Command command)
        {
            var item = (ToolStripItem)uiInstance;
            item.Click += command.Run;
            item.Enabled = command.Enabled;
            command.UiInstances.Add(item);
        }
    }

    /// <summary>The commands of a grid and the executors that bind UI items to them by name.</summary>
    public class CommandManager
    {
        public List<Command> Commands { get; } = new List<Command>();

        public List<CommandExecutor> Executors { get; } = new List<CommandExecutor>();

        public Command GetCommand(string name) => Commands.FirstOrDefault(c => c.Name == name);

        /// <summary>Binds <paramref name="uiInstance"/> to the command of its name; false when there is none or no executor takes it.</summary>
        public bool Bind(string name, object uiInstance)
        {
            Command command = GetCommand(name);
            CommandExecutor executor = Executors.FirstOrDefault(e => e.CanBind(uiInstance));
            if (command == null || executor == null)
            {
                return false;
            }

            executor.Bind(uiInstance, command);
            return true;
        }
    }
}
