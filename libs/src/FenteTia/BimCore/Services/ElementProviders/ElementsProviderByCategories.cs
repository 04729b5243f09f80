using FenteTia.BimCore.Services.ElementFilterProviders;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Services.ElementProviders
{
    /// <summary>Where the elements of a category are looked for: these documents, through this filter.</summary>
    public class ElementsProviderByCategories
    {
        public ElementsProviderByCategories(List<DocumentInfo> documents, CategoryNotTypeElementsFilterProvider filterProvider)
        {
            Documents = documents;
            FilterProvider = filterProvider;
        }

        public List<DocumentInfo> Documents { get; }
        public CategoryNotTypeElementsFilterProvider FilterProvider { get; }
    }
}
