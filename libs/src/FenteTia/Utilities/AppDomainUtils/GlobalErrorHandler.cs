namespace FenteTia.Utilities.AppDomainUtils
{
    /// <summary>
    /// Errors that keep the add-in's tools from starting, kept as data of the current application domain (as
    /// <see cref="ConfigAppDomain"/> keeps its settings), so every module loaded in it sees them.
    /// </summary>
    public static class GlobalErrorHandler
    {
        private const string ErrorsKey = "FenteTia.GlobalErrorHandler.Errors";

        public static bool HaveGlobalErrors() => AppDomain.CurrentDomain.GetData(ErrorsKey) is List<string> errors && errors.Count > 0;
    }
}
