using System.Diagnostics;
using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>
    /// The host's main window as the owner of a modeless form. A process without a main window (a host that shows none)
    /// gets one hidden window of its own to own its forms, since a form's owner must be a window.
    /// </summary>
    public class FormWrapper : IWin32Window
    {
        private static Form _hiddenOwner;

        public IntPtr Handle { get; } = Process.GetCurrentProcess().MainWindowHandle is var handle && handle != IntPtr.Zero
            ? handle
            : (_hiddenOwner ??= new Form { ShowInTaskbar = false }).Handle;
    }
}
