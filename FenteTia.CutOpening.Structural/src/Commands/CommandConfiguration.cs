/*
 * Runs the openings configuration as a manual-transaction Revit command. It fills a new Core with
 * the UI application, the incoming message and element set, and the action key
 * "cOpeningsConfiguration". It then starts the Core, copies Core's message back through the ref
 * parameter and returns Core's Result.
 */
namespace FenteTia.CutOpening.Structural.Commands
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using FenteTia.ElementUtils;
    using FenteTia.CutOpening.Mui;
    using FenteTia.Utilities.AppDomainUtils;
    using FenteTia.CutOpening.Structural.Properties;
    using Utilities;

    [Transaction(TransactionMode.Manual)]
    public class CommandConfiguration : IExternalCommand, IExternalCommandAvailability
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.uiApp = commandData.Application;
            core.message = message;
            core.elements = elements;
            core.action = "cOpeningsConfiguration";
            core.actionParam = String.Empty;
            core.Start();
            message = core.message;
            return core.Result;
        }

        /// <summary>
        /// Returns true unconditionally, so the command stays enabled whatever categories are
        /// selected.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
