using Autodesk.Revit.DB;

namespace FenteTia.MepUtils
{
    /// <summary>Dampers (duct accessories with two connectors) and the MEP curves around them.</summary>
    public static class DamperUtils
    {
        /// <summary>
        /// For an element with two connectors, the MEP curves joined to them: at each connector the curve joined to it,
        /// or the curve beyond a fitting joined to it.
        /// </summary>
        public static List<MEPCurve> GetStartAndEndMepCurvesForElementWith2Connectors(Element element)
        {
            List<Connector> connectors = element.GetConnectors();
            var result = new List<MEPCurve>();
            if (connectors.Count != 2)
            {
                return result;
            }

            foreach (Connector c in connectors)
            {
                MEPCurve curve = GetMepCurveAndIntermediateFittingForConnector(c).OfType<MEPCurve>().FirstOrDefault();
                if (curve != null)
                {
                    result.Add(curve);
                }
            }

            return result;
        }

        /// <summary>
        /// The elements joined to the connector: an MEP curve directly, or a fitting followed by the MEP curve on its other
        /// side.
        /// </summary>
        public static List<Element> GetMepCurveAndIntermediateFittingForConnector(Connector connector)
        {
            var result = new List<Element>();
            Element next = connector?.AllRefs.Select(c => c.Owner).FirstOrDefault(o => o != null && o.Id != connector.Owner.Id);
            if (next == null)
            {
                return result;
            }

            result.Add(next);
            if (next is MEPCurve)
            {
                return result;
            }

            foreach (Connector c in next.GetConnectors().Where(c => !c.IsConnectedTo(connector)))
            {
                MEPCurve beyond = c.AllRefs.Select(r => r.Owner).OfType<MEPCurve>().FirstOrDefault();
                if (beyond != null)
                {
                    result.Add(beyond);
                    break;
                }
            }

            return result;
        }

        /// <summary>The duct accessory family types of the document.</summary>
        public static List<Element> GetDamperElementTypes(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_DuctAccessory).ToList();

        /// <summary>
        /// The damper types by the shape of their connectors, read from an instance of each type in the model; types with
        /// no instance are left out.
        /// </summary>
        public static Dictionary<ConnectorProfileType, List<Element>> GroupDampersByShape(List<Element> damperTypes)
        {
            var result = new Dictionary<ConnectorProfileType, List<Element>>();
            foreach (Element type in damperTypes ?? new List<Element>())
            {
                FamilyInstance instance = type.Document.Elements.OfType<FamilyInstance>().FirstOrDefault(i => i.GetTypeId() == type.Id);
                Connector connector = instance?.GetConnectors().FirstOrDefault();
                if (connector == null)
                {
                    continue;
                }

                if (!result.TryGetValue(connector.Shape, out List<Element> list))
                {
                    result[connector.Shape] = list = new List<Element>();
                }

                list.Add(type);
            }

            return result;
        }
    }
}
