namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>A parameter's name and a value of it, as stored in a file.</summary>
    public class ParamInfoValueDto
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
