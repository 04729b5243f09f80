namespace FenteTia.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of the view models of windows: the view calls <see cref="ViewLoaded"/> once it is loaded, asks
    /// <see cref="CanClose"/> before closing, and closes when the view model raises <see cref="Close"/> through
    /// <see cref="CloseView"/>.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        /// <summary>Asks the view to close; the argument is the dialog result (true for a confirmed dialog).</summary>
        public event Action<bool> Close;

        private Enums.UiState _uiStatus;

        /// <summary>Whether the view takes commands now or is busy.</summary>
        public Enums.UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }

        /// <summary>The window that shows this view model.</summary>
        public object ParentUIWindow { get; set; }

        /// <summary>Called by the view once it is loaded.</summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>Whether the view may close now.</summary>
        public virtual bool CanClose(object parameter = null) => true;

        /// <summary>Asks the view to close with the dialog result <paramref name="isPositiveCase"/>.</summary>
        public void CloseView(bool isPositiveCase)
        {
            Close?.Invoke(isPositiveCase);
        }
    }
}
