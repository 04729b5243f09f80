using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;

namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>A parameter as a picker lists it: its unique id, its name, where it comes from and its storage type.</summary>
    public class ParamInfo
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name)
        {
            Uid = uid;
            Name = name;
        }

        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public StorageType ParamStorageType { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
