using Autodesk.Revit.DB;
using FenteTia.ElementUtils.GeometryUtils;

namespace FenteTia.BimCore.Utils
{
    public static class FabricationPartUtils
    {
        /// <summary>The meshes of a fabrication part's geometry, each with the transform of the instance holding it.</summary>
        public static List<MeshWithTransform> GetMeshAndTransforms(this FabricationPart part)
        {
            var result = new List<MeshWithTransform>();
            foreach (GeometryObject g in part.get_Geometry(new Options()))
            {
                if (g is Mesh mesh)
                {
                    result.Add(new MeshWithTransform(mesh, Transform.Identity));
                }
                else if (g is GeometryInstance gi)
                {
                    result.AddRange(gi.GetSymbolGeometry().OfType<Mesh>().Select(m => new MeshWithTransform(m, gi.Transform)));
                }
            }

            return result;
        }
    }
}
