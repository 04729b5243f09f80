// Stand-in for the Revit API (Autodesk.Revit.ApplicationServices): the host application and its settings.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        private readonly List<Document> _documents = new List<Document>();

        public string VersionNumber { get; set; } = "2024";
        public string VersionName { get; set; } = "Autodesk Revit 2024";
        public string Username { get; set; } = Environment.UserName;
        public string LoginUserId { get; set; } = string.Empty;

        /// <summary>The shortest curve the host accepts, in feet (about 0.8 mm, as in Revit).</summary>
        public double ShortCurveTolerance => 0.0025602645572916664;

        /// <summary>The open documents: the projects and their loaded links.</summary>
        public IEnumerable<Document> Documents => _documents;

        /// <summary>Adds an open document, as opening a model or loading a link does.</summary>
        public void AddDocument(Document document)
        {
            if (!_documents.Contains(document))
            {
                _documents.Add(document);
                document.Application = this;
            }
        }
    }
}
