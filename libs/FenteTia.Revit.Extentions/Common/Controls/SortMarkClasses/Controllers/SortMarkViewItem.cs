/*
 * Holds six plain string properties for one sort-mark row: current and new mark, plus current,
 * last, calculated and last calculated sort-mark ids.
 */
namespace FenteTia.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;

public class SortMarkViewItem
{
    public string CurrentMark { get; set; }
    public string NewMark { get; set; }
    public string SortMarkId { get; set; }
    public string LastSortMarkId { get; set; }
    public string CalculatedSortMarkId { get; set; }
    public string LastCalculatedSortMarkId { get; set; }

    /// <summary>
    /// Joins all six properties into one labelled line, where null properties show as empty text.
    /// </summary>
    public override string ToString()
    {
        return
            $"CurrentMark : {CurrentMark}, New Mark : {NewMark}, Sort Mark Id : {SortMarkId}, Last Sort Mark Id : {LastSortMarkId}, Calculated Index : {CalculatedSortMarkId}, Last Calculated Index : {LastCalculatedSortMarkId}";
    }
}
