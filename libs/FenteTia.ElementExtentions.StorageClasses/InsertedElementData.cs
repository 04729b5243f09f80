/*
 * Keeps a list of pairs, each linking a Revit element to an element inserted for it; pairs are
 * added directly or built from two elements, and removed by matching the inserted element's
 * UniqueId.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        public List<InsertedElementDataItem> Items;

        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }

        public InsertedElementDataItem AddItem(Element RelatedElement,Element InsertedElement)
        {
            InsertedElementDataItem item = new InsertedElementDataItem();
            item.RelatedElement = RelatedElement;
            item.InsertedElement = InsertedElement;
            AddItem(item);
            return item;
        }

        /// <summary>
        /// No duplicate check is made, so the same pair can be added twice.
        /// </summary>
        public void AddItem(InsertedElementDataItem item)
        {
            // Items is a public field that outside code can set to null, so the list is recreated
            // before adding.
            if (Items == null)
            {
                Items = new List<InsertedElementDataItem>();
            }
            Items.Add(item);
        }

        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        // Only the first match is removed, and returning at once stops the foreach
                        // from continuing over the changed list, which would throw.
                        Items.Remove(item);
                        return;
                    }
                }
            }
        }
    }
}
