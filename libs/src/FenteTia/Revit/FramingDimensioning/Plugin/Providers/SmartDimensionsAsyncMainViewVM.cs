using Autodesk.Revit.UI;

namespace FenteTia.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// The view model of the Smart Dimensions window: the host application it dimensions in and the folder of its
    /// configurations and their backups, asked for when needed; it may start from the backups.
    /// </summary>
    public class SmartDimensionsAsyncMainViewVM
    {
        private readonly Func<string> _backupFolderProvider;

        public SmartDimensionsAsyncMainViewVM(bool startWithBackups, Func<string> backupFolderProvider, UIApplication uiApp)
        {
            StartWithBackups = startWithBackups;
            _backupFolderProvider = backupFolderProvider;
            UiApp = uiApp;
        }

        public bool StartWithBackups { get; }

        public UIApplication UiApp { get; }

        public string BackupFolder => _backupFolderProvider?.Invoke();
    }
}
