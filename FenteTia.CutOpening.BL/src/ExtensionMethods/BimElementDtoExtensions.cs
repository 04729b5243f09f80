/*
 * Turns a stored element DTO back into a live Revit element and tests whether an interference
 * result DTO holds any element. Convert asks the document container for candidate documents
 * through GetDocumentsToSearchInByPriority. If none match, it searches every document. It returns
 * the first element found by unique id whose category id equals the DTO's. Errors are logged and
 * give null.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace FenteTia.CutOpening.BL.ExtensionMethods
{
    ///<inheritdoc/>
    public static class BimElementDtoExtensions
    {
        /// <summary>
        /// Преобразование dto в элемент
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="docH"></param>
        /// <returns></returns>
        public static IBimElement Convert(this BimElementDto dto, DocumentContainer docH)
        {
            // Any exception during lookup, including one from the document search, is caught
            // below, so callers only ever see an element or null.
            try
            {
                if (dto == null)
                    return null;
                //
                List<DocumentInfo> documentInfos = docH.GetDocumentsToSearchInByPriority(dto.Document);
                // When none of the stored document identifiers matched, every document in the
                // container is searched instead, so the lookup still proceeds.
                if (documentInfos.IsEmpty())
                    documentInfos = docH.AllDocumentsInfo;
                //
                foreach(var docInfo in documentInfos)
                {
                    var element = CollectorUtils.GetElement(docInfo.Doc, dto.Element.Uid);
                    // A unique id hit counts only if the category also matches; otherwise the next
                    // candidate document is tried. The candidate list may hold the same document
                    // more than once, which only repeats the lookup.
                    if (element.IsSameCategory(dto.Category))
                    {
                        var be = ElementAndDocInstance.Create(element, docInfo);
                        // The collection uid is carried over from the DTO onto the rebuilt
                        // element.
                        be.CollectionUid = dto.CollectionUid;
                        return be;
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.WriteLine($"Unexpected error while converting dto to BIM element {dto.Element.Name} - {dto.Category.Name} - {dto.Element.Id}", ex);
            }
            return null;
        }


        /// <summary>
        /// Сравнение категорий у Autodesk.Revit.DB.Element и категории из Dto
        /// </summary>
        /// <param name="element"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        private static bool IsSameCategory(this Element element, CategoryInfo category)
        {
            // Compares category ids only, so two elements of the same category but different
            // subcategory-like kinds still count as equal.
            return element.GetCategoryId() == category.Id;
        }

        /// <summary>
        /// Проверяет, является ли dto пустым, то есть все элементы пусты
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static bool IsEmpty(this InterferenceResultDto dto)
        {
            // A null DTO, or one whose cutter, host and insert are all null, counts as empty; any
            // single non-null member makes it non-empty.
            if (dto == null)
                return true;
            //
            if(dto.Cutter == null && dto.Host == null && dto.Insert == null)
                return true;
            //
            return false;
        }
    }
}
