using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// Stored record of a crossing element: the element, its category, its kind, the shape of its section, its sizes,
    /// placement, system and insulation as they were when stored.
    /// </summary>
    public class CutterDto : BimElementDto
    {
        public CutterDto()
        {
        }

        public CutterDto(ICutter item) : base(item)
        {
        }

        [MachParent] public ElementCategory SourceCategory { get; set; }
        [MachParent] public CuttingElementType SourceType { get; set; }
        [MachParent] public OpeningShape Shape { get; set; }

        /// <summary>
        /// The connector profile as an int; -1 when none was read.
        /// </summary>
        [MachParent] public int ProfileShape { get; set; } = -1;

        [MachParent] public DimensionsInfo Dimensions { get; set; }
        [MachParent] public PositionInformationDto PositionInfo { get; set; }
        [MachParent] public MepSystemInformation SystemInfo { get; set; }
        [MachParent] public double InsulationThickness { get; set; }
        [MachParent] public bool FullIntersection { get; set; }
        [MachParent] public bool IsIfc { get; set; }
    }

    /// <summary>
    /// Stored record of a host (wall, floor, beam or column): the element, its family and type, its outline, and the
    /// stacked wall it is a member of.
    /// </summary>
    public class HostDto : BimElementDto
    {
        public HostDto()
        {
        }

        private HostDto(IHostBase item) : base(item)
        {
        }

        public MultiHostDto Parent { get; set; }
        public string FamilyAndType { get; set; }
        public HostGeometryDto BoundingOutline { get; set; }

        /// <summary>The record of the host's element, with its family, type and outline, and of the stacked wall it belongs to.</summary>
        public static HostDto Create(IHostBase item)
        {
            var dto = new HostDto(item);
            Element e = item?.E;
            if (e != null)
            {
                dto.FamilyAndType = ElementTypeNames.GetFamilyAndTypeName(e);
                BoundingBoxXYZ box = e.get_BoundingBox(null);
                if (box != null)
                {
                    dto.BoundingOutline = new HostGeometryDto { BoundingOutline = new BoundingBoxDto(new Outline(box.Min, box.Max)) };
                }
            }

            if (item is IHost { Parent: not null } host)
            {
                dto.Parent = MultiHostDto.Create(host.Parent);
            }

            return dto;
        }

        public BimElementDto GetElementDto() => this;

        /// <summary>The element's id as <see cref="IBimElement.UID"/> gives it: with the link instance's for a linked one.</summary>
        public string GetUIDByDocument() =>
            string.IsNullOrEmpty(Document?.LinkedDocInstancesUid) ? Element?.Uid : $"{Document.LinkedDocInstancesUid}:{Element?.Uid}";
    }

    /// <summary>The outline of a host as stored.</summary>
    public class HostGeometryDto : IHostGeometryBaseDto
    {
        public BoundingBoxDto BoundingOutline { get; set; }
    }

    /// <summary>
    /// Stored record of a stacked wall seen as one host, with its members.
    /// </summary>
    public class MultiHostDto
    {
        public BimElementDto ElementDto { get; set; }
        public List<SubHostDto> Members { get; set; } = new List<SubHostDto>();

        public static MultiHostDto Create(IMultiHost host) => new MultiHostDto
        {
            ElementDto = new BimElementDto(host),
            Members = host.Members.Select(m => new SubHostDto { ElementDto = new BimElementDto(m) }).ToList()
        };
    }

    /// <summary>
    /// Stored record of one member of a stacked wall.
    /// </summary>
    public class SubHostDto
    {
        public BimElementDto ElementDto { get; set; }
    }

    /// <summary>
    /// Stored record of an inserted opening: its family and type names, its placement, shape, sizes, elevations,
    /// approval and mark.
    /// </summary>
    public class InsertDto : BimElementDto
    {
        public InsertDto()
        {
        }

        public InsertDto(IInsert item) : base(item)
        {
        }

        [MachParent] public string FamilyName { get; set; }
        [MachParent] public string TypeName { get; set; }
        public GeometryInformationDto GeometryInfo { get; set; }
        [MachParent] public OpeningShape Shape { get; set; }
        [MachParent] public ShapeAndDimensions ShapeInformation { get; set; }
        [MachParent] public ItemDimensions Dimensions { get; set; }
        [MachParent] public InsertElevation ElevationInfo { get; set; }
        [MachParent] public ApprovalInformation ApprovalInfo { get; set; }
        [MachParent] public string Marking { get; set; }

        /// <summary>"Family: Type" of the opening.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FamilyAndType => $"{FamilyName}: {TypeName}";
    }

    /// <summary>
    /// Placement of an inserted opening: its location point, its transform and the directions of its width, height and depth.
    /// </summary>
    public class GeometryInformationDto
    {
        public SizeVectorsDto Vectors { get; set; }
        public XYZPoint LocationPoint { get; set; }
        public TransformDto Transform { get; set; }

        /// <summary>
        /// Null when no directions were stored.
        /// </summary>
        public GeometryAnalyzer.ValueObjects.SizeVectors GetSizeVectors()
        {
            return Vectors?.GetSizeVectors();
        }

        /// <summary>The placement of an instance: its location point and its transform (hand, facing and up directions).</summary>
        public static GeometryInformationDto CreateByInstanceOrientation(Element element)
        {
            if (element is not Instance instance)
            {
                return null;
            }

            Transform t = instance.GetTransform();
            return new GeometryInformationDto
            {
                LocationPoint = new XYZPoint((element.Location as LocationPoint)?.Point ?? t.Origin),
                Transform = new TransformDto(t),
                Vectors = new SizeVectorsDto(t.BasisX, t.BasisY, t.BasisZ)
            };
        }
    }

    /// <summary>A transform as stored: its origin and basis vectors.</summary>
    public class TransformDto
    {
        public TransformDto()
        {
        }

        public TransformDto(Transform t)
        {
            Origin = new XYZPoint(t.Origin);
            BasisX = new XYZPoint(t.BasisX);
            BasisY = new XYZPoint(t.BasisY);
            BasisZ = new XYZPoint(t.BasisZ);
        }

        public XYZPoint Origin { get; set; }
        public XYZPoint BasisX { get; set; }
        public XYZPoint BasisY { get; set; }
        public XYZPoint BasisZ { get; set; }

        public Transform GetTransform()
        {
            Transform t = Autodesk.Revit.DB.Transform.Identity;
            t.Origin = Origin.XYZ;
            t.BasisX = BasisX.XYZ;
            t.BasisY = BasisY.XYZ;
            t.BasisZ = BasisZ.XYZ;
            return t;
        }
    }

    /// <summary>
    /// Stored record of one crossing: host, crossing element and opening, with the configuration applied, and the
    /// crossings joined into it.
    /// </summary>
    public class InterferenceResultDto
    {
        [MachParent] public string Uid { get; set; }
        [MachParent] public string InternalUid { get; set; }
        [MachParent] public ItemState State { get; set; }
        public AppliedConfiguration AppliedConfig { get; set; }
        public HostDto Host { get; set; }
        public CutterDto Cutter { get; set; }
        public InsertDto Insert { get; set; }
        public List<InterferenceResultDto> SubElements { get; set; }
    }

    /// <summary>
    /// The configuration that an opening was made with, by name and id.
    /// </summary>
    public class AppliedConfiguration
    {
        public string Name { get; set; }
        public string Uid { get; set; }
    }

    /// <summary>"Family: Type" names of elements.</summary>
    public static class ElementTypeNames
    {
        public static string GetFamilyAndTypeName(Element e)
        {
            Element type = e?.Document?.GetElement(e.GetTypeId());
            string family = (type as FamilySymbol)?.FamilyName ?? string.Empty;
            return $"{family}: {type?.Name ?? e?.Name}";
        }
    }
}
