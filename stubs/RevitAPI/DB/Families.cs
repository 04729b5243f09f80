// Stand-in for the Revit API (Autodesk.Revit.DB): instances, family types and walls.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public ElementType(Document document, Category category, string name) : base(document, category, name)
        {
        }
    }

    public class Family : Element
    {
        public Family(Document document, Category category, string name) : base(document, category, name)
        {
        }
    }

    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family, string name) : base(family.Document, family.Category, name)
        {
            Family = family;
        }

        public Family Family { get; }
        public string FamilyName => Family.Name;
    }

    /// <summary>An element placed with its own coordinate system.</summary>
    public abstract class Instance : Element
    {
        protected Instance(Document document, Category category, string name) : base(document, category, name)
        {
        }

        public Transform Transform { get; set; } = Transform.Identity;

        public Transform GetTransform() => new Transform(Transform);
    }

    public class FamilyInstance : Instance
    {
        public FamilyInstance(Document document, FamilySymbol symbol, XYZ location) : base(document, symbol?.Category, symbol?.Name)
        {
            Symbol = symbol;
            Location = new LocationPoint(location);
            Transform = Transform.CreateTranslation(location);
        }

        public FamilySymbol Symbol { get; set; }
        public Element Host { get; set; }
    }

    public class Wall : Element
    {
        public Wall(Document document, Curve locationCurve, double width, string name = "Wall")
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Walls), name)
        {
            Location = new LocationCurve(locationCurve);
            Width = width;
        }

        public double Width { get; set; }

        /// <summary>The stacked wall that this wall is a member of, or the invalid id.</summary>
        public ElementId StackedWallOwnerId { get; set; } = ElementId.InvalidElementId;
        public bool IsStackedWallMember => StackedWallOwnerId != ElementId.InvalidElementId;
        public bool IsStackedWall => Document.Elements.OfType<Wall>().Any(w => w.StackedWallOwnerId == Id);

        public IList<ElementId> GetStackedWallMemberIds() =>
            Document.Elements.OfType<Wall>().Where(w => w.StackedWallOwnerId == Id).Select(w => w.Id).ToList();
    }
}
