using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.ExtensionMethods
{
    public static class ElementExtensions
    {
        /// <summary>The built-in category of the element's category; INVALID for an element without one.</summary>
        public static BuiltInCategory GetBuiltInCategory(this Element element) =>
            element?.Category == null ? BuiltInCategory.INVALID : (BuiltInCategory)element.Category.Id.Value;

        /// <summary>"Family: Type" of the element's type (the element's own name when it has no type).</summary>
        public static string GetFamilyAndTypeName(this Element element)
        {
            Element type = element?.Document?.GetElement(element.GetTypeId());
            return $"{(type as FamilySymbol)?.FamilyName ?? string.Empty}: {type?.Name ?? element?.Name}";
        }

        /// <summary>
        /// Writes on this element, for each of its writable parameters of the group whose name starts with
        /// <paramref name="prefix"/>, the value of the source's parameter of the same name and storage type.
        /// </summary>
        public static void CopyValuesFrom(this Element target, Element source, ForgeTypeId group, string prefix)
        {
            if (target == null || source == null)
            {
                return;
            }

            foreach (Parameter parameter in target.Parameters.Where(p => !p.IsReadOnly && p.Definition.GetGroupTypeId() == group && p.Definition.Name.StartsWith(prefix ?? string.Empty)))
            {
                Parameter from = source.LookupParameter(parameter.Definition.Name);
                if (from == null || !from.HasValue || from.StorageType != parameter.StorageType)
                {
                    continue;
                }

                switch (parameter.StorageType)
                {
                    case StorageType.Double: parameter.Set(from.AsDouble()); break;
                    case StorageType.Integer: parameter.Set(from.AsInteger()); break;
                    case StorageType.ElementId: parameter.Set(from.AsElementId()); break;
                    default: parameter.Set(from.AsString()); break;
                }
            }
        }
    }
}
