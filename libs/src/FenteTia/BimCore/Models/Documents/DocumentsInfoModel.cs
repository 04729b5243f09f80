using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Models.Documents
{
    /// <summary>
    /// A choice of documents (the project and its links): those that can be chosen and those chosen.
    /// </summary>
    public class DocumentsInfoModel
    {
        private List<DocumentInfo> _available = new List<DocumentInfo>();
        private List<DocumentInfo> _selected = new List<DocumentInfo>();

        public DocumentsInfoModel SetAvailable(List<DocumentInfo> documents)
        {
            _available = documents ?? new List<DocumentInfo>();
            return this;
        }

        public DocumentsInfoModel SetSelected(List<DocumentInfo> documents)
        {
            _selected = documents ?? new List<DocumentInfo>();
            return this;
        }

        public List<DocumentInfo> GetAvailable() => _available;

        public List<DocumentInfo> GetSelected() => _selected;

        /// <summary>The chosen documents; without <paramref name="includeLinks"/> only the main model among them.</summary>
        public List<DocumentInfo> GetSelected(bool includeLinks) => includeLinks ? _selected : _selected.Where(d => d.LinkDocInst == null).ToList();
    }
}
