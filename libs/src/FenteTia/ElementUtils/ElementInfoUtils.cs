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
        /// "Family: Type" of the element; a system element gives its category and type names. With
        /// <paramref name="byTypeParameter"/> the type is the one the element's "Family and Type" parameter names, when
        /// it has that parameter (otherwise, and for an unchanged element, the result is the same).
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool byTypeParameter = false)
        {
            if (element == null)
            {
                return string.Empty;
            }

            Element type = GetObjectTypeAsElement(element);
            if (byTypeParameter)
            {
                ElementId typeId = element.get_Parameter(BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM)?.AsElementId();
                if (typeId != null && typeId != ElementId.InvalidElementId && element.Document.GetElement(typeId) is ElementType named)
                {
                    type = named;
                }
            }

            string typeName = type?.Name ?? element.Name;
            string familyName = type is FamilySymbol symbol ? symbol.FamilyName : GetFamilyName(element);
            return $"{familyName}: {typeName}";
        }

        /// <summary>
        /// Gives the element the type <paramref name="typeId"/>; the id the element has afterwards, the invalid id when
        /// the type could not be given. When Revit answers with another element (it replaced the element),
        /// <paramref name="changed"/> is true and <paramref name="element"/> is that new element.
        /// </summary>
        public static ElementId ChangeTypeId(ref Element element, ElementId typeId, ref bool changed)
        {
            changed = false;
            if (element == null || typeId == null || !(element.Document.GetElement(typeId) is ElementType))
            {
                return ElementId.InvalidElementId;
            }

            if (element.GetTypeId() == typeId)
            {
                return element.Id;
            }

            ElementId newId;
            try
            {
                newId = element.ChangeTypeId(typeId);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                return ElementId.InvalidElementId;
            }

            if (newId != null && newId != ElementId.InvalidElementId && newId != element.Id)
            {
                element = element.Document.GetElement(newId);
                changed = true;
            }

            return newId ?? ElementId.InvalidElementId;
        }
    }
}
