using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Bounding boxes and outlines.</summary>
    public static class BoundingBoxUtils
    {
        /// <summary>The element's bounding box in the model; null for an element without geometry.</summary>
        public static BoundingBoxXYZ GetBoundingBox(this Element element) => element?.get_BoundingBox(null);

        /// <summary>The outline of a box, in model coordinates; null for no box.</summary>
        public static Outline GetOutline(this BoundingBoxXYZ box)
        {
            if (box == null)
            {
                return null;
            }

            XYZ a = box.Transform.OfPoint(box.Min), b = box.Transform.OfPoint(box.Max);
            FixBBoxMinMax(ref a, ref b);
            return new Outline(a, b);
        }

        /// <summary>The outline holding the bounding boxes of all the elements; null when none has one.</summary>
        public static Outline GetOutline(List<Element> elements)
        {
            Outline result = null;
            foreach (Outline outline in elements.Select(GetOutline).Where(o => o != null))
            {
                if (result == null)
                {
                    result = new Outline(outline);
                }
                else
                {
                    result.AddPoint(outline.MinimumPoint);
                    result.AddPoint(outline.MaximumPoint);
                }
            }

            return result;
        }

        public static Outline GetOutline(Element element) => GetOutline(GetBoundingBox(element));

        public static XYZ GetBoundingBoxMidPoint(BoundingBoxXYZ box) => box == null ? null : box.Transform.OfPoint((box.Min + box.Max) / 2);

        /// <summary>Makes <paramref name="min"/> the smallest and <paramref name="max"/> the largest of each coordinate.</summary>
        public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
        {
            if (min == null || max == null)
            {
                return;
            }

            XYZ a = min, b = max;
            min = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
            max = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }

        /// <summary>Grows the outline by <paramref name="distance"/> in <paramref name="direction"/>.</summary>
        public static void ExpandOutline(ref Outline outline, XYZ direction, double distance)
        {
            XYZ shift = direction.Normalize() * distance;
            XYZ min = outline.MinimumPoint, max = outline.MaximumPoint;
            XYZ movedMin = min + shift, movedMax = max + shift;
            var grown = new Outline(min, max);
            grown.AddPoint(movedMin);
            grown.AddPoint(movedMax);
            outline = grown;
        }
    }
}
