namespace FenteTia.Revit.ExcelReader.Common
{
    public interface IArgument<out T>
    {
        T Value { get; }
    }
}
