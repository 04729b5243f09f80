using Autodesk.Revit.DB;
using FenteTia.Revit.InsertExtensions.Model.Base;

namespace FenteTia.Revit.InsertExtensions.Searching.ElementSearchers
{
    /// <summary>Finds the elements around a host, each with the transform of the document it is in.</summary>
    public interface IElementSearcher
    {
        IEnumerable<Tuple<Element, Transform>> Search(ElementHost elementHost);
    }
}
