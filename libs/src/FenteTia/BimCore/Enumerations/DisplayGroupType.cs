namespace FenteTia.BimCore.Enumerations
{
    /// <summary>Why a parameter is a column of the elements grid: always shown, grouped by, or chosen.</summary>
    public enum DisplayGroupType
    {
        SelectedParameters,
        Constant,
        Grouping
    }
}
