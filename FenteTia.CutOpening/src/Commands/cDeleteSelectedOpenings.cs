/*
 * Deletes only the openings in the current selection by passing InSelection to
 * cDeleteAllOpenings.DeleteOpenings. Execute and Start(UIApplication) store the application and
 * pass the command to Core, while the parameterless Start performs the delete.
 */
using FenteTia.ElementUtils;
using FenteTia.ElementExtentions;
using FenteTia.CutOpening.Structural;
using FenteTia.Common.Command;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cDeleteSelectedOpenings : ICommandStart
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
        /// If reading the selection fails, FilterSelection keeps no pairs, and only existing insert
        /// items can then be deleted.
        /// </summary>
        public Result Start()
        {
            return cDeleteAllOpenings.DeleteOpenings(UiApp, FenteTia.CutOpening.Domain.Enums.InsertCollectionFrom.InSelection);
        }
    }
}
