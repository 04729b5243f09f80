/*
 * Plain data holder for an MEP system's classification, type, name and service type.
 */
namespace FenteTia.CutOpening.Domain.DTO;

public class MepSystemInformation
{
    public string SystemClassification { get; set; }
    public string SystemTypeName { get; set; }
    public string SystemTypeUid { get; set; }
    public string SystemName { get; set; }
    public string ServiceType { get; set; }
}
