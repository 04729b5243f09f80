using System.Windows;
using System.Windows.Controls;

namespace FenteTia.CommonControls.UI.Progress
{
    /// <summary>
    /// A progress report shown in a small window of its own: shown with its title and comment, the comment updated at
    /// each step, closed when the report is hidden.
    /// </summary>
    public class ProgressDialogService : ProgressReportService
    {
        private bool _topMost;
        private Window _window;
        private TextBlock _comment;

        public ProgressDialogService()
        {
            Report += OnReport;
        }

        /// <summary>Keeps the window over every other window.</summary>
        public ProgressDialogService ShowAsTopMost(bool topMost)
        {
            _topMost = topMost;
            return this;
        }

        private void OnReport(object sender, ProgressReportingArgs e)
        {
            switch (e.Designation)
            {
                case ProgressReportType.Init:
                    _window?.Close();
                    _comment = new TextBlock { Text = e.Comment, Margin = new Thickness(12) };
                    _window = new Window
                    {
                        Title = e.Title,
                        Content = new StackPanel { Children = { _comment, new System.Windows.Controls.ProgressBar { IsIndeterminate = true, Height = 12, Margin = new Thickness(12) } } },
                        Topmost = _topMost,
                        Width = 360,
                        SizeToContent = SizeToContent.Height,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen
                    };
                    _window.Show();
                    break;
                case ProgressReportType.SetTitle when _window != null:
                    _window.Title = e.Title;
                    break;
                case ProgressReportType.SetComment when _comment != null:
                    _comment.Text = e.Comment;
                    break;
                case ProgressReportType.End:
                    _window?.Close();
                    _window = null;
                    _comment = null;
                    break;
            }
        }
    }
}
