using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.ExplodeWall
{
    /// <summary>An opening (or any insert) in a host, seen through the box around it.</summary>
    public class HostOpening
    {
        public HostOpening(Element opening)
        {
            Opening = opening;
            BoundingBoxXYZ box = opening?.get_BoundingBox(null);
            OpeningOutline = box == null ? null : new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max));
        }

        public Element Opening { get; }

        /// <summary>The box around the opening in the model; null when it has no geometry.</summary>
        public Outline OpeningOutline { get; }
    }

    public static class NewWallInformation
    {
        /// <summary>
        /// For each of <paramref name="faces"/>, the host's face on the same plane, which carries a reference to the host;
        /// a face the host does not have is kept as given.
        /// </summary>
        public static List<Face> GetFacesWithReferences(Element host, List<Face> faces, Options options)
        {
            List<PlanarFace> hostFaces = host?.get_Geometry(options ?? new Options { ComputeReferences = true })?.OfType<Solid>()
                .SelectMany(s => s.Faces.OfType<PlanarFace>()).ToList() ?? new List<PlanarFace>();
            return faces.Select(f =>
            {
                if (f is PlanarFace p)
                {
                    PlanarFace match = hostFaces.FirstOrDefault(h => h.FaceNormal.IsAlmostEqualTo(p.FaceNormal, 1e-6) && Math.Abs((h.Origin - p.Origin).DotProduct(p.FaceNormal)) < 1e-6);
                    if (match != null)
                    {
                        return (Face)match;
                    }
                }

                return f;
            }).ToList();
        }
    }
}
