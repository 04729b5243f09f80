using System.Diagnostics;
using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>The host's main window as the owner of a modeless form.</summary>
    public class FormWrapper : IWin32Window
    {
        public IntPtr Handle { get; } = Process.GetCurrentProcess().MainWindowHandle;
    }
}
