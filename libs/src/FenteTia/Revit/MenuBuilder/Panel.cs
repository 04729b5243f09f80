using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder
{
    /// <summary>A ribbon panel to build: its id and name, and the host's panel once <see cref="MenuCreator"/> made it.</summary>
    public class Panel
    {
        public Panel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }

        /// <summary>The host's panel; null until <see cref="MenuCreator.Create(UIControlledApplication, Panel, string)"/>.</summary>
        public RibbonPanel CreatedPanel { get; set; }
    }
}
