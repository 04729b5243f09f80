using System.Drawing;
using Autodesk.Revit.UI;
using FenteTia.Revit.MenuBuilder.Enums;

namespace FenteTia.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Builds a ribbon panel from menu items: the items are added in order, then <see cref="BuildMenu"/> makes the
    /// tab (when new), the panel and its buttons on the host. Texts, images and the help link come from the callbacks,
    /// each item's when it is built.
    /// </summary>
    public class MenuBuilder
    {
        private readonly UIControlledApplication _application;
        private readonly Func<string, string> _getLocalizedString;
        private readonly Func<string, Bitmap> _getLocalizedBitmap;
        private readonly Func<string> _getHelpLink;
        private readonly List<IMenuItem> _menuItems = new List<IMenuItem>();

        public MenuBuilder(UIControlledApplication application, string assemblyPath, Func<string, string> getLocalizedString,
            Func<string, Bitmap> getLocalizedBitmap, Func<string> getHelpLink)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            AssemblyPath = assemblyPath;
            _getLocalizedString = getLocalizedString;
            _getLocalizedBitmap = getLocalizedBitmap;
            _getHelpLink = getHelpLink;
        }

        /// <summary>The assembly of the commands the buttons run.</summary>
        public string AssemblyPath { get; }

        /// <summary>The items added so far, in order.</summary>
        public IList<IMenuItem> MenuItems => _menuItems.ToList();

        /// <summary>The panel the last build made or filled.</summary>
        public RibbonPanel CreatedPanel { get; private set; }

        public void AddMenuItem(IMenuItem menuItem)
        {
            _menuItems.Add(menuItem ?? throw new ArgumentNullException(nameof(menuItem)));
        }

        /// <summary>
        /// Puts the added items on the panel <paramref name="panelName"/> of the tab <paramref name="ribbonTabName"/>
        /// (the host's Add-Ins tab when blank), making the tab and the panel when they don't exist.
        /// </summary>
        public RibbonPanel BuildMenu(string ribbonTabName, string panelName)
        {
            RibbonPanel panel = RibbonPlacement.GetOrCreatePanel(_application, ribbonTabName, panelName);
            foreach (IMenuItem item in _menuItems)
            {
                switch (item.Kind)
                {
                    case MenuItemKind.Separator:
                        panel.AddSeparator();
                        break;
                    case MenuItemKind.Stack:
                        AddStack(panel, (StackMenuItem)item);
                        break;
                    default:
                        FillPulldown(panel.AddItem(CreateData(item, false)), item);
                        break;
                }
            }

            CreatedPanel = panel;
            return panel;
        }

        private void AddStack(RibbonPanel panel, StackMenuItem stack)
        {
            List<IMenuItem> items = stack.Items.Where(i => i.Kind != MenuItemKind.Separator).ToList();
            List<RibbonItemData> data = items.Select(i => CreateData(i, false)).ToList();
            IList<RibbonItem> created;
            switch (data.Count)
            {
                case 0:
                    return;
                case 1:
                    created = new List<RibbonItem> { panel.AddItem(data[0]) };
                    break;
                case 2:
                    created = panel.AddStackedItems(data[0], data[1]);
                    break;
                case 3:
                    created = panel.AddStackedItems(data[0], data[1], data[2]);
                    break;
                default:
                    throw new ArgumentException($"The stack \"{stack.Name}\" has more than three items.");
            }

            for (int i = 0; i < created.Count; i++)
            {
                FillPulldown(created[i], items[i]);
            }
        }

        /// <summary>Adds the buttons and separators of a pulldown or split item to the button made for it.</summary>
        private void FillPulldown(RibbonItem created, IMenuItem item)
        {
            if (!(item is PulldownMenuItem pulldownItem) || !(created is PulldownButton pulldown))
            {
                return;
            }

            foreach (IMenuItem child in pulldownItem.Items)
            {
                switch (child)
                {
                    case SeparatorMenuItem _:
                        pulldown.AddSeparator();
                        break;
                    case PushMenuItem push:
                        pulldown.AddPushButton((PushButtonData)CreateData(push, pulldownItem.UseSmallImagesForChildItems));
                        break;
                    default:
                        throw new ArgumentException($"A pulldown holds push buttons and separators only, not \"{child.Name}\".");
                }
            }

            if (created is SplitButton split && item is SplitMenuItem splitItem)
            {
                split.IsSynchronizedWithCurrentItem = splitItem.IsSynchronizedWithCurrentItem;
            }
        }

        private RibbonItemData CreateData(IMenuItem item, bool smallImageOnly)
        {
            ButtonData data;
            string imageKey;
            switch (item)
            {
                case PushMenuItem push:
                    data = new PushButtonData(push.Name, Localized(push.TextKey) ?? push.TextKey, push.AssemblyPath ?? AssemblyPath, push.ClassName)
                    {
                        AvailabilityClassName = push.AvailabilityClassName
                    };
                    data.ToolTip = Localized(push.TextKey + "ToolTip");
                    data.LongDescription = Localized(push.TextKey + "LongDescription");
                    imageKey = push.ImageKey ?? push.TextKey;
                    break;
                case SplitMenuItem split:
                    data = new SplitButtonData(split.Name, split.Title ?? Localized(split.Name) ?? split.Name);
                    imageKey = split.Name;
                    break;
                case PulldownMenuItem pulldown:
                    data = new PulldownButtonData(pulldown.Name, pulldown.Title ?? Localized(pulldown.Name) ?? pulldown.Name);
                    imageKey = pulldown.Name;
                    break;
                default:
                    throw new ArgumentException($"No ribbon button is made of \"{item?.Name}\" ({item?.Kind}).");
            }

            string helpLink = _getHelpLink?.Invoke();
            if (!string.IsNullOrEmpty(helpLink))
            {
                data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, helpLink));
            }

            SetImages(data, imageKey, smallImageOnly);
            return data;
        }

        /// <summary>The text of the key; null when there is none (no callback, an empty text or the key itself).</summary>
        private string Localized(string key)
        {
            if (string.IsNullOrEmpty(key) || _getLocalizedString == null)
            {
                return null;
            }

            string text = _getLocalizedString(key);
            return string.IsNullOrEmpty(text) || text == key ? null : text;
        }

        private Bitmap Image(string key)
        {
            if (string.IsNullOrEmpty(key) || _getLocalizedBitmap == null)
            {
                return null;
            }

            try
            {
                return _getLocalizedBitmap(key);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The large image is the key's, the small one the key's with "16" after it (or the large one).</summary>
        private void SetImages(ButtonData data, string key, bool smallImageOnly)
        {
            Bitmap large = Image(key);
            Bitmap small = Image(key + "16") ?? large;
            RibbonImages.TrySet(data, smallImageOnly ? small : large, small);
        }
    }
}
