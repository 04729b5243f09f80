/*
 * Names the rectangular and round opening symbols, stored as an XML configuration identified by
 * ConfigurationName and GUID.
 */
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.Repository.Configuration;



namespace FenteTia.CutOpening.Domain.DTO.OpeningSymbols;

public class OpeningSymbolsConfiguration : IXmlConfiguration
{
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public bool IsPedefinedConfig { get; set; }
    public string RectOpeningName { get; set; }
    public string RoundOpeningName { get; set; }
}
