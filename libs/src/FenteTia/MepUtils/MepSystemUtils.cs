using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace FenteTia.MepUtils
{
    /// <summary>The MEP system an element belongs to, read from its system parameters.</summary>
    public static class MepSystemUtils
    {
        private static string Text(Element element, BuiltInParameter parameter) => element?.get_Parameter(parameter)?.AsString() ?? string.Empty;

        /// <summary>True for an MEP element: a duct, pipe, tray or conduit, or a family instance with connectors.</summary>
        public static bool IsMepInstance(Element element) => element is MEPCurve || element is FamilyInstance { MEPModel: not null };

        public static string GetSystemClassification(this Element element) => Text(element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);

        public static string GetSystemName(this Element element) => Text(element, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);

        /// <summary>The element's system type (piping or duct system type); null when it has none.</summary>
        public static Element GetSystemType(this Element element)
        {
            if (element == null)
            {
                return null;
            }

            foreach (BuiltInParameter p in new[] { BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM })
            {
                ElementId id = element.get_Parameter(p)?.AsElementId();
                if (id != null && id != ElementId.InvalidElementId && element.Document.GetElement(id) is Element type)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>
        /// The name of the element's system type; null when it has none, as a pair that read no system type keeps no
        /// name.
        /// </summary>
        public static string GetSystemTypeName(Element element) => GetSystemType(element)?.Name;

        /// <summary>The service type of a cable tray or conduit; empty for other elements.</summary>
        public static string GetServiceType(this Element element) => Text(element, BuiltInParameter.RBS_CTC_SERVICE_TYPE);

        /// <summary>The piping system kind of a pipe or pipe fitting, from its system type's classification.</summary>
        public static PipeSystemType GetPipeSystemType(this Element element)
        {
            string classification = (GetSystemType(element) as MEPSystemType)?.SystemClassification.ToString() ?? GetSystemClassification(element);
            return Enum.TryParse(classification, out PipeSystemType type) ? type : PipeSystemType.UndefinedSystemType;
        }
    }
}
