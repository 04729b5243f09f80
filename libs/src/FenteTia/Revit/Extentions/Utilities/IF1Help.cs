using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Utilities
{
    /// <summary>A window that opens its help on F1.</summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
