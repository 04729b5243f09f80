using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    /// <summary>Names a parameter: by built-in id, by shared GUID or by name, with its storage type.</summary>
    public class ParameterInfoBase
    {
        public ParameterInfoBase()
        {
        }

        public ParameterInfoBase(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }

        /// <summary>The parameter's id: a built-in parameter's number, or -1.</summary>
        public long ParameterId { get; set; } = -1;

        public BuiltInParameter BuiltinParam { get; set; } = BuiltInParameter.INVALID;

        /// <summary>The GUID of a shared parameter; empty for others.</summary>
        public string GUID { get; set; } = string.Empty;
    }
}
