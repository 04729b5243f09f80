// Stand-in for the Revit API (Autodesk.Revit.UI): the application an add-in sees at start-up, and the ribbon it
// builds. The stand-in records the tabs, panels and items it is given (names, texts, assembly and class names, the
// order of items, stacks, separators and the slide-out), so that a host program can print them (Describe).
// Images are kept as given and never drawn.
using System.Text;
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    /// <summary>An add-in the host loads at start-up: OnStartup builds its ribbon, OnShutdown runs when the host closes.</summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>
    /// The host seen from an add-in at start-up: the ribbon and the application events. It shares the
    /// <see cref="UIApplication"/> that the host later gives to commands, so its Idling is that application's.
    /// </summary>
    public class UIControlledApplication
    {
        /// <summary>The tab of panels made without a tab name.</summary>
        public const string AddInsTabName = "Add-Ins";

        private readonly List<string> _tabs = new List<string> { AddInsTabName };
        private readonly List<RibbonPanel> _panels = new List<RibbonPanel>();

        public UIControlledApplication(UIApplication uiApplication)
        {
            UIApplication = uiApplication ?? throw new Exceptions.ArgumentNullException(nameof(uiApplication));
            ControlledApplication = new ControlledApplication(uiApplication.Application);
        }

        public UIControlledApplication()
            : this(new UIApplication(new ApplicationServices.Application()))
        {
        }

        /// <summary>The application the host passes to commands (stand-in: the host program reaches it here).</summary>
        public UIApplication UIApplication { get; }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>Raised when the host has nothing else to do; the sender is the <see cref="UIApplication"/>.</summary>
        public event EventHandler<Events.IdlingEventArgs> Idling
        {
            add => UIApplication.Idling += value;
            remove => UIApplication.Idling -= value;
        }

        /// <summary>Raises Idling, as the host does when it is idle (stand-in: called by the host program).</summary>
        public void RaiseIdling() => UIApplication.RaiseIdling();

        /// <summary>The ribbon tabs in the order made, the host's Add-Ins tab first.</summary>
        public IList<string> RibbonTabNames => _tabs.ToList();

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
            {
                throw new Exceptions.ArgumentException("The tab name is empty.");
            }

            if (_tabs.Contains(tabName))
            {
                throw new Exceptions.ArgumentException($"A tab named \"{tabName}\" already exists.");
            }

            _tabs.Add(tabName);
        }

        /// <summary>Makes a panel on the Add-Ins tab.</summary>
        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTabName, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (string.IsNullOrWhiteSpace(panelName))
            {
                throw new Exceptions.ArgumentException("The panel name is empty.");
            }

            if (!_tabs.Contains(tabName))
            {
                throw new Exceptions.ArgumentException($"There is no tab named \"{tabName}\".");
            }

            if (_panels.Any(p => p.TabName == tabName && p.Name == panelName))
            {
                throw new Exceptions.ArgumentException($"The tab \"{tabName}\" has a panel named \"{panelName}\" already.");
            }

            var panel = new RibbonPanel(tabName, panelName);
            _panels.Add(panel);
            return panel;
        }

        /// <summary>The panels of the Add-Ins tab.</summary>
        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            if (!_tabs.Contains(tabName))
            {
                throw new Exceptions.ArgumentException($"There is no tab named \"{tabName}\".");
            }

            return _panels.Where(p => p.TabName == tabName).ToList();
        }

        /// <summary>The ribbon as text: each tab with panels, each panel with its entries, one a line (stand-in).</summary>
        public string Describe()
        {
            var text = new StringBuilder();
            foreach (string tab in _tabs)
            {
                List<RibbonPanel> panels = _panels.Where(p => p.TabName == tab).ToList();
                if (tab == AddInsTabName && panels.Count == 0)
                {
                    continue;
                }

                text.AppendLine($"Tab \"{tab}\"");
                foreach (RibbonPanel panel in panels)
                {
                    panel.Describe(text, "  ");
                }
            }

            return text.ToString();
        }
    }

    public enum RibbonItemType
    {
        PushButton = 0,
        PulldownButton = 1,
        SplitButton = 2,
        ToggleButton = 3,
        RadioButtonGroup = 4,
        ComboBoxMember = 5,
        ComboBox = 6,
        TextBox = 7
    }

    public enum ContextualHelpType
    {
        None = 0,
        Url = 1,
        ContextId = 2,
        ChmFile = 3,
        Helpfile = 4
    }

    /// <summary>What F1 opens on a ribbon item: a web page, a help topic or a file.</summary>
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }
        public string HelpPath { get; set; }
    }

    /// <summary>What a ribbon item is made from. Images are kept as objects, so a host without WPF can read the rest.</summary>
    public abstract class RibbonItemData
    {
        private object _toolTipImage;
        private ContextualHelp _contextualHelp;

        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public ImageSource ToolTipImage { get => (ImageSource)_toolTipImage; set => _toolTipImage = value; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => _contextualHelp = contextualHelp;

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        internal virtual void CopyTo(RibbonItem item)
        {
            item.ItemText = Text;
            item.ToolTip = ToolTip;
            item.LongDescription = LongDescription;
            item.ToolTipImageObject = _toolTipImage;
            item.SetContextualHelp(_contextualHelp);
        }
    }

    public abstract class ButtonData : RibbonItemData
    {
        private object _image;
        private object _largeImage;

        protected ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public ImageSource Image { get => (ImageSource)_image; set => _image = value; }
        public ImageSource LargeImage { get => (ImageSource)_largeImage; set => _largeImage = value; }

        internal override void CopyTo(RibbonItem item)
        {
            base.CopyTo(item);
            if (item is RibbonButton button)
            {
                button.ImageObject = _image;
                button.LargeImageObject = _largeImage;
            }
        }
    }

    /// <summary>A button that runs the external command <see cref="ClassName"/> of the assembly <see cref="AssemblyName"/>.</summary>
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
            : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }

        internal override void CopyTo(RibbonItem item)
        {
            base.CopyTo(item);
            if (item is PushButton push)
            {
                push.AssemblyName = AssemblyName;
                push.ClassName = ClassName;
                push.AvailabilityClassName = AvailabilityClassName;
            }
        }
    }

    /// <summary>A button that opens a list of push buttons.</summary>
    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text)
            : base(name, text)
        {
        }
    }

    /// <summary>A button showing one of its push buttons (the current one) with the list of the others next to it.</summary>
    public class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text)
            : base(name, text)
        {
        }
    }

    /// <summary>An item on a panel or in a pulldown, as the host made it from its data.</summary>
    public abstract class RibbonItem
    {
        private ContextualHelp _contextualHelp;

        protected RibbonItem(string name, RibbonItemType itemType)
        {
            Name = name;
            ItemType = itemType;
        }

        public string Name { get; }
        public RibbonItemType ItemType { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public ImageSource ToolTipImage { get => (ImageSource)ToolTipImageObject; set => ToolTipImageObject = value; }

        internal object ToolTipImageObject { get; set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => _contextualHelp = contextualHelp;

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        /// <summary>The item as one line of <see cref="UIControlledApplication.Describe"/> (stand-in).</summary>
        public virtual string Describe() =>
            $"{ItemType} \"{Name}\" \"{ItemText}\"{(Visible ? string.Empty : " (hidden)")}{(Enabled ? string.Empty : " (disabled)")}";

        internal virtual void DescribeChildren(StringBuilder text, string indent)
        {
        }

        internal static RibbonItem Create(RibbonItemData data)
        {
            RibbonItem item = data switch
            {
                PushButtonData _ => new PushButton(data.Name),
                SplitButtonData _ => new SplitButton(data.Name),
                PulldownButtonData _ => new PulldownButton(data.Name),
                null => throw new Exceptions.ArgumentNullException(nameof(data)),
                _ => throw new Exceptions.ArgumentException($"The stand-in makes no ribbon item of {data.GetType().Name}.")
            };
            data.CopyTo(item);
            return item;
        }
    }

    public abstract class RibbonButton : RibbonItem
    {
        protected RibbonButton(string name, RibbonItemType itemType)
            : base(name, itemType)
        {
        }

        public ImageSource Image { get => (ImageSource)ImageObject; set => ImageObject = value; }
        public ImageSource LargeImage { get => (ImageSource)LargeImageObject; set => LargeImageObject = value; }

        internal object ImageObject { get; set; }
        internal object LargeImageObject { get; set; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(string name)
            : base(name, RibbonItemType.PushButton)
        {
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }

        public override string Describe() => $"{base.Describe()} -> {ClassName} ({System.IO.Path.GetFileName(AssemblyName)})";
    }

    /// <summary>A list of push buttons (and separators) under one button.</summary>
    public class PulldownButton : RibbonButton
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();
        private readonly List<int> _separators = new List<int>();

        internal PulldownButton(string name)
            : this(name, RibbonItemType.PulldownButton)
        {
        }

        protected PulldownButton(string name, RibbonItemType itemType)
            : base(name, itemType)
        {
        }

        public virtual PushButton AddPushButton(PushButtonData buttonData)
        {
            if (_items.Any(i => i.Name == buttonData.Name))
            {
                throw new Exceptions.ArgumentException($"The pulldown \"{Name}\" has a button named \"{buttonData.Name}\" already.");
            }

            var button = (PushButton)Create(buttonData);
            _items.Add(button);
            return button;
        }

        /// <summary>A line between the buttons added before and after.</summary>
        public void AddSeparator() => _separators.Add(_items.Count);

        public IList<PushButton> GetItems() => _items.OfType<PushButton>().ToList();

        internal override void DescribeChildren(StringBuilder text, string indent)
        {
            for (int i = 0; i <= _items.Count; i++)
            {
                foreach (int _ in _separators.Where(s => s == i))
                {
                    text.AppendLine($"{indent}---");
                }

                if (i < _items.Count)
                {
                    text.AppendLine($"{indent}{_items[i].Describe()}");
                }
            }
        }
    }

    /// <summary>A pulldown whose face is one of its buttons: the first added, then (when synchronized) the last run.</summary>
    public class SplitButton : PulldownButton
    {
        private PushButton _currentButton;

        internal SplitButton(string name)
            : base(name, RibbonItemType.SplitButton)
        {
        }

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public PushButton CurrentButton
        {
            get => _currentButton ?? GetItems().FirstOrDefault();
            set
            {
                if (value != null && !GetItems().Contains(value))
                {
                    throw new Exceptions.ArgumentException("The button is not in this split button.");
                }

                _currentButton = value;
            }
        }

        public override string Describe() => $"{base.Describe()} current \"{CurrentButton?.Name}\"";
    }

    /// <summary>A panel of a ribbon tab. It keeps its entries in order: items, stacks of 2 or 3, separators, the slide-out.</summary>
    public class RibbonPanel
    {
        private readonly List<RibbonPanelEntry> _entries = new List<RibbonPanelEntry>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
            Title = name;
        }

        public string Name { get; }
        public string Title { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        /// <summary>The tab the panel is on (stand-in).</summary>
        public string TabName { get; }

        /// <summary>The panel's entries in the order added (stand-in).</summary>
        public IList<RibbonPanelEntry> Entries => _entries.ToList();

        /// <summary>Whether items added from now on go to the slide-out (stand-in).</summary>
        public bool HasSlideOut => _entries.Any(e => e.Kind == RibbonPanelEntryKind.SlideOut);

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = NewItem(itemData);
            _entries.Add(new RibbonPanelEntry(RibbonPanelEntryKind.Item, item));
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStack(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStack(item1, item2, item3);

        public void AddSeparator() => _entries.Add(new RibbonPanelEntry(RibbonPanelEntryKind.Separator));

        /// <summary>Everything added after this goes into the panel's slide-out; a panel has one slide-out.</summary>
        public void AddSlideOut()
        {
            if (HasSlideOut)
            {
                throw new Exceptions.InvalidOperationException($"The panel \"{Name}\" has a slide-out already.");
            }

            _entries.Add(new RibbonPanelEntry(RibbonPanelEntryKind.SlideOut));
        }

        /// <summary>All items of the panel, those of stacks included, in the order added (not the pulldowns' buttons).</summary>
        public IList<RibbonItem> GetItems() => _entries.SelectMany(e => e.Items).ToList();

        internal void Describe(StringBuilder text, string indent)
        {
            text.AppendLine($"{indent}Panel \"{Name}\"");
            foreach (RibbonPanelEntry entry in _entries)
            {
                switch (entry.Kind)
                {
                    case RibbonPanelEntryKind.Separator:
                        text.AppendLine($"{indent}  ---");
                        break;
                    case RibbonPanelEntryKind.SlideOut:
                        text.AppendLine($"{indent}  === slide-out");
                        break;
                    case RibbonPanelEntryKind.Item:
                        text.AppendLine($"{indent}  {entry.Items[0].Describe()}");
                        entry.Items[0].DescribeChildren(text, indent + "    ");
                        break;
                    case RibbonPanelEntryKind.Stack:
                        text.AppendLine($"{indent}  Stack");
                        foreach (RibbonItem item in entry.Items)
                        {
                            text.AppendLine($"{indent}    {item.Describe()}");
                            item.DescribeChildren(text, indent + "      ");
                        }

                        break;
                }
            }
        }

        private IList<RibbonItem> AddStack(params RibbonItemData[] data)
        {
            if (data.Any(d => d == null))
            {
                throw new Exceptions.ArgumentNullException("item");
            }

            if (data.Select(d => d.Name).Distinct().Count() != data.Length)
            {
                throw new Exceptions.ArgumentException("The items of a stack need distinct names.");
            }

            List<RibbonItem> items = data.Select(NewItem).ToList();
            _entries.Add(new RibbonPanelEntry(RibbonPanelEntryKind.Stack, items.ToArray()));
            return items;
        }

        private RibbonItem NewItem(RibbonItemData itemData)
        {
            if (itemData == null)
            {
                throw new Exceptions.ArgumentNullException(nameof(itemData));
            }

            if (GetItems().Any(i => i.Name == itemData.Name))
            {
                throw new Exceptions.ArgumentException($"The panel \"{Name}\" has an item named \"{itemData.Name}\" already.");
            }

            return RibbonItem.Create(itemData);
        }
    }

    /// <summary>What a panel entry is (stand-in).</summary>
    public enum RibbonPanelEntryKind
    {
        Item,
        Stack,
        Separator,
        SlideOut
    }

    /// <summary>One entry of a panel: an item, a stack of items, a separator or the start of the slide-out (stand-in).</summary>
    public class RibbonPanelEntry
    {
        internal RibbonPanelEntry(RibbonPanelEntryKind kind, params RibbonItem[] items)
        {
            Kind = kind;
            Items = items;
        }

        public RibbonPanelEntryKind Kind { get; }
        public IList<RibbonItem> Items { get; }
    }

    /// <summary>Work an add-in asks the host to run in the API context (from a modeless window).</summary>
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest
    {
        Accepted = 0,
        Pending = 1,
        Denied = 2,
        TimedOut = 3
    }

    /// <summary>
    /// An external event: <see cref="Raise"/> asks the host to run the handler. The stand-in host is never busy, so the
    /// handler runs at once, with the application the host made last.
    /// </summary>
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler _handler;
        private bool _disposed;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler) =>
            new ExternalEvent(handler ?? throw new Exceptions.ArgumentNullException(nameof(handler)));

        public ExternalEventRequest Raise()
        {
            if (_disposed || UIApplication.Current == null)
            {
                return ExternalEventRequest.Denied;
            }

            _handler.Execute(UIApplication.Current);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose() => _disposed = true;
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The host application as an add-in sees it at start-up: its version and language.</summary>
    public class ControlledApplication
    {
        private readonly Application _application;

        public ControlledApplication(Application application)
        {
            _application = application;
        }

        public string VersionNumber => _application.VersionNumber;
        public string VersionName => _application.VersionName;
    }
}
