using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;

namespace FenteTia.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// What is kept of a document to find it again in a later session: the unique id of the link instance it was seen
    /// through, its path and title, and the ids of its project information, version and IFC project.
    /// </summary>
    public class PersistableDocument
    {
        public string LinkedDocInstancesUid { get; set; }
        public string DocumentPath { get; set; }
        public string DocumentTitle { get; set; }
        public string ProjectVersionUid { get; set; }
        public string ProjectInformationUid { get; set; }
        public string ProjectLevelIfcUid { get; set; }

        public static PersistableDocument Create(DocumentInfo docInfo) => docInfo == null ? new PersistableDocument() : new PersistableDocument
        {
            LinkedDocInstancesUid = docInfo.LinkDocInst?.UniqueId,
            DocumentPath = docInfo.Doc?.PathName,
            DocumentTitle = docInfo.DocTitle,
            ProjectVersionUid = docInfo.ProjectVersionUid,
            ProjectInformationUid = docInfo.ProjectInformationUid,
            ProjectLevelIfcUid = docInfo.ProjectLevelIfcUid
        };
    }

    /// <summary>What is kept of an element to find it again: its unique id, its id and its name.</summary>
    public class PersistableElement
    {
        public string Uid { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }

        public static PersistableElement Create(Element element) => element == null ? null : new PersistableElement
        {
            Uid = element.UniqueId,
            Id = element.Id.Value,
            Name = element.Name
        };
    }
}
