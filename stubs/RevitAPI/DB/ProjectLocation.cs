// Stand-in for the Revit API (Autodesk.Revit.DB): the model's place in shared (survey) coordinates.
namespace Autodesk.Revit.DB
{
    /// <summary>A position in shared coordinates: east/west, north/south, elevation and the angle to true north.</summary>
    public class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest;
            NorthSouth = northSouth;
            Elevation = elevation;
            Angle = angle;
        }

        public double EastWest { get; set; }
        public double NorthSouth { get; set; }
        public double Elevation { get; set; }
        public double Angle { get; set; }
    }

    /// <summary>A named location of the model: where its origin lies in shared coordinates.</summary>
    public class ProjectLocation : Element
    {
        public ProjectLocation(Document document, string name = "Internal") : base(document, null, name)
        {
        }

        /// <summary>The shared position of the model's origin.</summary>
        public ProjectPosition Origin { get; set; } = new ProjectPosition(0, 0, 0, 0);

        /// <summary>The shared coordinates of a model point: rotated by the angle, then moved by the origin's offsets.</summary>
        public ProjectPosition GetProjectPosition(XYZ point)
        {
            double c = Math.Cos(Origin.Angle), s = Math.Sin(Origin.Angle);
            return new ProjectPosition(
                Origin.EastWest + point.X * c - point.Y * s,
                Origin.NorthSouth + point.X * s + point.Y * c,
                Origin.Elevation + point.Z,
                Origin.Angle);
        }
    }

    public partial class Document
    {
        private ProjectLocation _activeProjectLocation;

        /// <summary>The active project location when one was made or set; null otherwise (model files).</summary>
        internal ProjectLocation ActiveProjectLocationIfAny => _activeProjectLocation;

        public ProjectLocation ActiveProjectLocation
        {
            get => _activeProjectLocation ??= new ProjectLocation(this);
            set => _activeProjectLocation = value;
        }
    }
}
