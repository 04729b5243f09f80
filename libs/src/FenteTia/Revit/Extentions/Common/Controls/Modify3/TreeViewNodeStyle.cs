using System.Drawing;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify3
{
    /// <summary>How a node of an element tree is drawn.</summary>
    public class TreeViewNodeStyle
    {
        public bool Bold { get; set; }
        public Color TextColor { get; set; } = Color.Black;
    }
}
