/*
 * Wraps the shared static LoggerByDataTable log. The write methods append a formatted
 * exclude-reason line for each skipped element. ShowLoggerFromReadHTML takes the number of usable
 * pairs after an HTML read and decides whether work can go on; when none can, it warns or offers
 * the log. Showing the log hides the parent form, shows the grid with an element-selection
 * handler, then clears the log with Dispose. Declining the offer clears it too.
 */
using System.Windows.Forms;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.Common;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Element = Autodesk.Revit.DB.Element;

namespace FenteTia.CutOpening.Structural.Services.Logging;

public static class CutOpeningLogUtility
{
    /// <summary>
    /// The title falls back to loggerFormTitle only when parentForm is null.
    /// </summary>
    public static void ShowLogger(Form parentForm, string notificationMessage, string loggerFormTitle = "")
    {
        if (MessageBox.Show(notificationMessage, parentForm?.Text ?? loggerFormTitle, MessageBoxButtons.YesNo,
                MessageBoxIcon.Information) == DialogResult.Yes)
            ShowLogger(parentForm, loggerFormTitle);
        else
            ///Пользователь отказался открывать лог, значит он не нужен и данные в нём удаляем через метод Dispose.
            LoggerByDataTable.Dispose();
    }

    /// <summary>
    /// Hides the parent while the log grid is shown, then disposes the log before showing the
    /// parent again.
    /// </summary>
    private static void ShowLogger(Form parentForm, string loggerFormTitle = "")
    {
        if (parentForm != null)
            parentForm.Hide();
        ///Заполняем таблицу от датачелла к datagridview: отображаем информацию о пропущенных элементах, если такие есть.
        LoggerByDataTable.ShowLoggerWithElementSelection(parentForm?.Text ?? loggerFormTitle,
            FenteTia.Revit.Extentions.Common.EventHandlers.DataGridViewSelectionChangedEvents
                .LoggerDataGrid_SelectionChanged);
        LoggerByDataTable.Dispose();
        if (parentForm != null)
            parentForm.Show();
    }

    /// <summary>
    /// Метод определяет - показывать лог или нет. 
    /// </summary>
    /// <param name="pairsCount">Количество пар элементов.</param>
    /// <returns>false - Если нет пар элементов. В противном случае - true</returns>
    public static bool ShowLoggerFromReadHTML(
        Form parentForm,
        int pairsCount,
        bool notSupportedHostElements,
        string loggerFormTitle = "")
    {
        // Returns false only when pairsCount is 0. notSupportedHostElements changes only the
        // warning text used when the log is empty, since with entries both paths offer the same
        // report. An exception inside is swallowed and leads to true.
        try
        {
            if (pairsCount == 0)
            /// если нет пар элементов для работы
            {
                if (notSupportedHostElements)
                    /// если есть неподдерживаемые хост-элементы
                {
                    if (!LoggerByDataTable.HasEntries())
                    /// если лог пуст
                    {
                        MessageBoxService.Show(
                            CutOpeningMui.GetString("messageInterferenceCheckDataHasInvalidHostsPro"), null,
                            MessageDialogResult.Ok, MessageDialogIcon.Warning);
                    }
                    else
                    {
                        ShowLogger(parentForm, notificationMessage:
                            CutOpeningMui.GetString("messageAllElementsExcludedReport"), loggerFormTitle);
                    }
                }
                else
                    /// если нет неподдерживаемых хост-элементов
                {
                    /// если есть лог - показываем
                    if (!LoggerByDataTable.HasEntries())
                    /// если лог пуст
                    {
                        MessageBoxService.Show(
                            CutOpeningMui.GetString("messageNoApropriateElements"), null,
                            MessageDialogResult.Ok, MessageDialogIcon.Warning);
                    }
                    else
                    {
                        ShowLogger(parentForm, notificationMessage:
                            CutOpeningMui.GetString("messageAllElementsExcludedReport"), loggerFormTitle);
                    }
                }

                ///нет пар элементов для обработки
                return false;
            }
        }
        catch
        {
        }

        ///есть пары элементов
        return true;
    }

    /// <summary>
    /// The message format receives the element id as {0} and the category name as {1}. NotExcluded
    /// writes nothing, and any failure, such as a null category or a format mismatch, is swallowed.
    /// </summary>
    public static void WriteLineIfNeeded(ExcludeReason excludeReason, Element oElement)
    {
        try
        {
            if (excludeReason != ExcludeReason.NotExcluded)
            {
                try
                {
                    LoggerByDataTable.WriteLine(
                        string.Format(
                            GlobalParametersOpenings.GetExcludeReasonMessage(excludeReason),
                            oElement.Id,
                            oElement.Category.Name),
                        oElement);
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Like WriteLineIfNeeded, but fills the message with name, integer id and category name as
    /// {0}, {1} and {2}.
    /// </summary>
    public static void WriteLineIfNeededForNotSupportedElementByConfiguration(ExcludeReason excludeReason, Element oElement)
    {
        try
        {
            if (excludeReason != ExcludeReason.NotExcluded)
            {
                try
                {
                    LoggerByDataTable.WriteLine(
                        string.Format(
                            GlobalParametersOpenings.GetExcludeReasonMessage(excludeReason),
                            oElement.Name,
                            oElement.Id.IntOrLong(),
                            oElement.Category.Name),
                        oElement);
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }
}
