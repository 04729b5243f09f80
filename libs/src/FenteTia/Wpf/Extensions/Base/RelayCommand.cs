using System.Windows.Input;

namespace FenteTia.Wpf.Extensions.Base
{
    /// <summary>
    /// A command that runs <c>execute</c> with the command parameter; it can run when there is no <c>canExecute</c>
    /// or when <c>canExecute</c> accepts the parameter. Its availability is asked again on <see cref="OnCanExecuteChanged"/>.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public virtual event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        /// <summary>Raises <see cref="CanExecuteChanged"/>, so bound controls ask <see cref="CanExecute"/> again.</summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A <see cref="RelayCommand"/> whose availability is asked again whenever WPF suggests a requery
    /// (<see cref="CommandManager.RequerySuggested"/>), e.g. after input or focus changes.
    /// </summary>
    public class RelayCommandWithRS : RelayCommand
    {
        public RelayCommandWithRS(Action<object> execute, Predicate<object> canExecute = null)
            : base(execute, canExecute)
        {
        }

        public override event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }
}
