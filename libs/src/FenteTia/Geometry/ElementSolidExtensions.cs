using Autodesk.Revit.DB;
using FenteTia.Geometry.Extensions;

namespace FenteTia.Geometry
{
    public static class ElementSolidExtensions
    {
        /// <summary>
        /// The union of the element's solids (those of instances placed by their transforms), moved by
        /// <paramref name="transform"/>; null when it has none with volume.
        /// </summary>
        public static Solid GetJoinedSolid(this Element element, Transform transform = null, bool includeInstances = true, bool includeEmpty = false)
        {
            GeometryElement geometry = element?.get_Geometry(new Options());
            if (geometry == null)
            {
                return null;
            }

            var solids = new List<Solid>();
            foreach (GeometryObject o in geometry)
            {
                if (o is Solid solid)
                {
                    solids.Add(solid);
                }
                else if (includeInstances && o is GeometryInstance instance)
                {
                    solids.AddRange(instance.GetInstanceGeometry().OfType<Solid>());
                }
            }

            Solid joined = solids.JoinSolidsStartingBiggest();
            return joined == null || transform == null ? joined : Autodesk.Revit.DB.SolidUtils.CreateTransformed(joined, transform);
        }

        /// <summary>The element's bounding box as an outline; null for an element without geometry.</summary>
        public static Outline GetOutline(this Element element)
        {
            BoundingBoxXYZ box = element?.get_BoundingBox(null);
            return box == null ? null : new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max));
        }

        /// <summary>Same as <see cref="GetOutline"/>.</summary>
        public static Outline GetBoundingBoxOutline(this Element element) => element.GetOutline();

        /// <summary>The union of the solids, biggest first; null when none has volume.</summary>
        public static Solid JoinSolidsStartingBiggest(this IEnumerable<Solid> solids) =>
            solids.Where(s => s.IsNonEmpty()).OrderByDescending(s => s.Volume).JoinSolids();

        /// <summary>The union of the solids in their order; null when none has volume.</summary>
        public static Solid JoinSolids(this IEnumerable<Solid> solids)
        {
            Solid result = null;
            foreach (Solid solid in solids.Where(s => s.IsNonEmpty()))
            {
                result = result == null ? solid : result.ExecuteBooleanOperation(solid, BooleanOperationsType.Union) ?? result;
            }

            return result;
        }

        /// <summary>The point moved to its nearest point on the curve.</summary>
        public static XYZ GetOnCurve(this XYZ point, Curve curve) => curve.Project(point).XYZPoint;
    }
}
