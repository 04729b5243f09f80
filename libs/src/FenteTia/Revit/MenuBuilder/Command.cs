using System.Drawing;
using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder
{
    /// <summary>
    /// A command to put on the ribbon: its name, text, assembly and class, its images as bitmaps, and the host's
    /// button once one was made for it.
    /// </summary>
    public class Command
    {
        public Command(string name, string text, string assemblyPath, string className, Bitmap largeImage = null)
        {
            Name = name;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            LargeImage = largeImage;
        }

        public string Name { get; }
        public string Text { get; set; }
        public string AssemblyPath { get; }
        public string ClassName { get; }
        public Bitmap LargeImage { get; set; }
        public Bitmap ToolTipImage { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }

        /// <summary>The button made for the command; null until one is made.</summary>
        public PushButton CreatedButton { get; set; }
    }
}
