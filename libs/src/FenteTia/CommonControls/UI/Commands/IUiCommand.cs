using System.Windows.Input;
using FenteTia.CommonControls.UI.DialogService;

namespace FenteTia.CommonControls.UI.Commands
{
    /// <summary>How a command is drawn.</summary>
    public enum CommandVisualState
    {
    }

    /// <summary>Where a command is put: the menu at the right of the window, or the grid's context menu.</summary>
    public enum MenuPlaceHolder
    {
        Right,
        ContextMenu
    }

    /// <summary>The name, unique id and place in its menu (lower first) of a command or of a group of commands.</summary>
    public class MenuItemIdentification
    {
        public string Name { get; private set; }
        public string Uid { get; private set; }
        public int Priority { get; private set; }

        public static MenuItemIdentification Create(string name, string uid, int priority) =>
            new MenuItemIdentification { Name = name, Uid = uid, Priority = priority };
    }

    /// <summary>A command of a window's menus.</summary>
    public interface IUiCommand
    {
        MenuItemIdentification Id { get; set; }
        MenuItemIdentification Group { get; set; }
        MenuPlaceHolder PlaceHolder { get; set; }
        ICommand Command { get; set; }
        void SetMessageService(IMessageDialogService messageDialogService);
    }

    /// <summary>A command shown as an item of a menu.</summary>
    public interface IUiMenuItem
    {
    }
}
