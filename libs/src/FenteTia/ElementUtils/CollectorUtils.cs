using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Finding elements and family types in a document.</summary>
    public static class CollectorUtils
    {
        /// <summary>The element of the id; null for a missing document, an invalid id or an id not in the document.</summary>
        public static Element GetElement(Document document, ElementId id) =>
            document == null || id == null || id == ElementId.InvalidElementId ? null : document.GetElement(id);

        public static Element GetElement(this Document document, long id) => GetElement(document, new ElementId(id));

        /// <summary>The element of the unique id; null when the document has none.</summary>
        public static Element GetElement(Document document, string uniqueId) =>
            document == null || string.IsNullOrWhiteSpace(uniqueId) ? null : document.GetElement(uniqueId);

        /// <summary>The family of that name; null when the document has none.</summary>
        public static Family GetFamilyByName(this Document document, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == name);

        /// <summary>The family types of a category.</summary>
        public static List<FamilySymbol> GetFamilySymbolsOfCategory(Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfCategory(category).Cast<FamilySymbol>().ToList();

        /// <summary>The family types of any of the categories.</summary>
        public static List<FamilySymbol> GetFamilySymbolsOfCategories(this Document document, IEnumerable<BuiltInCategory> categories)
        {
            var set = new HashSet<BuiltInCategory>(categories);
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Category != null && set.Contains(s.Category.BuiltInCategory)).ToList();
        }

        /// <summary>The family type of that name in the family of that name; null when there is none.</summary>
        public static FamilySymbol GetFamilySymbolByNameAndFamilyName(Document document, string symbolName, string familyName) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName && s.FamilyName == familyName);

        /// <summary>
        /// Of <paramref name="symbols"/>, the family type of that name in the family of that name; null when there is
        /// none. With <paramref name="ignoreCase"/> the names are compared ignoring case.
        /// </summary>
        public static FamilySymbol GetFamilySymbolByNameAndFamilyName(string symbolName, string familyName, IEnumerable<Element> symbols, bool ignoreCase = false)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return symbols?.OfType<FamilySymbol>().FirstOrDefault(s => string.Equals(s.Name, symbolName, comparison) && string.Equals(s.FamilyName, familyName, comparison));
        }

        public static FamilySymbol GetFamilySymbolBySymbolNameAndFamilyName(Document document, string symbolName, string familyName) =>
            GetFamilySymbolByNameAndFamilyName(document, symbolName, familyName);

        /// <summary>The element types that pass the filter.</summary>
        public static List<Element> GetElementTypes(Document document, ElementFilter filter) =>
            new FilteredElementCollector(document).WhereElementIsElementType().WherePasses(filter).ToList();

        /// <summary>The elements (not types) of the class <paramref name="type"/>.</summary>
        public static List<Element> GetElementsOfCategoryClass(Document document, Type type) =>
            new FilteredElementCollector(document).OfClass(type).WhereElementIsNotElementType().ToList();

        /// <summary>The element types of the category.</summary>
        public static List<ElementType> GetElementTypes(Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).WhereElementIsElementType().OfCategory(category).Cast<ElementType>().ToList();
    }
}
