// Stand-in for the Revit API (Autodesk.Revit.DB): views of the model.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        Section = 117
    }

    public class View : Element
    {
        public View(Document document, string name, ViewType viewType = ViewType.ThreeD) : base(document, document?.Settings.Categories.get_Item(BuiltInCategory.OST_Views), name)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }
        public bool IsTemplate { get; set; }
        public XYZ ViewDirection { get; set; } = new XYZ(-1, 1, -1).Normalize();
        public XYZ UpDirection { get; set; } = XYZ.BasisZ;
        public XYZ RightDirection => UpDirection.CrossProduct(ViewDirection).Normalize();
        public Level GenLevel => Document.GetElement(LevelId) as Level;

        /// <summary>The elements the view shows alone for now; empty when it shows all.</summary>
        public ICollection<ElementId> TemporaryIsolatedElementIds { get; private set; } = new List<ElementId>();

        public void IsolateElementsTemporary(ICollection<ElementId> elementIds) => TemporaryIsolatedElementIds = elementIds.ToList();

        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            if (mode == TemporaryViewMode.TemporaryHideIsolate)
            {
                TemporaryIsolatedElementIds = new List<ElementId>();
            }
        }
    }

    public enum TemporaryViewMode
    {
        RevealHiddenElements = 1,
        TemporaryHideIsolate = 2
    }

    public class View3D : View
    {
        public View3D(Document document, string name) : base(document, name, ViewType.ThreeD)
        {
        }

        public bool IsSectionBoxActive { get; set; }

        private BoundingBoxXYZ _sectionBox;

        public BoundingBoxXYZ GetSectionBox() => _sectionBox;

        public void SetSectionBox(BoundingBoxXYZ box)
        {
            _sectionBox = box;
            IsSectionBoxActive = box != null;
        }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>A field a schedule can show: the parameter it reads.</summary>
    public class SchedulableField
    {
        public SchedulableField(ElementId parameterId)
        {
            ParameterId = parameterId;
        }

        public ElementId ParameterId { get; }
    }
}
