using Autodesk.Revit.DB;
using FenteTia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using FenteTia.Revit.InsertExtensions.Model.Base;
using FenteTia.Revit.InsertExtensions.Searching.ElementSearchers;

namespace FenteTia.Revit.InsertExtensions.Model
{
    /// <summary>Finds the elements around a host that a connection from the host reaches under a rule.</summary>
    public class IntersectionsFinder
    {
        private readonly ElementHost _elementHost;
        private readonly SDRule _rule;
        private readonly IElementSearcher _elementSearcher;

        public IntersectionsFinder(ElementHost elementHost, SDRule rule, IElementSearcher elementSearcher)
        {
            _elementHost = elementHost;
            _rule = rule;
            _elementSearcher = elementSearcher;
        }

        /// <summary>
        /// The elements around the host whose location line crosses one of <paramref name="elementPlanes"/> at a point
        /// reached from <paramref name="intersectionLine"/> along one of <paramref name="intersectionSearchDirections"/>
        /// within the rule's maximum distance: each element with its transform, its location line, the crossing and the
        /// connecting line from <paramref name="intersectionLine"/> to the crossing.
        /// </summary>
        protected virtual IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            foreach (Tuple<Element, Transform> around in GetIntersectingElementsLight())
            {
                if (!((around.Item1.Location as LocationCurve)?.Curve is Line line) || !line.IsBound)
                {
                    continue;
                }

                line = (Line)line.CreateTransformed(around.Item2);
                XYZ p0 = line.GetEndPoint(0);
                foreach (Plane plane in elementPlanes)
                {
                    double along = line.Direction.DotProduct(plane.Normal);
                    double t = Math.Abs(along) < 1e-9 ? double.NaN : (plane.Origin - p0).DotProduct(plane.Normal) / along;
                    if (!(t >= -1e-9 && t <= line.Length + 1e-9))
                    {
                        continue;
                    }

                    XYZ crossing = p0 + line.Direction * t;
                    XYZ start = intersectionLine.Origin + intersectionLine.Direction * (crossing - intersectionLine.Origin).DotProduct(intersectionLine.Direction);
                    XYZ connection = crossing - start;
                    if (connection.GetLength() > 1e-9 && connection.GetLength() <= _rule.IntersectionMaxDistance
                        && intersectionSearchDirections.Any(d => connection.Normalize().IsAlmostEqualTo(d.Normalize(), 1e-6)))
                    {
                        yield return Tuple.Create(around.Item1, around.Item2, line, crossing, Line.CreateBound(start, crossing));
                    }
                }
            }
        }

        /// <summary>The elements around the host that the searcher finds.</summary>
        protected virtual IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight() => _elementSearcher.Search(_elementHost);
    }
}
