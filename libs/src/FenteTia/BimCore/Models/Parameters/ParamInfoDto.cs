using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;

namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>A parameter's description as written to a file: its unique id, name, source and storage type.</summary>
    public class ParamInfoDto
    {
        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public StorageType ParamStorageType { get; set; }
    }
}
