using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Applications;
using FenteTia.CutOpening.Commands;
using Xunit;

namespace FenteTia.CutOpening.Tests.AddIn
{
    /// <summary>The add-in as the host starts it: the ribbon OnStartup builds, and a command the host runs.</summary>
    public class AddInTests
    {
        [Fact]
        public void OnStartupBuildsTheFreeEditionRibbonInCreateMenuOrder()
        {
            var application = new UIControlledApplication();

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            // Package.xml names the tab, the component the panel.
            RibbonPanel panel = Assert.Single(application.GetRibbonPanels("FenteTia"));
            Assert.Equal("Cut Opening", panel.Name);
            Assert.Equal(new[] { RibbonPanelEntryKind.Item, RibbonPanelEntryKind.Separator, RibbonPanelEntryKind.Stack }, panel.Entries.Select(e => e.Kind).ToArray());
            Assert.Equal(typeof(cOpenings).FullName, ((PushButton)panel.Entries[0].Items[0]).ClassName);
            IList<RibbonItem> stack = panel.Entries[2].Items;
            Assert.Equal(2, stack.Count);
            Assert.Equal(new[] { typeof(cDeleteInViewOpenings).FullName, typeof(cDeleteSelectedOpenings).FullName, typeof(cDeleteAllOpenings).FullName },
                ((PulldownButton)stack[0]).GetItems().Select(b => b.ClassName).ToArray());
            Assert.Equal(typeof(cEHelp).FullName, ((PushButton)stack[1]).ClassName);
        }
    }
}
