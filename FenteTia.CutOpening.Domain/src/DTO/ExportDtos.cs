using FenteTia.CutOpening.Domain.Enums;
using FenteTia.BimCore.Models.Parameters;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// The inserted openings of a model as written to an export file.
    /// </summary>
    public class InsertedItemsExportDto
    {
        public Revit.Extentions.Common.StorageClasses.PersistableDocument Document { get; set; }
        public List<ParamInfoDto> InsertParameters { get; set; } = new List<ParamInfoDto>();
        public List<InterferenceResultExportDto> Items { get; set; } = new List<InterferenceResultExportDto>();
    }

    /// <summary>What a file dialog gives when the user cancels the choice of an import file.</summary>
    public class CancelSelectionImportResultDto : InsertedItemsExportDto
    {
        public static CancelSelectionImportResultDto CancelResult { get; } = new CancelSelectionImportResultDto();
    }

    /// <summary>
    /// One exported crossing.
    /// </summary>
    public class InterferenceResultExportDto
    {
        [Utilities.MachParent] public string Uid { get; set; }
        [Utilities.MachParent] public string InternalUid { get; set; }
        [Utilities.MachParent] public ItemState State { get; set; }
        [Utilities.MachParent] public AppliedConfiguration AppliedConfig { get; set; }
        public HostExportDto Host { get; set; }
        public CutterExportDto Cutter { get; set; }
        public InsertExportDto Insert { get; set; }
        public List<InterferenceResultExportDto> SubElements { get; set; } = new List<InterferenceResultExportDto>();

        /// <summary>The host's unique id followed by the crossing elements' (as the crossing's own key is made).</summary>
        public string GetUidByHostAndCutter()
        {
            var cutters = SubElements.Count > 0 ? SubElements.Select(s => s.Cutter?.Item) : new[] { Cutter?.Item };
            return (Host?.Item?.Element?.Uid ?? "no_host") + string.Concat(cutters.Select(c => c?.Element?.Uid ?? "no_cutter"));
        }
    }

    /// <summary>One exported host.</summary>
    public class HostExportDto
    {
        public HostDto Item { get; set; }

        public static HostExportDto Create(HostDto item) => item == null ? null : new HostExportDto { Item = item };
    }

    /// <summary>One exported crossing element.</summary>
    public class CutterExportDto
    {
        public CutterDto Item { get; set; }

        public static CutterExportDto Create(CutterDto item) => item == null ? null : new CutterExportDto { Item = item };
    }

    /// <summary>
    /// One exported opening with the values of its parameters.
    /// </summary>
    public class InsertExportDto
    {
        public InsertDto Item { get; set; }
        public List<ParamInfoValueDto> ParameterValues { get; set; } = new List<ParamInfoValueDto>();

        public static InsertExportDto Create(InsertDto item) => item == null ? null : new InsertExportDto { Item = item };
    }
}
