/*
 * Provides document-level helpers for placing openings. They collect family symbols from the MEP
 * opening categories, find one symbol by family and type name, and rank the container's documents
 * as candidates for a stored document description. The ranked list appends matches from the most
 * specific key to the least: link instance unique id, file path, title, the project version and
 * information ids together, then the IFC project id. Callers such as the DTO conversion walk the
 * list in order and stop at the first hit, so earlier keys win.
 */
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Structural;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace FenteTia.CutOpening.BL.ExtensionMethods
{
    ///<inheritdoc/>
    internal static class DocumentExtensions
    {
        /// <summary>
        /// Выбирает все возможные FamilySymbols, по категориям из MepOpeningCategories
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal static IEnumerable<FamilySymbol> CollectAvailableOpeningFamilySymbols(this Document doc)
        {
            // The category list is fixed in GlobalParametersOpenings, so only symbols of those
            // categories are ever returned here or searched by FindFamilySymbol.
            return CollectorUtils.GetFamilySymbolsOfCategories(doc, GlobalParametersOpenings.MepOpeningCategories);
        }

        /// <summary>
        /// Поиск FamilySymbol в документе по семейству и типу
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyAndType"></param>
        /// <returns></returns>
        internal static FamilySymbol FindFamilySymbol(this Document doc, (string Family, string Type) familyAndType)
        {

            // Family name and type name must both equal the requested strings exactly (ordinal,
            // case-sensitive); the first matching symbol is taken.
            return CollectAvailableOpeningFamilySymbols(doc)
                .FindFirstExt(symbol => symbol.FamilyName == familyAndType.Family 
                                     && symbol.Name == familyAndType.Type);
        }

        /// <summary>
        /// Returns a list that may be empty or may repeat a document that matches several keys; it
        /// never returns null.
        /// </summary>
        internal static List<DocumentInfo> GetDocumentsToSearchInByPriority(this DocumentContainer docH, PersistableDocument documentDto)
        {
            var res = new List<DocumentInfo>();
            // This key, like the path, version and IFC keys below, is used only when the stored
            // value is non-blank, so a blank field adds nothing.
            if (!string.IsNullOrWhiteSpace(documentDto.LinkedDocInstancesUid))
            {
                var docInfo = docH.AllDocumentsInfo.Find(x => x.LinkDocInst?.UniqueId == documentDto.LinkedDocInstancesUid);
                if (docInfo != null)
                    res.Add(docInfo);
            }
            //
            if (!string.IsNullOrWhiteSpace(documentDto.DocumentPath))
            {
                // Only the first document with this exact path is added.
                var docInfo = docH.AllDocumentsInfo.Find(x => x.Doc.PathName == documentDto.DocumentPath);
                if (docInfo != null)
                    res.Add(docInfo);
            }
            //
            var docInfo2 = docH.AllDocumentsInfo.Find(x => x.DocTitle == documentDto.DocumentTitle);
            // Only the first document with this title is added, after any link or path matches.
            if (docInfo2 != null)
                res.Add(docInfo2);
            //
            if (!string.IsNullOrWhiteSpace(documentDto.ProjectVersionUid)
                && !string.IsNullOrWhiteSpace(documentDto.ProjectInformationUid))
            {
                // Both project ids must be set and both must match; every matching document is
                // added, not only the first.
                var docInfos = docH.AllDocumentsInfo.FindAll(x => x.ProjectVersionUid == documentDto.ProjectVersionUid &&
                                                                  x.ProjectInformationUid == documentDto.ProjectInformationUid);
                if (docInfos != null)
                    res.AddRange(docInfos);
            }
            //
            var docInfos2 = docH.AllDocumentsInfo.FindAll(x => !string.IsNullOrWhiteSpace(documentDto.ProjectLevelIfcUid) && x.ProjectLevelIfcUid == documentDto.ProjectLevelIfcUid);
            if (docInfos2 != null)
                res.AddRange(docInfos2);
            //
            return res;
        }
    }
}
