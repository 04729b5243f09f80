using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Names and types of elements.</summary>
    public static class ElementInfoUtils
    {
        /// <summary>The element's type (for a type, itself).</summary>
        public static Element GetObjectTypeAsElement(Element element) =>
            element is ElementType ? element : element?.Document.GetElement(element.GetTypeId());

        /// <summary>The family name of an instance or type; for a system element, its category's name.</summary>
        public static string GetFamilyName(Element element)
        {
            switch (element)
            {
                case FamilyInstance fi:
                    return fi.Symbol?.FamilyName ?? string.Empty;
                case FamilySymbol fs:
                    return fs.FamilyName;
                default:
                    return element?.Category?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// "Family: Type" of the element; with <paramref name="typeOnly"/> only the type's name. A system element gives
        /// its category and type names.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool typeOnly = false)
        {
            if (element == null)
            {
                return string.Empty;
            }

            string typeName = GetObjectTypeAsElement(element)?.Name ?? element.Name;
            return typeOnly ? typeName : $"{GetFamilyName(element)}: {typeName}";
        }

        /// <summary>
        /// Gives the element the type <paramref name="typeId"/>; <paramref name="changed"/> tells whether it was changed
        /// (it is not when the element has that type already).
        /// </summary>
        public static void ChangeTypeId(ref Element element, ElementId typeId, ref bool changed)
        {
            changed = false;
            if (element == null || typeId == null || element.GetTypeId() == typeId || element.Document.GetElement(typeId) is not ElementType)
            {
                return;
            }

            element.ChangeTypeId(typeId);
            changed = true;
        }
    }
}
