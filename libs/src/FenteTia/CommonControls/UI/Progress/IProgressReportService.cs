namespace FenteTia.CommonControls.UI.Progress
{
    /// <summary>
    /// Progress shown to the user during a long job: a title and a comment, a counted or running (marquee) bar, and a
    /// cancel button whose press the job reads through <see cref="WasTerminatedByUser"/>. Each call is also raised as
    /// <see cref="Report"/>, for a status bar that shows the progress itself.
    /// </summary>
    public interface IProgressReportService : System.IDisposable
    {
        event System.EventHandler<ProgressReportingArgs> Report;
        void Show(string title = "", string comment = "");
        /// <summary>Shows the progress, with its cancel button when asked.</summary>
        void Show(bool withCancelButton);
        void Hide();
        void Reset();
        void SetTitle(string title);
        void SetComment(string comment);
        void SetStatus(string status);
        void ProgressInit(int maxValue);
        void ProgressNext();
        void ProgressMarque();
        void SetPercentage(int current, int total);
        void ShowCancelButton();
        void HideCancelButton();
        void Cancel();
        bool WasTerminatedByUser();
    }

    /// <summary>What a progress report asks its shower to do.</summary>
    public enum ProgressReportType
    {
        Init,
        End,
        CancelEnable,
        CancelDisable,
        ProgressInit,
        ProgressNext,
        SetTitle,
        SetComment,
        SetMarque
    }

    /// <summary>One progress report: what to do and its texts or bar range.</summary>
    public class ProgressReportingArgs : System.EventArgs
    {
        public ProgressReportType Designation { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public int MaxValue { get; set; }
    }
}
