using System.Windows.Media;

namespace FenteTia.BimTreeCore.UI.Model
{
    /// <summary>A color of a legend and what it means.</summary>
    public class ColorLegendItem
    {
        public ColorLegendItem(string name, Brush color)
        {
            Name = name;
            Color = color;
        }

        public string Name { get; }
        public Brush Color { get; }
    }

    /// <summary>A legend: its title and its colors.</summary>
    public class ColorLegendGroup
    {
        public string Name { get; set; }
        public List<ColorLegendItem> Items { get; set; } = new List<ColorLegendItem>();
    }
}
