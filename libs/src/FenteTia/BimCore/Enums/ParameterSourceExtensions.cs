namespace FenteTia.BimCore.Enums
{
    public static class ParameterSourceExtensions
    {
        /// <summary>True for a parameter of the element itself, not of its type.</summary>
        public static bool IsInstance(this ParameterSource source) => source != ParameterSource.ElementType;
    }
}
