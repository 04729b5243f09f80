using Autodesk.Revit.DB;

namespace FenteTia.MepUtils
{
    /// <summary>Connectors of MEP curves and MEP family instances.</summary>
    public static class ConnectorUtils
    {
        /// <summary>The element's connectors (of an MEP curve or an MEP family instance); empty for other elements.</summary>
        public static List<Connector> GetConnectors(this Element element)
        {
            ConnectorManager manager = element switch
            {
                MEPCurve curve => curve.ConnectorManager,
                FamilyInstance instance => instance.MEPModel?.ConnectorManager,
                _ => null
            };
            return manager?.Connectors.ToList() ?? new List<Connector>();
        }

        /// <summary>The connector nearest to <paramref name="point"/>; null for no connectors.</summary>
        public static Connector GetConnectorNearest(IEnumerable<Connector> connectors, XYZ point) =>
            connectors?.OrderBy(c => c.Origin.DistanceTo(point)).FirstOrDefault();

        /// <summary>The elements joined to the element's connectors, each once.</summary>
        public static List<Element> GetConnectedElements(Element element) =>
            GetConnectors(element).SelectMany(c => c.AllRefs).Select(c => c.Owner).Where(o => o != null && o.Id != element.Id)
                .GroupBy(o => o.Id).Select(g => g.First()).ToList();

        /// <summary>The line between the first two connectors of an element; null when it has fewer or they coincide.</summary>
        public static Line GetLineBetweenTwoConnector(Element element)
        {
            List<Connector> connectors = GetConnectors(element);
            if (connectors.Count < 2 || connectors[0].Origin.IsAlmostEqualTo(connectors[1].Origin))
            {
                return null;
            }

            return Line.CreateBound(connectors[0].Origin, connectors[1].Origin);
        }

        /// <summary>The cross-section area of a connector.</summary>
        private static double SizeOf(Connector c) => c.Shape == ConnectorProfileType.Round ? Math.PI * c.Radius * c.Radius : c.Width * c.Height;

        /// <summary>Of the connectors of the MEP curves, the largest by cross section; null for none.</summary>
        public static Connector GetBiggestConnectorForSizeFromMepCurves(IEnumerable<Element> mepCurves) =>
            mepCurves?.OfType<MEPCurve>().SelectMany(GetConnectors).OrderByDescending(SizeOf).FirstOrDefault();

        /// <summary>True when every connector has the size of <paramref name="reference"/> (shape, width and height or radius).</summary>
        public static bool AreDimentionsEqualByMepCurveConnector(Connector reference, IEnumerable<Connector> connectors)
        {
            const double tolerance = 1e-6;
            return connectors.All(c => c.Shape == reference.Shape && (reference.Shape == ConnectorProfileType.Round
                ? Math.Abs(c.Radius - reference.Radius) < tolerance
                : Math.Abs(c.Width - reference.Width) < tolerance && Math.Abs(c.Height - reference.Height) < tolerance));
        }

        /// <summary>Gives each connector the size of <paramref name="reference"/>; true when they all have it then (already or now).</summary>
        public static bool SetDimmensionsByMepCurveConnector(Connector reference, IEnumerable<Connector> connectors)
        {
            foreach (Connector c in connectors)
            {
                if (AreDimentionsEqualByMepCurveConnector(reference, new[] { c }))
                {
                    continue;
                }

                if (reference.Shape == ConnectorProfileType.Round)
                {
                    c.Radius = reference.Radius;
                }
                else
                {
                    c.Width = reference.Width;
                    c.Height = reference.Height;
                }
            }

            return AreDimentionsEqualByMepCurveConnector(reference, connectors);
        }

        /// <summary>Gives the connectors of an MEP family instance the size of <paramref name="reference"/>.</summary>
        public static bool SetDimentionsByMepCurveConnector(Element element, Connector reference) =>
            reference != null && SetDimmensionsByMepCurveConnector(reference, GetConnectors(element));
    }
}
