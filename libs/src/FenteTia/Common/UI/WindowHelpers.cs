using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Revit.UI;

namespace FenteTia.Common.UI
{
    /// <summary>Makes a window of an add-in a child of the host's main window, so it stays over it and closes with it.</summary>
    public static class RevitOwnerWindowHandler
    {
        public static void SetOwner(Window window)
        {
            IntPtr hostWindow = Process.GetCurrentProcess().MainWindowHandle;
            if (window != null && hostWindow != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = hostWindow;
            }
        }
    }

    /// <summary>The help command of a window (F1): it opens the tool's help page.</summary>
    public static class WindowHelpCommand
    {
        public static void SetWindowHelpCommand(Window window, string helpUrl)
        {
            if (window == null || string.IsNullOrWhiteSpace(helpUrl))
            {
                return;
            }

            window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help,
                (sender, e) => Process.Start(new ProcessStartInfo(helpUrl) { UseShellExecute = true })));
        }
    }

    /// <summary>
    /// Keeps a modeless window to the document it was opened on: when the host, idle, has another document active (or
    /// none), the window is closed. It follows the host from construction until the window closes.
    /// </summary>
    public class ModlessWindowDocumentChangingHelper
    {
        private readonly Window _window;
        private readonly UIApplication _uiApp;
        private readonly Autodesk.Revit.DB.Document _document;

        public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp)
        {
            _window = window;
            _uiApp = uiApp;
            _document = uiApp?.ActiveUIDocument?.Document;
            if (_window == null || _uiApp == null)
            {
                return;
            }

            _uiApp.Idling += OnIdling;
            _window.Closed += (sender, e) => _uiApp.Idling -= OnIdling;
        }

        private void OnIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            if (_uiApp.ActiveUIDocument?.Document != _document)
            {
                _window.Close();
            }
        }
    }
}
