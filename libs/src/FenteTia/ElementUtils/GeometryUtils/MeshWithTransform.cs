using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.GeometryUtils
{
    /// <summary>A mesh as it lies in its own geometry, with the transform that places it in the document.</summary>
    public class MeshWithTransform
    {
        public MeshWithTransform(Mesh mesh, Transform transform)
        {
            M = mesh;
            T = transform ?? Transform.Identity;
        }

        public Mesh M { get; }
        public Transform T { get; }

        public List<XYZ> GetTransformedVertices() => M.Vertices.Select(T.OfPoint).ToList();
    }
}
