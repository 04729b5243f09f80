using Autodesk.Revit.UI;

namespace FenteTia.Common.Command
{
    /// <summary>
    /// An external command started in two steps: the host's call keeps the application in <see cref="UiApp"/>, and the
    /// start-up path (licence check, set-up) calls <see cref="Start"/>, the job proper, back.
    /// </summary>
    public interface ICommandStart : IExternalCommand
    {
        UIApplication UiApp { get; set; }

        Result Start();
    }

    /// <summary>A command that needs the library's default files (configurations, shared parameters) copied before it runs.</summary>
    public interface ICommandCopyFiles : ICommandStart
    {
    }
}
