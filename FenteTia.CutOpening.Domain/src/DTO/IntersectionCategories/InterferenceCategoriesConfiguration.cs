/*
 * Defines two configurations stored as XML: one pairs host category ids with cutting category ids,
 * and the other holds common clash options.
 */
using System.Collections.Generic;
using FenteTia.Repository.Configuration;

namespace FenteTia.CutOpening.Domain.DTO.IntersectionCategories;

public class InterferenceCategoriesConfiguration : IXmlConfiguration
{
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public bool IsPedefinedConfig { get; set; }

    /// <summary>
    /// Both lists start empty rather than null, so callers can add ids without a null check.
    /// </summary>
    public List<int> HostCategories { get; set; } = new List<int>();
    public List<int> CuttingCategories { get; set; } = new List<int>();
}

public class ClashCommonSettings : IXmlConfiguration
{
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public bool IsPedefinedConfig { get; set; }
    public bool ClashVisibleElementsInView { get; set; } = true;
}
