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

        public Transform GetTransform() => LinkDocInst?.GetTransform() ?? Transform.Identity;

        public XYZ OfPointInMainDocument(XYZ point) => GetTransform().OfPoint(point);
        public XYZ OfVectorInMainDocument(XYZ vector) => GetTransform().OfVector(vector);
        public XYZ OfPointInInstance(XYZ point) => GetTransform().Inverse.OfPoint(point);
        public XYZ OfVectorInInstance(XYZ vector) => GetTransform().Inverse.OfVector(vector);
    }
}
