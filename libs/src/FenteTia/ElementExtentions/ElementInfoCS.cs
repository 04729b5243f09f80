using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    /// <summary>
    /// What a list of elements shows about one element: its identity, type, level, system and room data as text,
    /// with the element itself, its host, and data of the caller's.
    /// </summary>
    public class ElementInfoCS
    {
        public ElementInfoCS()
        {
        }

        /// <summary>The data of <paramref name="element"/>, read as <see cref="Init"/> does, with its MEP system data.</summary>
        public ElementInfoCS(Element element)
        {
            Init(element, null, true);
        }

        public ElementInfoCS(Element element, bool withMepData)
        {
            Init(element, null, withMepData);
        }

        /// <summary>"Family: Type" of the element.</summary>
        public string Family_And_Type => Family + ": " + Type;

        /// <summary>The data of each element of <paramref name="elements"/> (of <paramref name="document"/> or its links), with their MEP data when asked.</summary>
        public static List<ElementInfoCS> ConvertElementsToElementInfoCSList(Document document, List<Element> elements, bool withMepData = true) =>
            (elements ?? new List<Element>()).Where(e => e != null).Select(e => new ElementInfoCS(e, withMepData)).ToList();

        public Element Element { get; set; }

        /// <summary>The element's host (for an insert such as an opening); null when it has none.</summary>
        public Element HostElement { get; set; }

        public long Id { get; set; } = -1;
        public string Mark { get; set; } = string.Empty;
        public string TypeMark { get; set; } = string.Empty;
        public string Document { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string Phase { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Level { get; set; } = string.Empty;
        public string SystemName { get; set; } = string.Empty;
        public string SystemType { get; set; } = string.Empty;
        public string SpaceName { get; set; } = string.Empty;
        public string SpaceNumber { get; set; } = string.Empty;
        public string ZoneName { get; set; } = string.Empty;

        /// <summary>True for an element that must not be changed, such as one from a linked model.</summary>
        public bool ReadOnly { get; set; }

        public object AdditionalData { get; set; }
        public object AdditionalElement { get; set; }

        /// <summary>
        /// Reads the element's data. The document is named by <paramref name="linkInstance"/>'s name when the element is
        /// seen through a link. With <paramref name="withMepData"/> the MEP system data are read too.
        /// </summary>
        public void Init(Element element, Instance linkInstance, bool withMepData)
        {
            Element = element;
            if (element == null)
            {
                return;
            }

            Element type = element.Document.GetElement(element.GetTypeId());
            string Text(Element e, BuiltInParameter p, string name) =>
                e?.get_Parameter(p)?.AsValueString() ?? e?.LookupParameter(name)?.AsValueString() ?? string.Empty;

            Id = element.Id.Value;
            Mark = Text(element, BuiltInParameter.ALL_MODEL_MARK, "Mark");
            TypeMark = Text(type, BuiltInParameter.INVALID, "Type Mark");
            Document = linkInstance?.Name ?? element.Document.Title;
            Category = element.Category?.Name ?? string.Empty;
            Phase = element.LookupParameter("Phase Created")?.AsValueString() ?? string.Empty;
            Family = ElementUtils.ElementInfoUtils.GetFamilyName(element);
            Type = type?.Name ?? string.Empty;
            Level = ElementUtils.LevelUtils.GetLevel(element)?.Name ?? string.Empty;
            SpaceName = element.LookupParameter("Space Name")?.AsValueString() ?? string.Empty;
            SpaceNumber = element.LookupParameter("Space Number")?.AsValueString() ?? string.Empty;
            ZoneName = element.LookupParameter("Zone Name")?.AsValueString() ?? string.Empty;
            HostElement = (element as FamilyInstance)?.Host;
            if (withMepData)
            {
                SystemName = MepUtils.MepSystemUtils.GetSystemName(element);
                SystemType = MepUtils.MepSystemUtils.GetSystemTypeName(element);
            }
        }

        /// <summary>The data of an insert, with its host; null for no element.</summary>
        public static ElementInfoCS GetHostData(Element element)
        {
            if (element == null)
            {
                return null;
            }

            var info = new ElementInfoCS();
            info.Init(element, null, false);
            return info;
        }
    }
}
