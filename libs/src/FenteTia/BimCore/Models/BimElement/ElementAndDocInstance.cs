using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Models.BimElement
{
    /// <summary>
    /// The plain <see cref="IBimElement"/>: an element and the document information it was read through.
    /// </summary>
    public class ElementAndDocInstance : IBimElement
    {
        private ElementAndDocInstance(Element element, DocumentInfo docInfo)
        {
            E = element;
            DocInfo = docInfo ?? new DocumentInfo(element?.Document);
        }

        public static ElementAndDocInstance Create(Element element, DocumentInfo docInfo = null) => new ElementAndDocInstance(element, docInfo);

        public string CollectionUid { get; set; }
        public DocumentInfo DocInfo { get; set; }
        public Instance DocInst => DocInfo?.LinkDocInst;
        public Element E { get; private set; }
        public Document Doc => E?.Document ?? DocInfo?.Doc;
        public bool IsLinkedElement => DocInst != null;

        public string UID => IsLinkedElement ? $"{DocInst.UniqueId}:{E?.UniqueId}" : E?.UniqueId;

        public object this[IParamInfo p]
        {
            get => p[this, true, true, false];
            set => p[this, true, true, false] = value;
        }

        public void SetElement(Element e)
        {
            E = e;
        }

        public bool Equals(IBimElement other) => other != null && other.E != null && E != null && other.UID == UID;

        public override bool Equals(object obj) => Equals(obj as IBimElement);

        public override int GetHashCode() => UID?.GetHashCode() ?? 0;
    }
}
