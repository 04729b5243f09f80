namespace FenteTia.Revit.Extentions
{
    /// <summary>Built-in category numbers, usable in every host version.</summary>
    public enum CoBuiltInCategory
    {
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_FabricationHangers = -2008193
    }
}
