using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions.DocumentExt
{
    public static class DocumentInfoExtensions
    {
        /// <summary>The map from the coordinates of <paramref name="from"/>'s document into those of <paramref name="to"/>'s.</summary>
        public static Transform GetTransform(this DocumentInfo from, DocumentInfo to) =>
            (to?.GetTransform() ?? Transform.Identity).Inverse.Multiply(from?.GetTransform() ?? Transform.Identity);
    }
}
