/*
 * Deletes only the openings visible in the active view by passing InView to
 * cDeleteAllOpenings.DeleteOpenings. Execute and Start(UIApplication) store the application and
 * pass the command to Core, while the parameterless Start performs the delete.
 */
using FenteTia.ElementUtils;
using FenteTia.ElementExtentions;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Structural;
using FenteTia.Common.Command;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cDeleteInViewOpenings : ICommandStart
    {
        public UIApplication UiApp { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);
            return core.Result;
        }

        /// <summary>
        /// The confirmation dialog, transactions and pair-data rewrite all come from the shared
        /// DeleteOpenings method.
        /// </summary>
        public Result Start()
        {
            return cDeleteAllOpenings.DeleteOpenings(UiApp, FenteTia.CutOpening.Domain.Enums.InsertCollectionFrom.InView);
        }
    }
}
