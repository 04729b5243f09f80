using Autodesk.Revit.DB;

namespace FenteTia.Geometry.DataClasses
{
    /// <summary>A face, the reference that points at it and the transform that places it in the document (identity when none).</summary>
    public class FaceAndReference
    {
        public FaceAndReference(Face face, Reference reference, Transform transform)
        {
            Face = face;
            Reference = reference;
            T = transform ?? Transform.Identity;
        }

        public Face Face { get; }
        public Reference Reference { get; }
        public Transform T { get; }
    }
}
