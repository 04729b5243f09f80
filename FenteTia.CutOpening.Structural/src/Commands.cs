using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.CutOpening.Structural
{
    /// <summary>
    /// Основная функция для создания/обновления параметрических проемов в стеках и перекрытиях по инженерным системам.
    /// </summary>
    [TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class commandInsertStructuralOpenings : IExternalCommand, IExternalCommandAvailability
    {
        /// <summary>
        /// Метод вызова команды.
        /// </summary>
        /// <param name="commandData">Объект, предоставляющий доступ к объектам API Revit.</param>
        /// <param name="message">Содержит сообщения об ошибках, которые можно отобразить при невыполнении команды или если результат выполнения команды равен IExternalCommand.Failed или IExternalCommand.Cancelled. Если непустая строка возвращается в качестве части IExternalCommand.Succeeded, то также отображается диалоговое окно.</param>
        /// <param name="elements">Набор элементов, на которые ссылается нажатая кнопкка, реализующая функцию.</param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Each run builds a fresh Core, so no state carries over between invocations of the
            // command.
            Core revitApp = new Core();
            revitApp.uiApp = commandData.Application;
            // The incoming message is handed to Core and read back after Start, so Core can
            // replace the text Revit shows on failure.
            revitApp.message = message;
            revitApp.elements = elements;
            // The action name is the class name, which Core uses to choose the work to do;
            // renaming this class changes that value.
            revitApp.action = nameof(FenteTia.CutOpening.Structural.commandInsertStructuralOpenings);
            revitApp.actionParam = string.Empty;

            revitApp.Start();

            // Copying the message back through the ref parameter is what lets Revit display Core's
            // error text.
            message = revitApp.message;

            return revitApp.Result;
        }

        /// <summary>
        /// Метод, проверяющий доступность команды.
        /// </summary>
        /// <param name="applicationData"></param>
        /// <param name="selectedCategories"></param>
        /// <returns></returns>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // The command is available in every context, whatever is selected.
            return true;
        }
    }

    /// <summary>
    /// Основная функция для создания/обновления параметрических проемов в стеках и перекрытиях по инженерным системам.
    /// </summary>
    [TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class commandInsertUpdateStructuralOpenings : IExternalCommand, IExternalCommandAvailability
    {
        /// <summary>
        /// Метод вызова команды.
        /// </summary>
        /// <param name="commandData">Объект, предоставляющий доступ к объектам API Revit.</param>
        /// <param name="message">Содержит сообщения об ошибках, которые можно отобразить при невыполнении команды или если результат выполнения команды равен IExternalCommand.Failed или IExternalCommand.Cancelled. Если непустая строка возвращается в качестве части IExternalCommand.Succeeded, то также отображается диалоговое окно.</param>
        /// <param name="elements">Набор элементов, на которые ссылается нажатая кнопкка, реализующая функцию.</param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core revitApp = new Core();
            revitApp.uiApp = commandData.Application;
            revitApp.message = message;
            revitApp.elements = elements;
            // Unlike the other command, the action is a fixed string, so renaming this class does
            // not change the selected work.
            revitApp.action = "cStructuralOpenings";
            revitApp.actionParam = string.Empty;

            revitApp.Start();

            message = revitApp.message;

            return revitApp.Result;
        }

        /// <summary>
        /// Метод, проверяющий доступность команды.
        /// </summary>
        /// <param name="applicationData"></param>
        /// <param name="selectedCategories"></param>
        /// <returns></returns>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Always available, with no check on the active document or selection.
            return true;
        }
    }
}
