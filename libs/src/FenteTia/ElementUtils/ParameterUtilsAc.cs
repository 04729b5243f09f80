using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>The parameter's value as a number; 0 when the element or the parameter is missing.</summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter parameter) =>
            element?.get_Parameter(parameter)?.AsDouble() ?? 0;
    }
}
