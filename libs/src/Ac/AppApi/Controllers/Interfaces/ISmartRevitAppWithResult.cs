using Autodesk.Revit.UI;
using Ac.AppApi.Models.Menu;

namespace Ac.AppApi.Controllers.Interfaces
{
    /// <summary>A tool the docable menu starts with the host's application, giving the command's result.</summary>
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }

    /// <summary>Builds the docable menu of an add-in: its groups of items, each naming the command class it runs.</summary>
    public interface IDocableMenuCreator
    {
        DocableMenu CreateDocableAplicationMenus(UIApplication uiApp);
    }
}
