using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.Structural.Persistance.DampersMapping
{
    /// <summary>
    /// The damper mapping of a document: for each host type, the damper type to place in it for each duct profile.
    /// </summary>
    public class MappingInfo
    {
        public MappingInfo()
        {
        }

        public MappingInfo(List<MappingElementInfo> mappingElementsInfo)
        {
            MappingElementsInfo = mappingElementsInfo ?? new List<MappingElementInfo>();
        }

        /// <summary>The host types with their damper types.</summary>
        public List<MappingElementInfo> MappingElementsInfo { get; set; } = new List<MappingElementInfo>();

        /// <summary>The damper types mapped to the host type described by <paramref name="info"/>, each with the profile column it was chosen in.</summary>
        public List<MappingElementInfo> GetInfoForElement(ElementInfoCS info)
        {
            return MappingElementsInfo?.Where(m => m != null && m.IsFor(info)).SelectMany(m => m.mappedTo ?? new List<MappingElementInfo>()).ToList()
                   ?? new List<MappingElementInfo>();
        }

        /// <summary>
        /// The damper type of <paramref name="doc"/> mapped to the type of <paramref name="host"/> for the duct profile
        /// <paramref name="profile"/> (a ConnectorProfileType value); null when the mapping has none or the document
        /// lacks that type.
        /// </summary>
        public FamilySymbol GetFamilySymbolByConfig(Document doc, Element host, int profile)
        {
            if (doc == null || host == null)
            {
                return null;
            }

            string column = Enum.GetName(typeof(ConnectorProfileType), profile);
            MappingElementInfo damper = GetInfoForElement(new ElementInfoCS(host))
                .FirstOrDefault(d => d != null && d.MappingColumnName == column);
            if (damper == null)
            {
                return null;
            }

            return new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Family?.Name == damper.Family && s.Name == damper.Type);
        }
    }
}
