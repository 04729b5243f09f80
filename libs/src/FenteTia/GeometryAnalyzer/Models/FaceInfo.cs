using Autodesk.Revit.DB;

namespace FenteTia.GeometryAnalyzer.Models
{
    /// <summary>A face of a host element.</summary>
    public class FaceInfo
    {
        public FaceInfo(Face face)
        {
            F = face;
        }

        public Face F { get; set; }
    }
}
