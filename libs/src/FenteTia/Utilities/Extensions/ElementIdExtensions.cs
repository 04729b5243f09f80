using Autodesk.Revit.DB;

namespace FenteTia.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>The id's number, whichever width the host version gives it.</summary>
        public static long IntOrLong(this ElementId id) => id.Value;

        /// <summary>The id number of the built-in category (the value its category id has).</summary>
        public static long IntOrLong(this BuiltInCategory category) => (long)category;
    }
}
