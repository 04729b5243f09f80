using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder.Ribbon
{
    /// <summary>Makes the items of a ribbon menu for the commands of the builder's assembly.</summary>
    public class Menu
    {
        private readonly MenuBuilder _menuBuilder;

        public Menu(MenuBuilder menuBuilder)
        {
            _menuBuilder = menuBuilder ?? throw new ArgumentNullException(nameof(menuBuilder));
        }

        /// <summary>
        /// A button for the external command <typeparamref name="T"/> (the host checks it is one when the button is
        /// pressed): named after its full name, its text keyed by
        /// <paramref name="textKey"/> (the class name when not given), its image by <paramref name="imageKey"/>.
        /// </summary>
        public IMenuItem CreatePushItem<T>(string textKey = null, string imageKey = null)
        {
            Type command = typeof(T);
            return new PushMenuItem
            {
                Name = command.FullName,
                TextKey = textKey ?? command.Name,
                ImageKey = imageKey,
                AssemblyPath = _menuBuilder.AssemblyPath,
                ClassName = command.FullName,
                AvailabilityClassName = SaysWhenAvailable(command) ? command.FullName : null
            };
        }

        /// <summary>
        /// Whether the command tells the host when it can run. A command class that can't be loaded here (one holding a
        /// window where WPF is missing, as under Mono) tells nothing; the host loads it when the button is pressed.
        /// </summary>
        private static bool SaysWhenAvailable(Type command)
        {
            try
            {
                return typeof(IExternalCommandAvailability).IsAssignableFrom(command);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        public IMenuItem CreateSeparator() => new SeparatorMenuItem();

        public IMenuItem CreateSplitMenuItem(SplitMenuItem item) => Checked(item, item?.Items);

        public IMenuItem CreatePulldownMenuItem(PulldownMenuItem item) => Checked(item, item?.Items);

        public IMenuItem CreateStackMenuItem(StackMenuItem item)
        {
            Checked(item, item?.Items);
            if (item.Items.Count(i => i.Kind != Enums.MenuItemKind.Separator) > 3)
            {
                throw new ArgumentException($"The stack \"{item.Name}\" has more than three items.");
            }

            return item;
        }

        private static IMenuItem Checked(IMenuItem item, List<IMenuItem> items)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (string.IsNullOrEmpty(item.Name))
            {
                throw new ArgumentException("A menu item needs a name.");
            }

            if (items == null || items.Any(i => i == null))
            {
                throw new ArgumentException($"The items of \"{item.Name}\" are missing.");
            }

            return item;
        }
    }
}
