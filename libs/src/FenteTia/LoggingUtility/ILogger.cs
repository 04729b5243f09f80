namespace FenteTia.LoggingUtility
{
    /// <summary>
    /// Where the lines of <see cref="Logger"/> go.
    /// </summary>
    public interface ILogger
    {
        /// <summary>Writes one line.</summary>
        void WriteLine(string line);
    }
}
