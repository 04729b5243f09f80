using System.Drawing;

namespace Ac.AppApi.Models.Menu
{
    /// <summary>The docable menu of an add-in: its groups, in the order shown.</summary>
    [Serializable]
    public class DocableMenu
    {
        public List<DocableMenuGroup> MenuGroups { get; } = new List<DocableMenuGroup>();
    }

    /// <summary>A titled group of the docable menu: its items, in the order shown.</summary>
    [Serializable]
    public class DocableMenuGroup
    {
        public DocableMenuDefinition Definition { get; } = new DocableMenuDefinition();

        public List<DockableMenuItem> MenuItems { get; } = new List<DockableMenuItem>();
    }

    /// <summary>What a group shows.</summary>
    [Serializable]
    public class DocableMenuDefinition
    {
        public string Text { get; set; }
    }

    /// <summary>An item of the docable menu: it runs the command class <see cref="ClassName"/> of the assembly <see cref="AssemblyPath"/>.</summary>
    [Serializable]
    public class DockableMenuItem
    {
        public DockableMenuItem(string id, string text, string assemblyPath, string className, Bitmap image)
        {
            Id = id;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string Id { get; }
        public string Text { get; }
        public string AssemblyPath { get; }
        public string ClassName { get; }
        public Bitmap Image { get; }
        public string LongDescription { get; set; }
    }
}
