// Stand-in for the usage analytics: nothing is collected or sent.
namespace FenteTia.DataAnalytics.GoogleAnalytics
{
    /// <summary>Usage events of the tools. The stand-in sends nothing.</summary>
    public static class Ga4Helper
    {
        public static void InitializeGA4Tracking(string user, string measurementId, string measurementSecret, string revitVersion, string product, string version)
        {
        }

        public static void SendCommandEventToGa(string command, string result, string parameter)
        {
        }

        public static void SendEvents()
        {
        }
    }

    /// <summary>Usage tracking of windows. The stand-in tracks nothing.</summary>
    public static class Ga4TrackerHelper
    {
        public static void AttachGATrakcingToWindow(System.Windows.Window window, bool trackClosing)
        {
        }
    }

    /// <summary>Parameter values of the analytics events.</summary>
    public static class CommonEventParameterValue
    {
        public const string None = "None";
    }
}
