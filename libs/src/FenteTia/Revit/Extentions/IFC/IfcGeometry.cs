using Autodesk.Revit.DB;
using FenteTia.Revit.Extentions.Common.StorageClasses;

namespace FenteTia.Revit.Extentions.IFC
{
    /// <summary>Reads imported (IFC) elements as straight members from their geometry.</summary>
    public static class IfcGeometry
    {
        /// <summary>
        /// The element as a straight member: its axis runs along the longest of its solids' face directions, through the
        /// middle of the section; the section sizes are the extents across. With <paramref name="requireIfcGuid"/> an
        /// element without an IFC GUID value gives null; so does an element without solids. With
        /// <paramref name="includeCurved"/> a solid with curved faces is read as round.
        /// </summary>
        public static InsertElementData GetInsertElementData(Element element, BuiltInCategory category, bool includeCurved, bool requireIfcGuid)
        {
            if (element == null || requireIfcGuid && string.IsNullOrWhiteSpace(element.get_Parameter(BuiltInParameter.IFC_GUID)?.AsString()))
            {
                return null;
            }

            List<Solid> solids = Geometry.IntersectionUtils.FindSolids(element);
            List<XYZ> points = solids.SelectMany(s => s.Vertices).ToList();
            if (points.Count == 0)
            {
                return null;
            }

            var directions = new List<XYZ>();
            foreach (PlanarFace face in solids.SelectMany(s => s.Faces.OfType<PlanarFace>()))
            {
                XYZ n = face.FaceNormal;
                if (!directions.Any(d => Math.Abs(Math.Abs(d.DotProduct(n)) - 1) < 1e-6))
                {
                    directions.Add(n);
                }
            }

            double Extent(XYZ d) => points.Max(p => p.DotProduct(d)) - points.Min(p => p.DotProduct(d));
            List<XYZ> byExtent = directions.OrderByDescending(Extent).ToList();
            if (byExtent.Count < 3)
            {
                return null;
            }

            XYZ axis = byExtent[0];
            XYZ w = byExtent.Skip(1).First(d => Math.Abs(d.DotProduct(axis)) < 1e-6);
            XYZ h = axis.CrossProduct(w).Normalize();
            double Mid(XYZ d) => (points.Max(p => p.DotProduct(d)) + points.Min(p => p.DotProduct(d))) / 2;
            XYZ centre = w * Mid(w) + h * Mid(h);
            double a0 = points.Min(p => p.DotProduct(axis)), a1 = points.Max(p => p.DotProduct(axis));
            bool curved = includeCurved && solids.Any(s => s.Faces.Any(f => f is CylindricalFace));
            double width = Extent(w), height = Extent(h);
            return new InsertElementData
            {
                Category = category,
                Shape = curved ? Shape.Round : Shape.Rectangular,
                Dimention0 = curved ? Math.Max(width, height) : width,
                Dimention1 = curved ? Math.Max(width, height) : height,
                LocationPoints = new List<XYZ> { centre + axis * a0, centre + axis * a1 },
                WHVectors = new InsertElements.InsertElements.MepCurveWHVectors(w, h)
            };
        }
    }
}
