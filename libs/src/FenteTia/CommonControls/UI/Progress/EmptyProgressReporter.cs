namespace FenteTia.CommonControls.UI.Progress
{
    /// <summary>
    /// The progress of a job run without a shower: every report is raised as <see cref="Report"/> and nothing is
    /// shown; it is cancelled only through <see cref="Cancel"/>.
    /// </summary>
    public class EmptyProgressReporter : IProgressReportService
    {
        private bool _cancelled;

        public static IProgressReportService Empty => new EmptyProgressReporter();

        public event System.EventHandler<ProgressReportingArgs> Report;

        private void Raise(ProgressReportType type, string title = null, string comment = null, int max = 0) =>
            Report?.Invoke(this, new ProgressReportingArgs { Designation = type, Title = title, Comment = comment, MaxValue = max });

        public void Show(string title = "", string comment = "")
        {
            _cancelled = false;
            Raise(ProgressReportType.Init, title, comment);
        }

        public void Show(bool withCancelButton)
        {
            Show();
            if (withCancelButton)
            {
                ShowCancelButton();
            }
        }

        public void Hide() => Raise(ProgressReportType.End);
        public void Reset() => _cancelled = false;
        public void SetTitle(string title) => Raise(ProgressReportType.SetTitle, title);
        public void SetComment(string comment) => Raise(ProgressReportType.SetComment, comment: comment);
        public void SetStatus(string status) => Raise(ProgressReportType.SetComment, comment: status);
        public void ProgressInit(int maxValue) => Raise(ProgressReportType.ProgressInit, max: maxValue);
        public void ProgressNext() => Raise(ProgressReportType.ProgressNext);
        public void ProgressMarque() => Raise(ProgressReportType.SetMarque);
        public void SetPercentage(int current, int total) { }
        public void ShowCancelButton() => Raise(ProgressReportType.CancelEnable);
        public void HideCancelButton() => Raise(ProgressReportType.CancelDisable);
        public void Cancel() => _cancelled = true;
        public bool WasTerminatedByUser() => _cancelled;
        public void Dispose() { }
    }
}
