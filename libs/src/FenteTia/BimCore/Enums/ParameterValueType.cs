namespace FenteTia.BimCore.Enums
{
    /// <summary>The kind of value a parameter holds, as the program shows and edits it.</summary>
    public enum ParameterValueType
    {
        String,
        Text,
        TextType,
        RealNumber,
        NumberType,
        LengthOrDimension,
        Bool,
        Enumeration,
        EnumType,
        ImageType
    }
}
