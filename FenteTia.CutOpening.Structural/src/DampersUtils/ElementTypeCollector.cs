/*
 * Gathers element types that can host an opening cut, across the given document and the documents
 * DocumentUtils.GetAllDocuments returns for it. Each document is queried with an OR of the
 * predefined host category filters. Curtain wall types and some roof types are then dropped, and
 * all other types pass. Both methods swallow exceptions and return whatever they hold at that
 * point.
 */
using Autodesk.Revit.DB;
using FenteTia.ElementUtils;
using System.Collections.Generic;


namespace FenteTia.CutOpening.Structural.DampersUtils
{
    public class ElementTypeCollector
    {
        /// <summary>
        /// Get valid Host element types from all documents
        /// </summary>
        public static List<Element> GetValidHostingElementTypesFromAllDocuments(Document doc)
        {
            // Stays null when no documents are found or an exception occurs before the list is
            // created, so callers must handle null as well as an empty list.
            List<Element> ret = null;
            try
            {
                List<Document> docs = DocumentUtils.GetAllDocuments(doc);
                if (docs != null && docs.Count > 0)
                {
                    ret = new List<Element>();
                    foreach (Document docTmp in docs)
                    {                        
                        // Results are appended in document order, and a type repeated across
                        // documents is not deduplicated.
                        List<Element> lst = GetValidHostingElementTypes(docTmp, GlobalParametersOpenings.PredefinedHostCategoriesToCutList);
                        if (lst != null && lst.Count > 0)
                        {
                            ret.AddRange(lst);
                        }
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        public static List<Element> GetValidHostingElementTypes(Document doc, List<long> categories)
        {
            List<Element> ret = new List<Element>();
            try
            {
                // An element passes if it matches any one of the per-category filters.
                ElementFilter catFilter = new LogicalOrFilter(ElementFilterUtils.GetCategoryFilter(categories));

                List<Element> allElemsTypes = CollectorUtils.GetElementTypes(doc, catFilter);

                if (allElemsTypes != null)
                {
                    foreach (Element t in allElemsTypes)
                    {
                        if (t is WallType)
                        {//skip curtain walls
                            if ((t as WallType).Kind != WallKind.Curtain)
                            {
                                ret.Add(t);
                            }
                        }
                        else if (t is RoofType)
                        {//use only roofs with no curved surface
                            RoofType rt = t as RoofType;
                            if (rt != null)
                            {
                                // A roof type is kept only when it has a compound structure and
                                // the parameter with that fixed built-in id cannot be found on it.
                                if ((rt.GetCompoundStructure() != null && ParameterUtilsAc.GetParameter(rt, (BuiltInParameter)(-1007386)) == null))

                                {
                                    ret.Add(t);
                                }
                            }
                        }
                        else
                        {
                            ret.Add(t);
                        }
                    }
                }
            }
            catch
            {
            }
            // Unlike the all-documents method, this returns an empty list rather than null when
            // nothing matches or an exception occurs.
            return ret;
        }
    }
}
