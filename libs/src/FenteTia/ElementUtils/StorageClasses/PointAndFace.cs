using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.StorageClasses
{
    /// <summary>A point found on a face, with the face.</summary>
    public class PointAndFace
    {
        public PointAndFace(XYZ point, Face face)
        {
            Point = point;
            Face = face;
        }

        public XYZ Point { get; set; }
        public Face Face { get; set; }
    }
}
