using System.Drawing;
using Autodesk.Revit.UI;

namespace FenteTia.CutOpening.Domain.Global
{
    /// <summary>
    /// A ribbon command: the button's name, text, the assembly and class of its external command, its images,
    /// tooltip and description, and the button once one was made from it.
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

        public string Name { get; set; }

        public string Text { get; set; }

        public string AssemblyPath { get; set; }

        public string ClassName { get; set; }

        public Bitmap LargeImage { get; set; }

        public Bitmap ToolTipImage { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        /// <summary>The button made from this command; null while none is.</summary>
        public PushButton CreatedButton { get; set; }
    }
}
