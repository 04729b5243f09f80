using Form = System.Windows.Forms.Form;
using FormWindowState = System.Windows.Forms.FormWindowState;
using WinFormsApplication = System.Windows.Forms.Application;

namespace FenteTia.Utilities
{
    /// <summary>
    /// Helpers for the add-in's WinForms windows.
    /// </summary>
    public static class FormUtilities
    {
        /// <summary>
        /// True when a window named <paramref name="formName"/> is open; that window is then restored if minimized
        /// and brought to the front.
        /// </summary>
        public static bool CheckIfFormIsAlreadyOpenAndBringToFron(string formName)
        {
            Form form = WinFormsApplication.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == formName);
            if (form == null)
            {
                return false;
            }

            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            form.BringToFront();
            form.Activate();
            return true;
        }
    }
}
