using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    /// <summary>
    /// The document an element is read from: the main model (no link instance) or a linked model seen through its
    /// link instance, whose transform maps the link's coordinates into the main model.
    /// </summary>
    public class DocumentInfo
    {
        public DocumentInfo(Document doc, Instance linkDocInst = null)
        {
            Doc = doc;
            LinkDocInst = linkDocInst;
        }

        public Document Doc { get; }
        public Instance LinkDocInst { get; }
        public string UID => LinkDocInst?.UniqueId ?? string.Empty;
        public string DocTitle => Doc?.Title;

        public string ProjectInformationUid => Doc?.ProjectInformation.UniqueId;
        public string ProjectVersionUid => Doc == null ? null : Document.GetDocumentVersion(Doc).VersionGUID.ToString();

        /// <summary>The IFC id of the project (its project information's IFC GUID); null when it has none.</summary>
        public string ProjectLevelIfcUid => Doc?.ProjectInformation.get_Parameter(BuiltInParameter.IFC_GUID)?.AsString();

        public Transform GetTransform() => LinkDocInst?.GetTransform() ?? Transform.Identity;

        /// <summary>
        /// The point in the main model; with <paramref name="inverse"/> the other way, from the main model into the link.
        /// </summary>
        public XYZ OfPointInMainDocument(XYZ point, bool inverse) => inverse ? OfPointInInstance(point) : OfPointInMainDocument(point);

        /// <summary>The information of the link instance whose unique id is <paramref name="linkInstanceUid"/>; null when none is.</summary>
        public static DocumentInfo GetLinkedDocument(IEnumerable<DocumentInfo> documents, string linkInstanceUid) =>
            string.IsNullOrEmpty(linkInstanceUid) ? null : documents?.FirstOrDefault(d => d.LinkDocInst?.UniqueId == linkInstanceUid);

        public XYZ OfPointInMainDocument(XYZ point) => GetTransform().OfPoint(point);
        public XYZ OfVectorInMainDocument(XYZ vector) => GetTransform().OfVector(vector);
        public XYZ OfPointInInstance(XYZ point) => GetTransform().Inverse.OfPoint(point);
        public XYZ OfVectorInInstance(XYZ vector) => GetTransform().Inverse.OfVector(vector);
    }
}
