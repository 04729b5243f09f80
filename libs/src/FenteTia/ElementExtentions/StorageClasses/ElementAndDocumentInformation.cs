using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions.StorageClasses
{
    /// <summary>An element and the document information (main model or link) it was read through.</summary>
    public class ElementAndDocumentInformation
    {
        public ElementAndDocumentInformation(Element element, DocumentInfo docInfo)
        {
            oElement = element;
            DocInfo = docInfo;
        }

        public Element oElement { get; set; }
        public DocumentInfo DocInfo { get; set; }

        /// <summary>Each element with the same document information.</summary>
        public static List<ElementAndDocumentInformation> ConvertToList(DocumentInfo docInfo, IEnumerable<Element> elements) =>
            (elements ?? Enumerable.Empty<Element>()).Select(e => new ElementAndDocumentInformation(e, docInfo)).ToList();
    }
}
