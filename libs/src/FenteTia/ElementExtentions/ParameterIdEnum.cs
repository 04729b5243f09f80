using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    /// <summary>
    /// The built-in parameters that default grid columns are made of, by their ids (the values of
    /// <see cref="BuiltInParameter"/>), so that a column's <see cref="ParameterInfo.ParameterId"/> and built-in
    /// parameter are one cast away.
    /// </summary>
    public enum ParameterIdEnum : long
    {
        /// <summary>The length of a curve element.</summary>
        ParameterIdLength = BuiltInParameter.CURVE_ELEM_LENGTH,

        /// <summary>
        /// The construction type of an insulation, a text of the insulation group: the built-in parameter the dampers'
        /// default column names by its number (-1150434).
        /// </summary>
        ParameterIdConstructionType = -1150434,

        /// <summary>The name of the element's type.</summary>
        ParameterIdTypeName = BuiltInParameter.ALL_MODEL_TYPE_NAME
    }
}
