using FenteTia.Revit.Extentions.Utilities;

namespace FenteTia.ProgressBar
{
    /// <summary>The progress report of a grid command: the same report as <see cref="ProgressUtilities"/>.</summary>
    public static class Progress
    {
        public static void Show(string title, bool showCancel = false, bool topMost = false) => ProgressUtilities.Show(title, showCancel);

        public static void ProgressMargue() => ProgressUtilities.ProgressMargue();

        public static void SetComment(string comment) => ProgressUtilities.SetComment(comment);

        public static void Hide() => ProgressUtilities.Hide();
    }
}
