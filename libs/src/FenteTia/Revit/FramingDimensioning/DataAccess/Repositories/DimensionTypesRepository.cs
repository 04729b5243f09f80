using Autodesk.Revit.DB;

namespace FenteTia.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>The dimension types of a document.</summary>
    public class DimensionTypesRepository
    {
        private readonly Document _document;

        public DimensionTypesRepository(Document document)
        {
            _document = document;
        }

        /// <summary>The dimension type of the id; null when the document has none.</summary>
        public DimensionType GetDimensionType(ElementId id) => _document.GetElement(id) as DimensionType;
    }
}
