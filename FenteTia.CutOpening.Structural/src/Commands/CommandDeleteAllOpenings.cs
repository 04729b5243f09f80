/*
 * Deletes all openings through a new Core instance. The Core is given the UI application, the
 * message, the element set and the action key "cDeleteAllOpenings", with an empty action
 * parameter. After Start, Core's message and Result are handed back to Revit.
 */
namespace FenteTia.CutOpening.Structural.Commands
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using FenteTia.ElementUtils;
    using FenteTia.Utilities.AppDomainUtils;
    using FenteTia.CutOpening.Mui;
    using FenteTia.CutOpening.Structural.Properties;
    using System;

    [Transaction(TransactionMode.Manual)]
    public class CommandDeleteAllOpenings : IExternalCommand, IExternalCommandAvailability
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.uiApp = commandData.Application;
            core.message = message;
            core.elements = elements;            
            core.action = "cDeleteAllOpenings";
            core.actionParam = String.Empty;
            core.Start();
            // Copying after Start lets any text Core left in message reach Revit through the ref
            // parameter.
            message = core.message;
            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }

}
