namespace FenteTia.CutOpening.Structural.Commands
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;

    /// <summary>
    /// Written for the build (named by the ribbon, absent from the first commit): the structural-openings settings
    /// command, through Core's "cStructuralOpeningsConfig" action as the other commands of this folder.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CommandStructuralOpeningsConfig : IExternalCommand, IExternalCommandAvailability
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.uiApp = commandData.Application;
            core.message = message;
            core.elements = elements;
            core.action = "cStructuralOpeningsConfig";
            core.actionParam = String.Empty;
            core.Start();
            message = core.message;
            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
