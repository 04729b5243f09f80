using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using FenteTia.CommonControls.UI.TreeConfiguration.Classes;
using FenteTia.ElementExtentions;
using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration tree window: the tree of the bound <see cref="TreeWindowVM"/> on the left, the tabs of the
    /// selected node on the right (each shown through the data templates merged into <see cref="Window.Resources"/>),
    /// and Save, Save as, Rename, OK and Cancel. OK closes with true, Cancel with false. Above them, once a repository
    /// is set, its configurations to choose from, the name of the one shown, New and Delete.
    /// </summary>
    public class TMainWindow2 : Window
    {
        private string _settingsFile;
        private readonly StackPanel _repositoryBar = new StackPanel { Orientation = Orientation.Horizontal };

        public TMainWindow2()
        {
            var tree = new TreeView { Width = 250, DisplayMemberPath = "DisplayName" };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("TreeNodes"));
            var tabs = new TabControl { DisplayMemberPath = "DisplayName" };
            tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SelectedItem.TabsProvider") { Source = tree });
            tabs.ContentTemplateSelector = null;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(MakeButton("Save", () => CurrentConfig?.SaveConfig()));
            buttons.Children.Add(MakeButton("Save as", () => CurrentConfig?.SaveAsConfig()));
            buttons.Children.Add(MakeButton("Rename", () => CurrentConfig?.RenameConfig()));
            buttons.Children.Add(MakeButton("OK", () => DialogResult = true));
            buttons.Children.Add(MakeButton("Cancel", () => DialogResult = false));
            var panel = new DockPanel();
            DockPanel.SetDock(_repositoryBar, Dock.Top);
            panel.Children.Add(_repositoryBar);
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(tree, Dock.Left);
            panel.Children.Add(buttons);
            panel.Children.Add(tree);
            panel.Children.Add(tabs);
            Content = panel;
        }

        public DocumentContainer DocHolder { get; set; }

        public string HelpUrl { get; set; }

        /// <summary>The view model the window shows; null until one is bound.</summary>
        public TreeWindowVM CurrentConfig => DataContext as TreeWindowVM;

        public void BindCurrentConfig(TreeWindowVM config)
        {
            DataContext = config;
        }

        /// <summary>Shows the configurations of <paramref name="repository"/> (its Items, Current) with New and Delete.</summary>
        public void SetRepository(object repository, Action add, Action delete)
        {
            var list = new ComboBox { Width = 250, DisplayMemberPath = "ConfigurationName", Margin = new Thickness(4) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items") { Source = repository });
            list.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("Current") { Source = repository, Mode = BindingMode.TwoWay });
            var name = new TextBox { Width = 250, Margin = new Thickness(4) };
            name.SetBinding(TextBox.TextProperty, new Binding("Configuration.ConfigurationName") { Mode = BindingMode.TwoWay });
            _repositoryBar.Children.Add(list);
            _repositoryBar.Children.Add(name);
            _repositoryBar.Children.Add(MakeButton("New", add));
            _repositoryBar.Children.Add(MakeButton("Delete", delete));
        }

        /// <summary>
        /// Keeps the window's place and size in <paramref name="fileName"/> of the tool's application data: read now
        /// when <paramref name="loadFile"/>, written when the window closes when <paramref name="saveOnClosing"/>.
        /// </summary>
        public void BindWindowSettingsToFile(string fileName, bool saveOnClosing = true, bool loadFile = true)
        {
            _settingsFile = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), fileName);
            if (loadFile && File.Exists(_settingsFile))
            {
                try
                {
                    var root = XElement.Load(_settingsFile);
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    Left = (double)root.Attribute("Left");
                    Top = (double)root.Attribute("Top");
                    Width = (double)root.Attribute("Width");
                    Height = (double)root.Attribute("Height");
                }
                catch (Exception)
                {
                }
            }

            if (saveOnClosing)
            {
                Closing += (s, e) => new XElement("Window", new XAttribute("Left", Left), new XAttribute("Top", Top),
                    new XAttribute("Width", Width), new XAttribute("Height", Height)).Save(_settingsFile);
            }
        }

        private static Button MakeButton(string text, Action action)
        {
            var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(4) };
            button.Click += (s, e) => action();
            return button;
        }
    }
}
