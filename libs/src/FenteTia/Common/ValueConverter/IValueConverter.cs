namespace FenteTia.Common.ValueConverter
{
    /// <summary>Turns a value into another form (units, text, enumeration member).</summary>
    public interface IValueConverter
    {
        object Convert(object value);
    }
}
