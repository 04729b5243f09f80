/*
 * Drives a progress status bar from the events of an IProgressReportService. The constructor
 * subscribes Progress_ProgressChanged to the service's Report event, and Dispose removes it. Each
 * report is routed by its designation to small helpers that set the bindable title, comment,
 * visibility, marquee and progress values. The bar starts in indeterminate mode on Init, switches
 * to a counted range on ProgressInit, steps on ProgressNext and is cleared on End. Every helper
 * catches its own exceptions, so a failure inside one helper skips the rest of that helper without
 * reaching the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.Wpf.Extensions.Base;
using FenteTia.Wpf.Extensions.Enums;
using Prism.Events;
using System.Threading.Tasks;

namespace FenteTia.CutOpening.UI.ViewModels
{
    /// <summary>
    /// Class describing status bar ViewModel
    /// </summary>
    public class StatusBarViewModel : BindableBase
    {
        #region Public fields and properties

        /// <summary>
        /// User control instance
        /// </summary>
        private UserControl _instance;
        public UserControl UiInstance { get => _instance; set { _instance = value; } }
        private UiState _uiStatus;
        public UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }


        public ICommand CancelCommand { get; private set; }
        private bool _isIndeterminate;
        /// <summary>
        /// The bar and the cancel button stay hidden until Init and CancelEnable reports arrive.
        /// </summary>
        private Visibility _isBarVisible = Visibility.Hidden;
        public Visibility IsBarVisible
        {
            get => _isBarVisible;
            set => SetProperty(ref _isBarVisible, value);
        }

        private Visibility _isCancelVisible = Visibility.Hidden;
        public Visibility IsCancelVisible
        {
            get => _isCancelVisible;
            set => SetProperty(ref _isCancelVisible, value);
        }

        /// <summary>
        /// True only for Visibility.Visible; Hidden and Collapsed both count as not shown.
        /// </summary>
        public bool IsShown => (_isBarVisible == Visibility.Visible) ? true : false;
        public bool IsIndeterminate { get => _isIndeterminate; set => SetProperty(ref _isIndeterminate, value); }

        /// <summary>
        /// Both values start at 0. MaximumValue is set by ProgressInit, and Reset sets both back to
        /// 0.
        /// </summary>
        private int _maxValue, _currentValue;

        public int MaximumValue
        {
            get => _maxValue;
            set => SetProperty(ref _maxValue, value);
        }

        public int CurrentValue
        {
            get => _currentValue;
            set => SetProperty(ref _currentValue, value);
        }

        private string _titleText;

        public string TitleText
        {
            get => _titleText;
            set => SetProperty(ref _titleText, value);
        }

        private string _commentsText;

        public string CommentsText
        {
            get => _commentsText;
            set => SetProperty(ref _commentsText, value);
        }

        #endregion Public fields and properties

        #region Private fields

        private readonly IProgressReportService _progressReportingService;
        private readonly IEventAggregator _eventAggregator;

        #endregion Private fields

        #region Construction

        public StatusBarViewModel(IEventAggregator eventAggregator, IProgressReportService progressReportingService)
        {
            _eventAggregator = eventAggregator;
            CancelCommand = new RelayCommand(this.ExecuteCancelCommand);
            _progressReportingService = progressReportingService;
            _progressReportingService.Report += Progress_ProgressChanged;
        }

        /// <summary>
        /// Cancellation is delegated to the service, and any exception from it is discarded, so the
        /// command never throws into the view.
        /// </summary>
        private void ExecuteCancelCommand(object obj)
        {
            try
            {
                _progressReportingService.Cancel();
            }
            catch (Exception) { }
        }

        private void Progress_ProgressChanged(object sender, ProgressReportingArgs e)
        {
            UpdateStatusBar(e);
        }

        #endregion Construction

        #region Public methods

        private void UpdateStatusBar(ProgressReportingArgs e)
        {
            // Designations not listed here fall to the default branch and are ignored.
            switch (e.Designation)
            {
                case ProgressReportType.Init:
                    Show(e.Title, e.Comment);
                    break;

                case ProgressReportType.End:
                    Hide();
                    break;

                case ProgressReportType.CancelEnable:
                    ShowCancel();
                    break;

                case ProgressReportType.CancelDisable:
                    HideCancel();
                    break;

                case ProgressReportType.ProgressInit:
                    ProgressInit(e.MaxValue);
                    break;

                case ProgressReportType.ProgressNext:
                    ProgressNext();
                    break;

                case ProgressReportType.SetTitle:
                    SetTitle(e.Title);
                    break;

                case ProgressReportType.SetComment:
                    SetComment(e.Comment);
                    break;

                case ProgressReportType.SetMarque:
                    SetMarque();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Switches the bar from marquee to a determinate range but leaves CurrentValue as it is,
        /// so counting continues from any earlier value.
        /// </summary>
        private void ProgressInit(int maxValue)
        {
            try
            {
                SetMarque(false);
                MaximumValue = maxValue;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Starts in marquee mode; the range only appears once a ProgressInit report arrives.
        /// </summary>
        private void Show(string title = "", string comment = "")
        {
            try
            {
                SetMarque();
                SetTitle(title);
                SetComment(comment);
                ShowBar();
            }
            catch (Exception) { }
        }

        private void Hide()
        {
            try
            {
                // Because the reset only happens when the bar is visible, an End report on a
                // hidden bar leaves MaximumValue, CurrentValue, the texts and the cancel button
                // untouched.
                if (IsShown)
                {
                    Reset();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the counters, texts and visibilities to their starting values and sets
        /// IsIndeterminate to true, so the next Init begins from an empty, indeterminate bar.
        /// </summary>
        private void Reset()
        {
            try
            {
                MaximumValue = 0;
                CurrentValue = 0;
                SetMarque();
                SetTitle("");
                SetComment("");
                HideCancel();
                HideBar();
            }
            catch (Exception) { }
        }

        private void ShowCancel()
        {
            try
            {
                IsCancelVisible = Visibility.Visible;
            }
            catch (Exception) { }
        }

        private void HideCancel()
        {
            try
            {
                IsCancelVisible = Visibility.Hidden;
            }
            catch (Exception) { }
        }

        private void ShowBar()
        {
            try
            {
                IsBarVisible = Visibility.Visible;
            }
            catch (Exception) { }
        }

        private void HideBar()
        {
            try
            {
                IsBarVisible = Visibility.Hidden;
            }
            catch (Exception) { }
        }

        private void SetComment(string comment)
        {
            try
            {
                CommentsText = comment;
            }
            catch (Exception) { }
        }

        private void SetTitle(string title)
        {
            try
            {
                TitleText = title;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Defaults to indeterminate, so calls without an argument turn the marquee on; only
        /// ProgressInit passes false.
        /// </summary>
        private void SetMarque(bool isIndeterminate = true)
        {
            try
            {
                IsIndeterminate = isIndeterminate;
            }
            catch (Exception) { }
        }

        private void ProgressNext()
        {
            try
            {
                // The count never passes MaximumValue. With a maximum of 3, the first three calls
                // give 1, 2 and 3, and a fourth call leaves it at 3. With a maximum of 0, it stays
                // at 0.
                if (CurrentValue + 1 <= MaximumValue)
                    CurrentValue++;
            }
            catch (Exception) { }
        }

        private Task _taskDoEvent { get; set; }

        public void ShowBarInNewThread(string title = "", string comment = "")
        {
            try
            {
                // Show runs in a task started by Task.Factory.StartNew, so its property changes
                // are raised from that task. The method returns without waiting and keeps the task
                // in _taskDoEvent.
                _taskDoEvent = Task.Factory.StartNew(() =>
                {
                    Show(title, comment);
                });
            }
            catch (Exception) { }
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            try
            {
                // Detaching the handler stops further Report events from updating this view model
                // after disposal.
                _progressReportingService.Report -= Progress_ProgressChanged;
            }
            catch (Exception) { }
        }
        #endregion Public methods
    }
}
