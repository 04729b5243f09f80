using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.BimCore.ExtensionMethods
{
    public static class BimElementExtensions
    {
        /// <summary>True when the wrapper holds an element that is still in its document.</summary>
        public static bool HasElement(this IBimElement element)
        {
            try
            {
                return element?.E != null && element.E.IsValidObject;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// References to the elements as the project sees them: a linked element's through its link instance; elements
        /// no longer in their document are left out.
        /// </summary>
        public static List<Reference> CollectReferencesForCurrentDocument(this IEnumerable<IBimElement> elements) =>
            elements.Where(e => e.HasElement())
                .Select(e => e.DocInst is RevitLinkInstance link ? new Reference(e.E).CreateLinkReference(link) : new Reference(e.E))
                .ToList();

        /// <summary>The stacked wall that owns this wall member, read through the same document information.</summary>
        public static IBimElement GetStackedWallParent(this IBimElement element)
        {
            if (element.E is not Wall { IsStackedWallMember: true } wall)
            {
                return null;
            }

            return ElementAndDocInstance.Create(wall.Document.GetElement(wall.StackedWallOwnerId), element.DocInfo);
        }

        /// <summary>The member walls of a stacked wall; empty for any other element.</summary>
        public static List<IBimElement> GetStackedWallMembers(this IBimElement element)
        {
            if (element?.E is not Wall wall)
            {
                return new List<IBimElement>();
            }

            return wall.GetStackedWallMemberIds()
                .Select(id => (IBimElement)ElementAndDocInstance.Create(wall.Document.GetElement(id), element.DocInfo))
                .ToList();
        }
    }
}
