/*
 * Captures an element's category id and name. For a null element, a null category or any exception
 * while reading, Id stays 0 and Name stays null.
 */
using Autodesk.Revit.DB;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Domain.DataStructures;

public class CategoryInfo
{
    public long Id;
    public string Name;

    public CategoryInfo()
    {
    }

    public CategoryInfo(Element e)
    {
        try
        {
            if (e != null && e.Category != null)
            {
                Id = e.Category.Id.IntOrLong();
                Name = e.Category.Name;
            }
        }
        catch
        {
        }
    }
}
