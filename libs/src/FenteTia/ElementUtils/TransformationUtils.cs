using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public static class TransformationUtils
    {
        /// <summary>
        /// Moves the element by <paramref name="translation"/> (a zero move makes the host recompute the element's
        /// placement); with <paramref name="regenerate"/> the document is regenerated after. False when it cannot be moved.
        /// </summary>
        public static bool MoveElement(this Element element, XYZ translation, bool regenerate)
        {
            if (element == null || translation == null || element.Pinned)
            {
                return false;
            }

            try
            {
                ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
                if (regenerate)
                {
                    element.Document.Regenerate();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
