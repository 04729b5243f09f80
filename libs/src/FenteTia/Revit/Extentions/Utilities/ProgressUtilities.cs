namespace FenteTia.Revit.Extentions.Utilities
{
    /// <summary>
    /// The progress report of a long command: shown or hidden, a status line, a comment, a percentage and a counter
    /// of done steps. Each change is written to the trace.
    /// </summary>
    public static class ProgressUtilities
    {
        private static int _total;
        private static bool _countInComment;

        public static bool Shown { get; private set; }
        public static bool CancelButtonShown { get; private set; }
        public static bool Marquee { get; private set; }
        public static string Status { get; private set; } = string.Empty;
        public static string Comment { get; private set; } = string.Empty;
        public static string Percentage { get; private set; } = string.Empty;
        public static int Counter { get; private set; }

        public static bool IsShown() => Shown;

        public static void Show()
        {
            Shown = true;
            Trace("shown");
        }

        /// <summary>Shows the report under the status <paramref name="title"/>, with a cancel button when asked.</summary>
        public static void Show(string title, bool showCancel = false, bool topMost = false)
        {
            SetStatus(title);
            CancelButtonShown = showCancel;
            Show();
        }

        public static void Hide()
        {
            Shown = false;
            CancelButtonShown = false;
        }

        public static void ShowCancelButton() => CancelButtonShown = true;

        public static void HideCancel() => CancelButtonShown = false;

        public static void SetStatus(string status)
        {
            Status = status ?? string.Empty;
            Trace(Status);
        }

        /// <summary>Sets the comment line; with <paramref name="show"/> the report is shown too.</summary>
        public static void SetComment(string comment, bool show = true)
        {
            Comment = comment ?? string.Empty;
            if (show)
            {
                Shown = true;
            }

            Trace(Comment);
        }

        public static void SetPercentage(string text) => Percentage = text ?? string.Empty;

        /// <summary>Shows <paramref name="done"/> of <paramref name="total"/> as a whole percentage.</summary>
        public static void SetPercentage(int done, int total) =>
            Percentage = total <= 0 ? string.Empty : $"{Math.Min(100, done * 100 / total)}%";

        /// <summary>Switches to a running bar with no known end.</summary>
        public static void ProgressMargue()
        {
            Marquee = true;
            Percentage = string.Empty;
        }

        /// <summary>Starts counting steps up to <paramref name="total"/>; with <paramref name="countInComment"/> the count shows in the comment.</summary>
        public static void InitCounter(int total, bool countInComment = false)
        {
            _total = total;
            _countInComment = countInComment;
            Counter = 0;
            Marquee = false;
            SetPercentage(0, total);
        }

        /// <summary>Counts one step more; with <paramref name="updateComment"/> the comment shows "done / total".</summary>
        public static void IncrementProgressCounter(bool updateComment = false)
        {
            Counter++;
            SetPercentage(Counter, _total);
            if (updateComment || _countInComment)
            {
                Comment = $"{Counter} / {_total}";
            }
        }

        private static void Trace(string text) => System.Diagnostics.Trace.WriteLine($"[progress] {text}");
    }
}
