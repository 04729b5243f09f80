using FenteTia.BimCore.Models.Parameters;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// The inserted openings of a model as written to an export file.
    /// </summary>
    public class InsertedItemsExportDto
    {
    }

    /// <summary>
    /// One exported crossing.
    /// </summary>
    public class InterferenceResultExportDto
    {
        public string Uid { get; set; }
    }

    /// <summary>
    /// One exported opening with the values of its parameters.
    /// </summary>
    public class InsertExportDto
    {
        public InsertDto Item { get; set; }
        public List<ParamInfoValueDto> ParameterValues { get; set; } = new List<ParamInfoValueDto>();
    }
}
