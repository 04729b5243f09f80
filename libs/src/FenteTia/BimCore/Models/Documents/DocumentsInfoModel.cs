using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Models.Documents
{
    /// <summary>The documents (the project and its links) one may search in, and those chosen.</summary>
    public class DocumentsInfoModel
    {
        private List<DocumentInfo> _available = new List<DocumentInfo>();
        private List<DocumentInfo> _selected = new List<DocumentInfo>();

        public DocumentsInfoModel SetAvailable(IEnumerable<DocumentInfo> documents)
        {
            _available = documents?.ToList() ?? new List<DocumentInfo>();
            return this;
        }

        public DocumentsInfoModel SetSelected(IEnumerable<DocumentInfo> documents)
        {
            _selected = documents?.ToList() ?? new List<DocumentInfo>();
            return this;
        }

        /// <summary>The documents to choose from; without <paramref name="withLinks"/> only the project.</summary>
        public List<DocumentInfo> GetAvailable(bool withLinks) => _available.Where(d => withLinks || d.LinkDocInst == null).ToList();

        /// <summary>The chosen documents; without <paramref name="withLinks"/> only the project, when chosen.</summary>
        public List<DocumentInfo> GetSelected(bool withLinks) => _selected.Where(d => withLinks || d.LinkDocInst == null).ToList();
    }
}
