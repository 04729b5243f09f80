using Autodesk.Revit.DB;

namespace FenteTia.MepUtils.MepExtensionMethods
{
    public static class MepElementsExtensions
    {
        /// <summary>The connectors of all the elements.</summary>
        public static List<Connector> GetConnectors(this IEnumerable<Element> elements) =>
            elements?.Where(e => e != null).SelectMany(e => ConnectorUtils.GetConnectors(e)).ToList() ?? new List<Connector>();

        /// <summary>The element's connectors (the physical ones only, when asked).</summary>
        public static List<Connector> GetConnectors(this Element element, bool physicalOnly = false) =>
            ConnectorUtils.GetConnectors(element).Where(c => !physicalOnly || c.ConnectorType != ConnectorType.Logical).ToList();

        /// <summary>The connector with the biggest section (area of its profile); null when there is none.</summary>
        public static Connector GetBiggestConnector(this Element element) =>
            element.GetConnectors().OrderByDescending(c => c.Shape == ConnectorProfileType.Round ? Math.PI * c.Radius * c.Radius : c.Width * c.Height).FirstOrDefault();

        private static bool HasConnectors(Element e) => ConnectorUtils.GetConnectors(e).Count > 0;

        private static bool IsOf(Element e, params BuiltInCategory[] categories) => e?.Category != null && categories.Contains(e.Category.BuiltInCategory);

        /// <summary>A family instance with an MEP model that has connectors (fittings, accessories, equipment).</summary>
        public static bool IsMepInstanceWithConnectors(this Element e) => e is FamilyInstance { MEPModel: not null } && HasConnectors(e);

        /// <summary>A duct, pipe, cable tray or conduit with connectors.</summary>
        public static bool IsMepCurveWithConnectors(this Element e) => e is MEPCurve && HasConnectors(e);

        public static bool IsFabricationPipeworkWithConnectors(this Element e) =>
            e is FabricationPart && IsOf(e, BuiltInCategory.OST_FabricationPipework) && HasConnectors(e);

        public static bool IsFabricationDuctworkWithConnectors(this Element e) =>
            e is FabricationPart && IsOf(e, BuiltInCategory.OST_FabricationDuctwork) && HasConnectors(e);

        public static bool IsFabricationContainmentWithConnectors(this Element e) =>
            e is FabricationPart && IsOf(e, BuiltInCategory.OST_FabricationContainment) && HasConnectors(e);

        public static bool IsPipeworkAccessoryWithConnectors(this Element e) => IsOf(e, BuiltInCategory.OST_PipeAccessory) && e.IsMepInstanceWithConnectors();

        public static bool IsDuctworkAccessoryWithConnectors(this Element e) => IsOf(e, BuiltInCategory.OST_DuctAccessory) && e.IsMepInstanceWithConnectors();

        /// <summary>True when the element has exactly two connectors and they lie on one line, facing apart along it.</summary>
        public static bool FittingHasOnlyTwoConnectorsOnSameLine(this Element e)
        {
            List<Connector> connectors = e.GetConnectors();
            if (connectors.Count != 2)
            {
                return false;
            }

            XYZ between = connectors[1].Origin - connectors[0].Origin;
            return !between.IsZeroLength() &&
                   connectors[0].CoordinateSystem.BasisZ.CrossProduct(between.Normalize()).IsZeroLength() &&
                   connectors[1].CoordinateSystem.BasisZ.CrossProduct(between.Normalize()).IsZeroLength();
        }
    }
}
