using System.ComponentModel;

namespace FenteTia.Wpf.Extensions.Base
{
    /// <summary>
    /// A view model that keeps the input errors of its properties: <see cref="UiErrors"/> maps a property name to its
    /// message, and WPF bindings with data-error validation show them.
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : ViewModelBase, IDataErrorInfo
    {
        protected readonly Dictionary<string, string> _uiErrors = new Dictionary<string, string>();

        /// <summary>Input errors by property name.</summary>
        public Dictionary<string, string> UiErrors => _uiErrors;

        /// <summary>All messages, one per line; empty when there is no error.</summary>
        public string Error => string.Join(Environment.NewLine, _uiErrors.Values);

        /// <summary>The message of <paramref name="columnName"/>, or null when it has no error.</summary>
        public string this[string columnName] => columnName != null && _uiErrors.TryGetValue(columnName, out string message) ? message : null;
    }
}
