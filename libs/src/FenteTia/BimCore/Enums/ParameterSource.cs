namespace FenteTia.BimCore.Enums
{
    /// <summary>Where a parameter's value comes from.</summary>
    public enum ParameterSource
    {
        RevitParam,
        RevitShared,
        SharedParameters,
        ElementType,
        PropertyOfElement,
        ObjectParameters,
        Calculated,
        Global,
        Local,
        ExecutiveDocument
    }
}
