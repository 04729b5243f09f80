using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    /// <summary>Makes element ids from numbers, whichever width the host version's ids have.</summary>
    public static class ElementIdWrapper
    {
        public static ElementId Create(long id) => new ElementId(id);
    }
}
