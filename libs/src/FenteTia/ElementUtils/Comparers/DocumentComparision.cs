using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils.Comparers
{
    /// <summary>Documents are the same when they are the same object, or have the same path and title.</summary>
    public class DocumentComparision : IEqualityComparer<Document>
    {
        public bool Equals(Document x, Document y) =>
            ReferenceEquals(x, y) || x != null && y != null && x.PathName == y.PathName && x.Title == y.Title;

        public int GetHashCode(Document obj) => obj == null ? 0 : ((obj.PathName ?? string.Empty) + "|" + obj.Title).GetHashCode();
    }
}
