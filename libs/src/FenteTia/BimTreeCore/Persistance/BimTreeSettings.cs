using FenteTia.BimCore.Models.Parameters;

namespace FenteTia.BimTreeCore.Persistance
{
    /// <summary>Saved display settings of the element tree: grouping and columns.</summary>
    public class BimTreeSettings
    {
        public string GUID { get; set; }

        /// <summary>The parameters the elements are grouped by, in order.</summary>
        public List<ParamInfoUidDto> GroupingParameterGuids { get; set; } = new List<ParamInfoUidDto>();

        /// <summary>The parameters shown as columns, in order.</summary>
        public List<ParamInfoUidDto> ColumnParameterGuids { get; set; } = new List<ParamInfoUidDto>();

        /// <summary>The groups of parameters offered for grouping.</summary>
        public List<string> GroupingParametersGroupsGuids { get; set; } = new List<string>();

        /// <summary>Whether the section box of the 3D view follows the selected elements.</summary>
        public bool ShowDynamicSectionBox { get; set; }
    }
}
