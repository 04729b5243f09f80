/*
 * Reads elements by running a new Core that is given the UI application, message, element set and
 * the key "commandReadElements", with an empty action parameter. After Start, Core's message is
 * written back to the ref parameter and its Result is returned.
 */
namespace FenteTia.CutOpening.Structural.Commands
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using FenteTia.ElementUtils;
    using FenteTia.CutOpening.Mui;
    using FenteTia.Utilities.AppDomainUtils;
    using FenteTia.CutOpening.Structural.Properties;
    using System;

    [Transaction(TransactionMode.Manual)]
    public class CommandReadElements : IExternalCommand, IExternalCommandAvailability
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.uiApp = commandData.Application;
            core.message = message;
            core.elements = elements;            
            core.action = "commandReadElements";
            core.actionParam = String.Empty;
            core.Start();
            message = core.message;
            return core.Result;
        }

        /// <summary>
        /// Returns true in every context, so the command is always enabled.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
