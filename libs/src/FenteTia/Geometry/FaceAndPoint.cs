using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
    /// <summary>A face as it lies in its own geometry, with the transform that places it in the document.</summary>
    public class FaceAndTransfom
    {
        public FaceAndTransfom(Face face, Transform transform)
        {
            Face = face;
            T = transform ?? Transform.Identity;
        }

        public Face Face { get; set; }
        public Transform T { get; set; }

        /// <summary>The face's normal (at its centre) in document coordinates.</summary>
        public XYZ GetNormal() => T.OfVector(Face.ComputeNormal(new UV(0.5, 0.5)));
    }

    /// <summary>A point found on a face.</summary>
    public class FaceAndPoint
    {
        public FaceAndTransfom Face { get; set; }
        public XYZ Point { get; set; }
    }
}
