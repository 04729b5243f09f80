using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.BimCore.Services.ElementProviders
{
    /// <summary>Gives model elements, each with the document it was found in.</summary>
    public interface IIBimElementsProvider
    {
        IEnumerable<IBimElement> Provide();
    }

    /// <summary>The first step of a provider that is told its categories before anything else.</summary>
    public interface ISetCategories<out TNext>
    {
        TNext ForCategories(List<BuiltInCategory> categories);
    }

    public static class ElementsProviderExtensions
    {
        public static int CountElements(this IIBimElementsProvider provider) => provider.Provide().Count();

        public static int CountElements(this IEnumerable<IIBimElementsProvider> providers) => providers.Sum(p => p.CountElements());
    }
}
