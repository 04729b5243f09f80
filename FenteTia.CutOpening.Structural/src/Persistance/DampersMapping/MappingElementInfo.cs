using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.Structural.Persistance.DampersMapping
{
    /// <summary>
    /// One side of the damper mapping, named by category, family and type: a host type (wall, floor, ...) with, in
    /// <see cref="mappedTo"/>, the damper types to place in it, one per duct profile column
    /// (<see cref="MappingColumnName"/> is the name of the ConnectorProfileType: Round, Rectangular, Oval).
    /// </summary>
    public class MappingElementInfo
    {
        public string Category { get; set; } = string.Empty;

        public string Family { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        /// <summary>Name of the mapping column (the duct profile) this damper type was chosen in.</summary>
        public string MappingColumnName { get; set; } = string.Empty;

        /// <summary>For a host type: the damper types mapped to it.</summary>
        [XmlArray("MappedTo")]
        public List<MappingElementInfo> mappedTo { get; set; } = new List<MappingElementInfo>();

        /// <summary>The mapping entry of the element described by <paramref name="info"/>; null for no info.</summary>
        public static MappingElementInfo CreateMappingElementInfo(ElementInfoCS info)
        {
            if (info == null)
            {
                return null;
            }

            return new MappingElementInfo { Category = info.Category, Family = info.Family, Type = info.Type };
        }

        /// <summary>"Family: Type" as the mapping grid lists it; empty for the blank entry.</summary>
        [XmlIgnore]
        public string FamilyAndType => string.IsNullOrEmpty(Family) && string.IsNullOrEmpty(Type) ? string.Empty : Family + ": " + Type;

        /// <summary>The entry itself: the value a mapping grid cell holds.</summary>
        [XmlIgnore]
        public MappingElementInfo MappingElementInfoObject => this;

        /// <summary>The mapping entries of the damper types <paramref name="damperTypes"/> of the duct profile <paramref name="profile"/>.</summary>
        public static List<MappingElementInfo> CreateMappingElementsInfo(ConnectorProfileType profile, List<Element> damperTypes)
        {
            return (damperTypes ?? new List<Element>()).Select(t => new MappingElementInfo
            {
                Category = t.Category?.Name ?? string.Empty,
                Family = (t as FamilySymbol)?.FamilyName ?? string.Empty,
                Type = t.Name,
                MappingColumnName = Enum.GetName(typeof(ConnectorProfileType), profile)
            }).ToList();
        }

        /// <summary>Entries are the same when they name the same category, family and type (a grid cell's value is found among its choices so).</summary>
        public override bool Equals(object obj) => obj is MappingElementInfo other && Category == other.Category && Family == other.Family && Type == other.Type;

        public override int GetHashCode() => (Category + "|" + Family + "|" + Type).GetHashCode();

        /// <summary>True when this entry names the category, family and type of <paramref name="info"/>.</summary>
        public bool IsFor(ElementInfoCS info)
        {
            return info != null && Category == info.Category && Family == info.Family && Type == info.Type;
        }
    }
}
