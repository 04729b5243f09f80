using System.Drawing;
using System.Windows.Forms;

namespace FenteTia.Revit.Extentions.Common.Controls.Modify2.SideBar
{
    /// <summary>The colour legend of a grid: a swatch and a name for each colour the rows may take.</summary>
    public class ColorsLegendBase : UserControl
    {
        public FlowLayoutPanel flowLayoutPanelColorValues;

        public ColorsLegendBase()
        {
            flowLayoutPanelColorValues = new FlowLayoutPanel { Name = "flowLayoutPanelColorValues", Dock = DockStyle.Fill, AutoSize = true, WrapContents = true };
            Controls.Add(flowLayoutPanelColorValues);
            AutoSize = true;
        }

        /// <summary>The colour of rows that did not change.</summary>
        public void InitializeDefaultColors() => Add(new ColorValue(SystemColors.Window, "No changes", "Unchanged"));

        public void InitializeAdditionalColors(List<ColorValue> colors) => (colors ?? new List<ColorValue>()).ForEach(Add);

        private void Add(ColorValue value)
        {
            var label = new Label { Text = value.Name, AutoSize = true, BackColor = value.Color, BorderStyle = BorderStyle.FixedSingle, Margin = new Padding(3) };
            new ToolTip().SetToolTip(label, value.Description);
            flowLayoutPanelColorValues.Controls.Add(label);
        }
    }
}
