using Autodesk.Revit.DB;

namespace FenteTia.MepUtils.MepExtensionMethods
{
    public static class MepElementsExtensions
    {
        /// <summary>The connectors of all the elements.</summary>
        public static List<Connector> GetConnectors(this IEnumerable<Element> elements) =>
            elements?.Where(e => e != null).SelectMany(e => ConnectorUtils.GetConnectors(e)).ToList() ?? new List<Connector>();
    }
}
