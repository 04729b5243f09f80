using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace FenteTia.LoggingUtility.Implementations
{
    /// <summary>
    /// Appends the log lines to a text file on a background thread, in the order they were written, so that logging
    /// does not slow the command down.
    /// </summary>
    public class LoggerTxtAsync : ILogger
    {
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        private string _path;
        private Thread _writer;

        /// <summary>Writes to the text file <paramref name="path"/>; returns this logger.</summary>
        public LoggerTxtAsync SetPath(string path)
        {
            _path = path;
            return this;
        }

        public void WriteLine(string line)
        {
            if (string.IsNullOrEmpty(_path))
            {
                return;
            }

            _lines.Add(line);
            EnsureWriter();
        }

        private void EnsureWriter()
        {
            if (_writer != null)
            {
                return;
            }

            lock (_lines)
            {
                if (_writer != null)
                {
                    return;
                }

                _writer = new Thread(WriteLines) { IsBackground = true, Name = "LoggerTxtAsync" };
                _writer.Start();
            }
        }

        private void WriteLines()
        {
            foreach (string line in _lines.GetConsumingEnumerable())
            {
                try
                {
                    string folder = Path.GetDirectoryName(Path.GetFullPath(_path));
                    if (!string.IsNullOrEmpty(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    File.AppendAllText(_path, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // The line is lost; the next ones are tried again.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
