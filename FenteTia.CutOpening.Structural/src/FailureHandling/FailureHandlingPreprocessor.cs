/*
 * Handles failures raised while a transaction commits. Warnings are deleted, and any other error
 * outside a fixed set of cut failures is left untouched, ending in Continue. A cut failure is
 * shown to the user in an error dialog, then resolved and rolled back. The ignoreError flag lives
 * on the instance, so after the user picks Ignore, later cut failures through the same
 * preprocessor are rolled back without a dialog. A failure that already has three or more
 * attempted resolution types aborts immediately with a message.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.CutOpening.Mui;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Structural.FailureHandling
{
    public class FailureHandlingPreprocessor: IFailuresPreprocessor
    {
        /// <summary>
        /// Set when the user answers the dialog with Ignore and never reset here, so it suppresses
        /// all later dialogs for this instance.
        /// </summary>
        public bool ignoreError = false;
        public UIApplication _uiApp;

        public FailureHandlingPreprocessor()
        {
        }

        public FailureHandlingPreprocessor(UIApplication uiApp)
        {
            _uiApp = null;
            _uiApp = uiApp;
        }
        public FailureProcessingResult PreprocessFailures(Autodesk.Revit.DB.FailuresAccessor failuresAccessor)
        {
            IList<FailureResolutionType> unresolvableAttemptedResolutionTypes = new List<FailureResolutionType>();
            IList<FailureMessageAccessor> unresolvableFailures = new List<FailureMessageAccessor>();

            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();

            string transactionName = failuresAccessor.GetTransactionName();

            foreach (FailureMessageAccessor failureMessageAccessor in failureMessages)
            {
                List<FailureResolutionType> resolutionTypes = failuresAccessor.GetAttemptedResolutionTypes(failureMessageAccessor).ToList();
                // For example, a failure with two attempted resolution types is processed
                // normally, while one with three shows the message, titled with the component
                // name, and rolls back.
                if (resolutionTypes.Count >= 3)
                {
                    string name = ConfigAppDomain.GetComponentName();
                    string message = CutOpeningMui.GetString("messageFailureResolveFail");
                    TaskDialog.Show(name, message);
                    return FailureProcessingResult.ProceedWithRollBack;
                }

                FailureSeverity failureSeverity = failureMessageAccessor.GetSeverity();
                // Deleted warnings are not reported to the user and do not stop the commit.
                if (failureSeverity == FailureSeverity.Warning)
                {
                    failuresAccessor.DeleteWarning(failureMessageAccessor);
                }
                else
                {
                    FailureDefinitionId failureDefinitionId = failureMessageAccessor.GetFailureDefinitionId();
                    string messageText = failureMessageAccessor.GetDescriptionText();

                    // Only these cut failures are handled here; any other error falls through to
                    // the next message.
                    if (failureDefinitionId == BuiltInFailures.CutFailures.CannotCutGeometry ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CantCutHostWithInstance ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOut ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutError ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutGen ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutGenError ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutGenWarn ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutWarn ||
                        failureDefinitionId == BuiltInFailures.CutFailures.CutoutNotCuttingAnything ||
                        failureDefinitionId == BuiltInFailures.CutFailures.HostCutoutForInsertionFailure)
                    {   
                        if (!ignoreError)
                        {
                            ErrorHandlingMessage errorDialog = new ErrorHandlingMessage();
                            // The progress display is hidden while the modal dialog is open and
                            // restored afterwards only if it was visible before.
                            bool progress = ProgressUtilities.IsShown();
                            ProgressUtilities.Hide();
                            // This failure gets a fixed localized text; the others use Revit's own
                            // description. Both are followed by the skip message.
                            if (failureDefinitionId == BuiltInFailures.CutFailures.CannotCutInstanceOutGenError)
                            {
                                errorDialog.labelErrorMessage.Text = CutOpeningMui.GetString("messageCantCutInstance") + CutOpeningMui.GetString("messageSkipMessage");
                            }
                            else
                            {
                                errorDialog.labelErrorMessage.Text = failureMessageAccessor.GetDescriptionText() + CutOpeningMui.GetString("messageSkipMessage");
                            }

                            if (_uiApp != null)
                            {
                                List<ElementId> failingElementIds = failureMessageAccessor.GetFailingElementIds().ToList();
                                // With more than one failing element, the view shows the first one
                                // that still resolves in the active document and then stops. A
                                // single failing element is not shown.
                                if (failingElementIds != null && failingElementIds.Count > 1)
                                {
                                    for (int i = 0; i < failingElementIds.Count; i++)
                                    {
                                        var elem = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, failingElementIds[i]);
                                        if (elem != null)
                                        {
                                            _uiApp.ActiveUIDocument.ShowElements(elem);
                                            break;
                                        }
                                    }
                                }
                            }

                            System.Threading.Thread.Sleep(100);
                            // Only the Ignore button sets the flag; any other result leaves it, so
                            // the next cut failure shows the dialog again.
                            if (errorDialog.ShowDialog() == System.Windows.Forms.DialogResult.Ignore)
                            {
                                ignoreError = true;
                            }
                            if (progress)
                            {
                                ProgressUtilities.Show();
                            }
                        }
                        // This runs whether or not the dialog was shown. The first matching cut
                        // failure ends the loop, so later messages are not examined.
                        failuresAccessor.ResolveFailure(failureMessageAccessor);
                        return FailureProcessingResult.ProceedWithRollBack;
                    }
                }
            }
            // Reached only when no failure forced a rollback, after every warning in the list has
            // been deleted.
            return FailureProcessingResult.Continue;
        }
    }
}
