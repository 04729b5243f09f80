using FenteTia.Revit.MenuBuilder.Enums;

namespace FenteTia.Revit.MenuBuilder.Ribbon
{
    /// <summary>An item of a ribbon menu, made by <see cref="Menu"/> and built on a panel by <see cref="MenuBuilder"/>.</summary>
    public interface IMenuItem
    {
        string Name { get; }
        MenuItemKind Kind { get; }
    }

    /// <summary>A button running the external command <see cref="ClassName"/> of the assembly <see cref="AssemblyPath"/>.</summary>
    public class PushMenuItem : IMenuItem
    {
        public string Name { get; set; }
        public MenuItemKind Kind => MenuItemKind.Push;

        /// <summary>The key of the button's text (and of its tooltip, with "ToolTip" after it).</summary>
        public string TextKey { get; set; }

        /// <summary>The key of the button's image; the text key when not given.</summary>
        public string ImageKey { get; set; }

        public string AssemblyPath { get; set; }
        public string ClassName { get; set; }

        /// <summary>The class telling the host whether the button can be pressed; none when the command says nothing.</summary>
        public string AvailabilityClassName { get; set; }
    }

    /// <summary>A line between the items before and after it.</summary>
    public class SeparatorMenuItem : IMenuItem
    {
        public string Name { get; set; } = "separator";
        public MenuItemKind Kind => MenuItemKind.Separator;
    }

    /// <summary>A button opening a list of push buttons and separators.</summary>
    public class PulldownMenuItem : IMenuItem
    {
        public string Name { get; set; }
        public virtual MenuItemKind Kind => MenuItemKind.Pulldown;

        /// <summary>The button's text; the text of the key <see cref="Name"/> when not given.</summary>
        public string Title { get; set; }

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        /// <summary>The buttons of the list show their small image only.</summary>
        public bool UseSmallImagesForChildItems { get; set; }
    }

    /// <summary>A pulldown whose face is one of its buttons: the first, or the one run last when synchronized.</summary>
    public class SplitMenuItem : PulldownMenuItem
    {
        public override MenuItemKind Kind => MenuItemKind.Split;
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }

    /// <summary>Two or three push buttons or pulldowns, one above the other.</summary>
    public class StackMenuItem : IMenuItem
    {
        public string Name { get; set; }
        public MenuItemKind Kind => MenuItemKind.Stack;
        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();
    }
}
