using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.Enums;

namespace FenteTia.CommonControls.UI.Progress
{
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

    /// <summary>One step of a progress report: what changed, with its title, comment or number of steps.</summary>
    public class ProgressReportingArgs : EventArgs
    {
        public ProgressReportType Designation { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public int MaxValue { get; set; }
    }

    /// <summary>Reports the progress of a long task to whoever shows it, and whether the user cancelled it.</summary>
    public interface IProgressReportService : IDisposable
    {
        event EventHandler<ProgressReportingArgs> Report;

        /// <summary>Marks the view model busy while the progress is shown, and ready again when it is hidden.</summary>
        IProgressReportService SetParentsUiState(ViewModelBase parent);

        void Show(string title = "", string comment = "");
        void Hide();
        void Reset();
        void SetTitle(string title);
        void SetComment(string comment);
        void SetStatus(string status);
        void ProgressInit(int maxValue);
        void ProgressNext();
        void ProgressMarque();
        void SetPercentage(int current, int total);
        void SetPercentage(string text);
        void ShowCancelButton();
        void HideCancelButton();
        void Cancel();
        bool WasTerminatedByUser();
    }

    /// <summary>Reports each step as a <see cref="ProgressReportingArgs"/> through <see cref="Report"/>.</summary>
    public class ProgressReportService : IProgressReportService
    {
        private ViewModelBase _parent;
        private bool _cancelled;

        public event EventHandler<ProgressReportingArgs> Report;

        public IProgressReportService SetParentsUiState(ViewModelBase parent)
        {
            _parent = parent;
            return this;
        }

        private void Raise(ProgressReportType type, string title = null, string comment = null, int maxValue = 0) =>
            Report?.Invoke(this, new ProgressReportingArgs { Designation = type, Title = title, Comment = comment, MaxValue = maxValue });

        public void Show(string title = "", string comment = "")
        {
            _cancelled = false;
            if (_parent != null)
            {
                _parent.UiStatus = UiState.Busy;
            }

            Raise(ProgressReportType.Init, title, comment);
        }

        public void Hide()
        {
            Raise(ProgressReportType.End);
            if (_parent != null)
            {
                _parent.UiStatus = UiState.Ready;
            }
        }

        public void Reset()
        {
            Raise(ProgressReportType.SetMarque);
            Raise(ProgressReportType.SetTitle, string.Empty);
            Raise(ProgressReportType.SetComment, comment: string.Empty);
            Raise(ProgressReportType.CancelDisable);
        }

        public void SetTitle(string title) => Raise(ProgressReportType.SetTitle, title);
        public void SetComment(string comment) => Raise(ProgressReportType.SetComment, comment: comment);
        public void SetStatus(string status) => SetComment(status);

        public void ProgressInit(int maxValue) => Raise(ProgressReportType.ProgressInit, maxValue: maxValue);

        public void ProgressNext() => Raise(ProgressReportType.ProgressNext);
        public void ProgressMarque() => Raise(ProgressReportType.SetMarque);

        /// <summary>Shows how far the task is, as a percentage of <paramref name="total"/>.</summary>
        public void SetPercentage(int current, int total) => SetPercentage(total <= 0 ? string.Empty : $"{current * 100 / total} %");

        public void SetPercentage(string text) => SetComment(text);
        public void ShowCancelButton() => Raise(ProgressReportType.CancelEnable);
        public void HideCancelButton() => Raise(ProgressReportType.CancelDisable);
        public void Cancel() => _cancelled = true;
        public bool WasTerminatedByUser() => _cancelled;

        public void Dispose()
        {
            Report = null;
        }
    }

    /// <summary>A progress report that goes nowhere and is never cancelled.</summary>
    public class EmptyProgressReporter : ProgressReportService
    {
        public static readonly IProgressReportService Empty = new EmptyProgressReporter();
    }
}
