/*
 * Pairs a named BIM tree configuration with display options for clash pairs. Every visibility flag
 * starts true and PairsDisplaySettings is created up front, so a new object shows hosts, cutting
 * elements and rejected clashes by default.
 */
using FenteTia.BimTreeCore.Persistance;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Repository.Configuration.Interfaces;

namespace FenteTia.CutOpening.Domain.DTO.BimSettings;

public class CutOpeningBimTreeSettings : IConfiguration
{
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public BimTreeSettings  BimTreeConfiguration { get; set; }

    public PairsVisibilitySettings  PairsDisplaySettings { get; set; } = new PairsVisibilitySettings();
}

public class PairsVisibilitySettings
{
    public bool ShowHost { get; set; } = true;
    public bool ShowCuttingElement { get; set; } = true;
    public bool ShowRejectedClashes { get; set; } = true;

    public OrderByComponent OrderTreeBy { get; set; }
}
