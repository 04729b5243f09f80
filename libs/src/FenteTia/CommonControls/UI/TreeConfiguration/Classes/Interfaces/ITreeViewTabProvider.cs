namespace FenteTia.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>
    /// A tab of a node of the configuration tree window: its key, caption, side image and tooltip image, the
    /// settings object it edits and whether it shows the notification circle (a setting that needs attention).
    /// </summary>
    public interface ITreeViewTabProvider
    {
        string TAG { get; set; }

        string DisplayName { get; set; }

        string TabOutterImage { get; set; }

        string TabOutterToolTipImage { get; set; }

        object Data { get; set; }

        bool ShowNotificationCircle { get; set; }
    }
}
