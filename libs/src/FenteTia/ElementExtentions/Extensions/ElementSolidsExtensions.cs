using Autodesk.Revit.DB;
using FenteTia.Geometry.Extensions;

namespace FenteTia.ElementExtentions.Extensions
{
    public static class ElementSolidsExtensions
    {
        /// <summary>The centre of the elements' solids, weighted by volume; null when they have none.</summary>
        public static XYZ ComputeCenterBySolids(this IEnumerable<Element> elements)
        {
            List<Solid> solids = elements.GetSolids();
            double volume = solids.Sum(s => s.Volume);
            return volume < 1e-12 ? null : solids.Aggregate(XYZ.Zero, (sum, s) => sum + s.ComputeCentroid() * s.Volume) / volume;
        }
    }
}
