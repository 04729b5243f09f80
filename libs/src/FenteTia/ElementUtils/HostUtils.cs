using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>The element hosting a family instance (a window's wall); null for other elements.</summary>
        public static Element GetHost(Element element) => (element as FamilyInstance)?.Host;
    }
}
