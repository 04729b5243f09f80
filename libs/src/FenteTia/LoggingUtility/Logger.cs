using System.Reflection;
using System.Text;

namespace FenteTia.LoggingUtility
{
    /// <summary>
    /// The log of the add-in: each call writes one time-stamped line (with the method, the error and the item it is
    /// about, when given) to the logger set by <see cref="SetLogger"/>. Without a logger nothing is written.
    /// </summary>
    public static class Logger
    {
        private static ILogger _logger;

        /// <summary>Sends the following lines to <paramref name="logger"/>.</summary>
        public static void SetLogger(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>True while no logger is set.</summary>
        public static bool IsEmpty() => _logger == null;

        public static void WriteLine(string message) => Write(message, null, null, null, false);

        public static void WriteLine(Exception exception) => Write(null, null, exception, null, false);

        public static void WriteLine(string message, Exception exception) => Write(message, null, exception, null, false);

        /// <summary>Logs <paramref name="exception"/> raised while handling <paramref name="item"/>.</summary>
        public static void WriteLine(string message, Exception exception, object item) => Write(message, null, exception, item, true);

        public static void WriteLine(Exception exception, object item) => Write(null, null, exception, item, true);

        public static void WriteLine(MethodBase method, Exception exception) => Write(null, method, exception, null, false);

        /// <summary>Logs <paramref name="exception"/> raised in <paramref name="method"/> while handling <paramref name="item"/>.</summary>
        public static void WriteLine(MethodBase method, Exception exception, object item) => Write(null, method, exception, item, true);

        /// <summary>Logs <paramref name="message"/> from <paramref name="method"/> about <paramref name="item"/>.</summary>
        public static void WriteLine(string message, MethodBase method, object item) => Write(message, method, null, item, true);

        private static void Write(string message, MethodBase method, Exception exception, object item, bool hasItem)
        {
            ILogger logger = _logger;
            if (logger == null)
            {
                return;
            }

            var line = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            if (method != null)
            {
                line.Append(" [").Append(method.DeclaringType?.FullName).Append('.').Append(method.Name).Append(']');
            }

            if (!string.IsNullOrEmpty(message))
            {
                line.Append(' ').Append(message);
            }

            if (hasItem)
            {
                line.Append(" (item: ").Append(item?.ToString() ?? "null").Append(')');
            }

            if (exception != null)
            {
                line.Append(' ').Append(exception);
            }

            try
            {
                logger.WriteLine(line.ToString());
            }
            catch (Exception)
            {
                // A failing log must never stop the command that logs.
            }
        }
    }
}
