/*
 * Joins or unjoins openings by configuring a Core with the UI application, message, element set
 * and the key "CommandJoinUnjoinOpenings". It then calls Start and returns Core's message and
 * Result. The manual transaction mode leaves transaction handling to the code that runs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.ElementUtils;
using FenteTia.Utilities.AppDomainUtils;
using System;

namespace FenteTia.CutOpening.Structural.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class CommandJoinUnjoinOpenings : IExternalCommand, IExternalCommandAvailability
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.uiApp = commandData.Application;
            core.message = message;
            core.elements = elements;            
            core.action = "CommandJoinUnjoinOpenings";
            core.actionParam = String.Empty;
            core.Start();
            // Core's message is read only after Start has finished, so this must stay after that
            // call.
            message = core.message;
            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
