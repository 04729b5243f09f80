using Autodesk.Revit.DB;

namespace FenteTia.BimCore.Services.ElementFilterProviders
{
    /// <summary>Filters the elements (not types) of a category; inverted, all others; with a further filter, those that pass it too.</summary>
    public class CategoryNotTypeElementsFilterProvider
    {
        public CategoryNotTypeElementsFilterProvider(bool inverted, ElementFilter additionalFilter)
        {
            Inverted = inverted;
            AdditionalFilter = additionalFilter;
        }

        public bool Inverted { get; }
        public ElementFilter AdditionalFilter { get; }
    }
}
