using System.Drawing;

namespace FenteTia.Revit.Extentions.Common.Controls
{
    /// <summary>One entry of a colors legend: the color, its caption and an optional longer description.</summary>
    public class ColorValue
    {
        public ColorValue(Color color, string name, string description)
        {
            Color = color;
            Name = name;
            Description = description;
        }

        public Color Color { get; }
        public string Name { get; }
        public string Description { get; }
    }
}
