using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.Revit.Extentions.Common.StorageClasses;

namespace FenteTia.CutOpening.Domain.DTO
{
    /// <summary>
    /// Stored record of a model element, enough to find it again: its document, its unique id, id and name, its
    /// category and the crossing (collection) it belongs to.
    /// </summary>
    public class BimElementDto
    {
        public BimElementDto()
        {
        }

        public BimElementDto(IBimElement element)
        {
            if (element == null)
            {
                return;
            }

            Document = PersistableDocument.Create(element.DocInfo);
            Element = PersistableElement.Create(element.E);
            Category = new CategoryInfo(element.E);
            CollectionUid = element.CollectionUid;
        }

        public PersistableDocument Document { get; set; }
        public PersistableElement Element { get; set; }
        public CategoryInfo Category { get; set; }
        public string CollectionUid { get; set; }
    }
}
