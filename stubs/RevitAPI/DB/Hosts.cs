// Stand-in for the Revit API (Autodesk.Revit.DB): host elements (floors, roofs, ceilings), openings, direct shapes,
// groups and link instances.
namespace Autodesk.Revit.DB
{
    /// <summary>An element that can hold inserts: walls, floors, ceilings, roofs.</summary>
    public abstract class HostObject : Element
    {
        protected HostObject(Document document, Category category, string name) : base(document, category, name)
        {
        }

        /// <summary>The inserts (openings, family instances) hosted by this element.</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            Document.Elements.Where(e => (e as FamilyInstance)?.Host == this || (addRectOpenings && (e as Opening)?.Host == this))
                .Select(e => e.Id).ToList();
    }

    /// <summary>The type of a host object.</summary>
    public class HostObjAttributes : ElementType
    {
        public HostObjAttributes(Document document, Category category, string name) : base(document, category, name)
        {
        }
    }

    /// <summary>A slab of a thickness whose top is its outline, at the outline's elevation.</summary>
    public class CeilingAndFloor : HostObject
    {
        public CeilingAndFloor(Document document, BuiltInCategory category, IList<XYZ> outline, double thickness, string name)
            : base(document, document.Settings.Categories.get_Item(category), name)
        {
            Outline = outline.ToList();
            Thickness = thickness;
        }

        public IList<XYZ> Outline { get; }
        public double Thickness { get; set; }

        protected override IEnumerable<GeometryObject> BuildGeometry()
        {
            yield return Solid.CreateExtrusion(Outline.Select(p => p - XYZ.BasisZ * Thickness).ToList(), XYZ.BasisZ, Thickness, this);
        }
    }

    public class Floor : CeilingAndFloor
    {
        public Floor(Document document, IList<XYZ> outline, double thickness, string name = "Floor")
            : base(document, BuiltInCategory.OST_Floors, outline, thickness, name)
        {
        }
    }

    public class Ceiling : CeilingAndFloor
    {
        public Ceiling(Document document, IList<XYZ> outline, double thickness, string name = "Ceiling")
            : base(document, BuiltInCategory.OST_Ceilings, outline, thickness, name)
        {
        }
    }

    /// <summary>The layers of a host type; the stand-in keeps only their total width.</summary>
    public class CompoundStructure
    {
        public CompoundStructure(double width)
        {
            Width = width;
        }

        public double Width { get; }

        public double GetWidth() => Width;
    }

    public class RoofType : HostObjAttributes
    {
        public RoofType(Document document, string name, CompoundStructure structure = null)
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Roofs), name)
        {
            Structure = structure;
        }

        /// <summary>The type's layers; null for a type without (a sloped glazing type, say).</summary>
        public CompoundStructure Structure { get; set; }

        public CompoundStructure GetCompoundStructure() => Structure;
    }

    /// <summary>A wall made on a face of a mass, standing as the face does (possibly slanted).</summary>
    public class FaceWall : HostObject
    {
        public FaceWall(Document document, double width, string name = "Face Wall")
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Walls), name)
        {
            Width = width;
        }

        public double Width { get; set; }
    }

    public class RoofBase : HostObject
    {
        public RoofBase(Document document, IList<XYZ> outline, double thickness, string name = "Roof")
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_Roofs), name)
        {
            Outline = outline.ToList();
            Thickness = thickness;
        }

        public IList<XYZ> Outline { get; }
        public double Thickness { get; set; }

        protected override IEnumerable<GeometryObject> BuildGeometry()
        {
            yield return Solid.CreateExtrusion(Outline.Select(p => p - XYZ.BasisZ * Thickness).ToList(), XYZ.BasisZ, Thickness, this);
        }
    }

    /// <summary>A roof drawn by its footprint.</summary>
    public class FootPrintRoof : RoofBase
    {
        public FootPrintRoof(Document document, IList<XYZ> outline, double thickness, string name = "Roof") : base(document, outline, thickness, name)
        {
        }

        /// <summary>The curtain grids of a glazed roof; null for a plain roof.</summary>
        public object CurtainGrids { get; set; }
    }

    /// <summary>A hole cut in a host by a boundary: a rectangular opening in a wall, a shaft or a slab opening.</summary>
    public class Opening : Element
    {
        public Opening(Document document, Element host, IList<XYZ> boundary, bool isRectBoundary)
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_SWallRectOpening), "Opening")
        {
            Host = host;
            BoundaryRect = boundary.ToList();
            IsRectBoundary = isRectBoundary;
        }

        public Element Host { get; }
        public IList<XYZ> BoundaryRect { get; }
        public bool IsRectBoundary { get; }
    }

    /// <summary>An element of a given category holding free geometry.</summary>
    public class DirectShape : Element
    {
        public DirectShape(Document document, Category category, string name = "DirectShape") : base(document, category, name)
        {
        }

        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            new DirectShape(document, document.Settings.Categories.get_Item((BuiltInCategory)categoryId.Value));

        public void SetShape(IList<GeometryObject> shape)
        {
            Geometry.Clear();
            foreach (GeometryObject g in shape)
            {
                Geometry.Add(g);
            }
        }
    }

    public class GroupType : ElementType
    {
        public GroupType(Document document, string name) : base(document, null, name)
        {
        }
    }

    /// <summary>A group of elements; its members name it as their group.</summary>
    public class Group : Element
    {
        public Group(Document document, string name = "Group") : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_IOSModelGroups), name)
        {
        }

        public IList<ElementId> GetMemberIds() => Document.Elements.Where(e => e.GroupId == Id).Select(e => e.Id).ToList();

        public ICollection<ElementId> UngroupMembers()
        {
            IList<ElementId> members = GetMemberIds();
            foreach (ElementId id in members)
            {
                Document.GetElement(id).GroupId = ElementId.InvalidElementId;
            }

            Document.Delete(Id);
            return members;
        }
    }

    public class RevitLinkType : ElementType
    {
        public RevitLinkType(Document document, string name) : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_RvtLinks), name)
        {
        }
    }

    /// <summary>An instance of a linked model placed in the host model by a transform.</summary>
    public class RevitLinkInstance : Instance
    {
        private readonly Document _linkDocument;

        public RevitLinkInstance(Document document, Document linkDocument, Transform transform = null)
            : base(document, document.Settings.Categories.get_Item(BuiltInCategory.OST_RvtLinks), linkDocument?.Title)
        {
            _linkDocument = linkDocument;
            if (linkDocument != null)
            {
                linkDocument.IsLinked = true;
            }

            Transform = transform ?? Transform.Identity;
        }

        /// <summary>The linked model; null when the link is not loaded.</summary>
        public Document GetLinkDocument() => _linkDocument;

        public Transform GetTotalTransform() => GetTransform();
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>Insulation or lining around a duct or pipe: the element it covers.</summary>
    public class InsulationLiningBase : Element
    {
        public InsulationLiningBase(Document document, BuiltInCategory category, Element host, double thickness)
            : base(document, document.Settings.Categories.get_Item(category), category.ToString().Replace("OST_", string.Empty))
        {
            HostElementId = host?.Id ?? ElementId.InvalidElementId;
            Thickness = thickness;
        }

        public ElementId HostElementId { get; }
        public double Thickness { get; set; }
    }
}
