// Stand-in for the Revit API (Autodesk.Revit.DB): levels of the model, with their elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        /// <summary>Creates a level at <paramref name="elevation"/> (feet, above the project base point).</summary>
        public Level(Document document, double elevation, string name = null)
            : base(document, document?.Settings.Categories.get_Item(BuiltInCategory.OST_Levels), name ?? "Level")
        {
            Elevation = elevation;
        }

        public double Elevation { get; set; }

        /// <summary>The elevation seen from the project base point; the stand-in keeps both origins the same.</summary>
        public double ProjectElevation => Elevation;

        public static Level Create(Document document, double elevation) => new Level(document, elevation);
    }
}
