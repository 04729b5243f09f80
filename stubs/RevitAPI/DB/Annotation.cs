// Stand-in for the Revit API (Autodesk.Revit.DB): dimensions, their types and tags, and text alignment.
namespace Autodesk.Revit.DB
{
    [Flags]
    public enum TextAlignFlags
    {
        TEF_ALIGN_LEFT = 64,
        TEF_ALIGN_CENTER = 128,
        TEF_ALIGN_RIGHT = 256,
        TEF_ALIGN_TOP = 512,
        TEF_ALIGN_BOTTOM = 1024,
        TEF_ALIGN_MIDDLE = 2048
    }

    /// <summary>A list of references, as a dimension measures between them.</summary>
    public class ReferenceArray : List<Reference>
    {
        public int Size => Count;
        public void Append(Reference reference) => Add(reference);
    }

    public class DimensionType : ElementType
    {
        public DimensionType(Document document, string name) : base(document, document?.Settings.Categories.get_Item(BuiltInCategory.OST_Dimensions), name)
        {
        }
    }

    /// <summary>A dimension drawn in a view along a line, measuring between references.</summary>
    public class Dimension : Element
    {
        internal Dimension(View view, Line line, ReferenceArray references, DimensionType type)
            : base(view.Document, view.Document.Settings.Categories.get_Item(BuiltInCategory.OST_Dimensions))
        {
            View = view;
            Curve = line;
            References = references;
            DimensionType = type;
        }

        public View View { get; }
        public Curve Curve { get; }
        public ReferenceArray References { get; }
        public DimensionType DimensionType { get; set; }
    }

    /// <summary>A tag of an element in a view.</summary>
    public class IndependentTag : Element
    {
        internal IndependentTag(Document document) : base(document)
        {
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A dimension in <paramref name="view"/> along <paramref name="line"/> between at least two references.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (view == null || line == null || references == null || references.Count < 2)
            {
                throw new Exceptions.ArgumentException("A dimension needs a view, a line and two references.");
            }

            return new Dimension(view, line, references, dimensionType);
        }
    }
}
