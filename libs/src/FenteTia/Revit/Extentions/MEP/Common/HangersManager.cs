using Autodesk.Revit.DB;
using FenteTia.MepUtils;

namespace FenteTia.Revit.Extentions.MEP.Common
{
    public static class HangersManager
    {
        /// <summary>
        /// The section shape of an MEP element: its connectors' shape (the most common one; with
        /// <paramref name="firstConnectorOnly"/> the first's); Invalid for an element without connectors.
        /// </summary>
        public static ConnectorProfileType GetShape(Element element, bool firstConnectorOnly = false)
        {
            List<Connector> connectors = element.GetConnectors();
            if (connectors.Count == 0)
            {
                return ConnectorProfileType.Invalid;
            }

            return firstConnectorOnly
                ? connectors[0].Shape
                : connectors.GroupBy(c => c.Shape).OrderByDescending(g => g.Count()).First().Key;
        }
    }
}
