/*
 * Lets hash sets and dictionaries compare Revit lines through LineUtils, hashing each line on its
 * endpoints' text.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FenteTia.Geometry
{
public class LineComparer : IEqualityComparer<Line>
{
    public bool Equals(Line x, Line y)
    {
        return LineUtils.AreLinesEqual(x,y);
    }

    public int GetHashCode(Line obj)
    {
        try
        {
            return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
        }
        catch { }

        // Reached when reading an endpoint throws; falls back to the line object's own hash.
        return obj.GetHashCode();
    }
}
}
