/*
 * Resolves saved element references, each given as a GUID, an id, an RVT file name and a link
 * instance GUID, back to live Revit elements in the current project or its loaded links, and loads
 * the family files the opening tools place. The Collect methods walk lists of ElementPair objects
 * and fill each host, cutting element and opening with the element found by the Get methods. Those
 * lookups search the documents inherited from DocumentContainer, through AllDocuments and
 * AllDocumentsInfo, and each candidate is accepted only if its category is in a predefined set.
 * Every public method catches its own exceptions and returns null, false or a partial result, so a
 * failed lookup leaves a field empty and throws nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.StorageClasses;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.UI;

namespace FenteTia.CutOpening.Structural
{
    /// <summary>
    /// Document-aware lookup service that reads the document lists set up by the base constructor
    /// and adds two replaceable category sets used for validation.
    /// </summary>
    public class CutDocumentManager : DocumentContainer
    {
        
        /// <summary>
        /// Category ids treated as valid cutting elements by IsValidCuttingElement and
        /// GetPipeFromPipeDocumentOrFallback. The GUID and id overloads of GetPipe check
        /// GlobalParametersOpenings.PredefinedCategoriesCutting instead, so replacing this set does
        /// not change them.
        /// </summary>
        private HashSet<long> _cuttingCategories = GlobalParametersOpenings.PredefinedCuttingCategoriesWithInsulations;
        public HashSet<long> CuttingCategories
        {
            get => _cuttingCategories;
            set => _cuttingCategories = value;
        }

        /// <summary>
        /// Category ids treated as valid hosts by IsValidHost and
        /// GetHostFromHostDocumentOrFallback. GetHost builds its own set from
        /// PredefinedHostCategoriesToCut and does not read this field.
        /// </summary>
        private HashSet<long> _hostCategories = GlobalParametersOpenings.PredefinedHostCategoriesToCut();
        public HashSet<long> HostCategories
        {
            get => _hostCategories;
            set => _hostCategories = value;
        }
        /// <summary>
        /// Passes false for includeCopyPastedLinInstances to the base container, together with the
        /// same fixed true flag the other overload passes.
        /// </summary>
        public CutDocumentManager(UIApplication uiApp) : base(uiApp, false, true)
        {
        }

        /// <summary>
        /// Lets the caller choose includeCopyPastedLinInstances, which the base container receives
        /// when it builds its document lists.
        /// </summary>
        public CutDocumentManager(UIApplication uiApp, bool includeCopyPastedLinInstances) : base(uiApp,  includeCopyPastedLinInstances, true)
        {
        }



        /// <summary>
        /// Fills oElement on each pair's host, cutting elements and opening, then recurses into
        /// both sub-pair lists. Null pairs are skipped. A single try wraps the whole loop, so an
        /// exception on one pair ends the walk for the pairs after it at that level, while pairs
        /// already handled keep their elements.
        /// </summary>
        public void CollectElementsForOpeningElementPairs1(List<ElementPair> elementPairs)
        {
            try
            {
                if (CollectionUtils.IsNullOrEmpty(elementPairs))
                {
                    return;
                }

                foreach (var elPair in elementPairs)
                {
                    if (elPair == null)
                    {
                        continue;
                    }

                    // GetHost runs before the file info is copied below, because GetHost makes the
                    // same sub-pair substitution internally for its lookup.
                    elPair.HostElement.oElement = GetHost(elPair);
                    // The copy writes the link GUID and file name onto the pair's own host, so
                    // code that reads elPair.HostElement later sees the same file the host was
                    // found in.
                    if (string.IsNullOrWhiteSpace(elPair.HostElement.RvtFileName) && !CollectionUtils.IsNullOrEmptyIList(elPair.SubElementPairs))
                    {
                        //In the case of Priority_02, where Hole Based and Family Based objects are grouped, the host info should be taken from the first sub-element pair
                        if (elPair.SubElementPairs.Any(x => !string.IsNullOrWhiteSpace(x.HostElement?.RvtFileName)))
                        {
                            var host = elPair.SubElementPairs.Find(x => !string.IsNullOrWhiteSpace(x.HostElement?.RvtFileName)).HostElement;
                            elPair.HostElement.LinkedDocInstancesGUID = host.LinkedDocInstancesGUID;
                            elPair.HostElement.RvtFileName = host.RvtFileName;
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(elPair.CuttingElements))
                    {
                        foreach (var cutEl in elPair.CuttingElements)
                        {
                            // A CombinedCuttingElement is resolved itself and then each of its
                            // member cutting elements is resolved as well, one level deep.
                            cutEl.oElement = GetPipe(cutEl);
                            if (cutEl is CombinedCuttingElement combinedCuttingElement && !CollectionUtils.IsNullOrEmptyIList(combinedCuttingElement.CuttingElements))
                            {
                                foreach (var cutCEl in combinedCuttingElement.CuttingElements)
                                {
                                    cutCEl.oElement = GetPipe(cutCEl);
                                }
                            }

                        }
                    }

                    // The Depth parameter is read only when an opening is found. With no opening,
                    // Depth keeps whatever value the pair already had.
                    elPair.oElement = GetOpening(elPair);
                    if (elPair.oElement != null)
                    {
                        var depthParameter = ParameterUtilsAc.GetMultiLanguageParameter(
                            elPair.oElement,
                            GlobalParametersOpenings.ParameterNameDepthComputed
                        );

                        elPair.Depth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(depthParameter);
                    }

                    // Sub-pairs and XML sub-pairs go through the same method, so each nested level
                    // gets its host, cutting elements, opening and depth filled in the same way.
                    if (!CollectionUtils.IsNullOrEmpty(elPair.SubElementPairs))
                    {
                        CollectElementsForOpeningElementPairs1(elPair.SubElementPairs);
                    }
                    if (!CollectionUtils.IsNullOrEmpty(elPair.SubElementPairsFromXml))
                    {
                        CollectElementsForOpeningElementPairs1(elPair.SubElementPairsFromXml);
                    }
                }
            }
            catch
            {
                
            }
        }
        
        public bool IsValidHost(Element host)
        {
            return IsValidElement(_hostCategories, host);
        }

        public bool IsValidCuttingElement(Element cuttingElement)
        {
            return IsValidElement(_cuttingCategories, cuttingElement);
        }

        /// <summary>
        /// Returns true only when the element has a category whose id is in predefinedCategories
        /// and it is not a wall that has a curtain grid. A null element, a null category or any
        /// exception gives false.
        /// </summary>
        public bool IsValidElement(HashSet<long> predefinedCategories, Element element)
        {
            try
            {
                if (element != null && element.Category != null && element.Category.Id != null &&
                    predefinedCategories.Contains(element.Category.Id.IntOrLong()))
                {
                    if (element is Wall && (element as Wall).CurtainGrid != null)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch
            {
                
            }

            return false;
        }

        /// <summary>
        /// A title without ".rvt" anywhere in it returns CurrentProjectDocument. Otherwise the
        /// title is lowercased and trimmed, and the first document whose lowercased title equals
        /// it, with or without the extension, is returned. For example " Arch.RVT" becomes
        /// "arch.rvt" and "arch", which match a document titled "Arch". A null title throws inside
        /// the try and gives null.
        /// </summary>
        public Document GetDocumentByTitleOrDefault(string title)
        {
            try
            {
                if (title.ToLower().Contains(".rvt"))
                {
                    var documentName = title.ToLower().Trim();
                    // Replace removes every ".rvt" in the string, not only the trailing one.
                    var nameNoRvt = documentName.Replace(".rvt", "");

                    var doc = AllDocuments.Find((x) => x.Title.ToLower() == documentName || x.Title.ToLower() == nameNoRvt) as Document;
                    if (doc != null)
                    {
                        return doc;
                    }
                }
                else
                {
                    return CurrentProjectDocument;
                }
            }
            catch
            {
                
            }
            return null;
        }
        /// <summary>
        /// Works the same as GetDocumentByTitleOrDefault but returns the DocumentInfo wrapper. A
        /// title without ".rvt" selects the entry whose LinkDocInst is null, which is the entry for
        /// the project document rather than a link.
        /// </summary>
        public DocumentInfo GetDocumentInfoByTitleOrDefault(string title)
        {
            try
            {
                if (title.ToLower().Contains(".rvt"))
                {
                    var documentName = title.ToLower().Trim();
                    var nameNoRvt = documentName.Replace(".rvt", "");

                    var doc = AllDocumentsInfo.Find((x) => x.Doc.Title.ToLower() == documentName || x.Doc.Title.ToLower() == nameNoRvt);
                    if (doc != null)
                    {
                        return doc;
                    }
                }
                else
                {
                    return AllDocumentsInfo.Find((x) => x.LinkDocInst == null) ;
                }
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Element ids are local to each document, so the same number can exist in several of them.
        /// The documents are searched in AllDocuments order and the first hit whose category is in
        /// PredefinedCategoriesCutting wins. Type elements, meaning FamilySymbol, are skipped.
        /// </summary>
        public Element GetPipe(long pipeId)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = doc.GetElement(pipeId) as Element;

                        if (cuttingElement != null && !(cuttingElement is FamilySymbol) && cuttingElement.Category != null &&
                            GlobalParametersOpenings.PredefinedCategoriesCutting.Contains(
                                cuttingElement.Category.Id.IntOrLong()))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Same first-hit search as GetPipe(long), except that the category id is cast to
        /// BuiltInCategory and checked against MepOpeningCategories.
        /// </summary>
        public Element GetOpening(long openingId)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = doc.GetElement(openingId) as Element;

                        if (cuttingElement != null && !(cuttingElement is FamilySymbol) && cuttingElement.Category != null &&
                            GlobalParametersOpenings.MepOpeningCategories.Contains(
                                (BuiltInCategory)cuttingElement.Category.Id.IntOrLong()))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// GUID version of the cutting-element search. Unlike the id version it does not reject
        /// FamilySymbol, which is why GetPipe(ElementPair) adds that check itself.
        /// </summary>
        public Element GetPipe(string pipeGUID)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = CollectorUtils.GetElement(doc, pipeGUID) as Element;

                        if (cuttingElement != null  && cuttingElement.Category != null &&
                            GlobalParametersOpenings.PredefinedCategoriesCutting.Contains(
                                cuttingElement.Category.Id.IntOrLong()))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// A null element or category turns into -1 before IsMepOpening is called, so a miss is
        /// treated as not an opening rather than throwing.
        /// </summary>
        public Element GetOpening(string openingGUID)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = CollectorUtils.GetElement(doc, openingGUID) as Element;

                        if (GlobalParametersOpenings.IsMepOpening(cuttingElement?.Category?.Id.IntOrLong()??-1) &&
                            !(cuttingElement is FamilySymbol))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Prefers the cutting element's GUID because it identifies one element across documents.
        /// It falls back to the numeric id search when the GUID is blank, finds nothing, or finds a
        /// FamilySymbol.
        /// </summary>
        public Element GetPipe(ElementPair elPair)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.CuttingElement.GUID))
                {
                    var pipe = GetPipe(elPair.CuttingElement.GUID);
                    if (pipe != null && !(pipe is FamilySymbol))
                    {
                        return pipe;
                    }
                }
                return GetPipe(elPair.CuttingElement.Id);
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Resolves one cutting element through GetElement using its saved file and link info. It
        /// also requires the found element's category to equal the stored Category.Id, so a stored
        /// element with a null Category throws inside the try and gives null. The matching
        /// DocumentInfo is saved on the cutting element only when the result is a non-FamilySymbol
        /// element.
        /// </summary>
        public Element GetPipe(CuttingElement cuttingElement)
        {
            try
            {
                if (cuttingElement != null)
                {
                    DocumentInfo docInfo = null;
                    var cuttingElementObj = GetElement(cuttingElement.GUID, cuttingElement.Id, cuttingElement.RvtFileName,
                        cuttingElement.RvtFileNameWithoutExtension, cuttingElement.LinkedDocInstancesGUID,
                        GlobalParametersOpenings.PredefinedCategoriesCutting, ref docInfo, cuttingElement.Category.Id);

                    if (cuttingElementObj != null && !(cuttingElementObj is FamilySymbol))
                    {
                        cuttingElement.DocInfo = docInfo;
                    }

                    return cuttingElementObj;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Resolves the pair's host through GetElement. The GUID always comes from the pair's own
        /// host, while the id, file name and link GUID may come from the first sub-pair host that
        /// has a file name. The allowed categories come from PredefinedHostCategoriesToCut, with
        /// its flag set when OpeningStatus is OpeningType.Both.
        /// </summary>
        public Element GetHost(ElementPair elPair)
        {
            try
            {
                if (elPair?.HostElement != null)
                {
                    DocumentInfo docInfo = null;
                    HostElement hostElement = elPair.HostElement;
                    if (string.IsNullOrWhiteSpace(hostElement.RvtFileName) && !CollectionUtils.IsNullOrEmptyIList(elPair.SubElementPairs))
                    {
                        //In the case of Priority_02, where Hole Based and Family Based objects are grouped, the host info should be taken from the first sub-element pair
                        if (elPair.SubElementPairs.Any(x => !string.IsNullOrWhiteSpace(x.HostElement?.RvtFileName)))
                        {
                            hostElement = elPair.SubElementPairs.Find(x => !string.IsNullOrWhiteSpace(x.HostElement?.RvtFileName)).HostElement;
                        }
                    }
                    var host = GetElement(elPair.HostElement.GUID, hostElement.Id, hostElement.RvtFileName, hostElement.RvtFileNameWithoutExtension, hostElement.LinkedDocInstancesGUID,
                        GlobalParametersOpenings.PredefinedHostCategoriesToCut(elPair.OpeningStatus == OpeningType.Both), ref docInfo);
                    if (host != null && !(host is FamilySymbol))
                    {
                        elPair.HostElement.DocInfo = docInfo;
                    }

                    return host;
                }
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Two-stage lookup. The first stage picks a likely document from the saved file info and
        /// then tries the GUID, then the id, then the category checks in that document. If that
        /// gives nothing, the same checks run across every document in AllDocumentsInfo and the
        /// first match wins. An elementCategory of -1 turns off the exact-category check. docInfo
        /// is set to the document the element was found in, but on a miss it may still hold the
        /// document chosen in the first stage.
        /// </summary>
        public Element GetElement(string guid, long id, string rvtFileName, string rvtFileNameWithoutExtension, string rvtFileInstanceGuid, HashSet<long> predefinedCategories, ref DocumentInfo docInfo, 
            long elementCategory = -1)
        {
            try
            {
                Element element = null;
                if (!string.IsNullOrWhiteSpace(rvtFileName))
                {
                    // The link instance GUID is the most specific key. It picks the DocumentInfo
                    // whose link instance UniqueId matches it, ignoring case and surrounding
                    // spaces.
                    if (!string.IsNullOrWhiteSpace(rvtFileInstanceGuid))
                    {
                        //using Link instance first
                        docInfo = AllDocumentsInfo.Find(
                            x => x.LinkDocInst != null &&
                                 x.LinkDocInst.UniqueId.ToLower() == rvtFileInstanceGuid?.Trim().ToLower());
                    }

                    // Exact title match against linked documents only, with or without the
                    // extension. For example rvtFileName "Struct.rvt" and
                    // rvtFileNameWithoutExtension "Struct" both match a link titled "struct".
                    if (docInfo == null)
                    {
                        //using RVT FileName
                        docInfo = AllDocumentsInfo.Find(
                            x => x.LinkDocInst != null &&
                                 (x.DocTitle.Trim().ToLower() == rvtFileName?.Trim().ToLower() ||
                                  x.DocTitle.Trim().ToLower() == rvtFileNameWithoutExtension?.Trim().ToLower()));
                        // Prefix match on linked titles, so a saved "Struct" also matches a link
                        // titled "Struct_Detached". The first entry in list order wins when
                        // several share the prefix.
                        if (docInfo == null)
                        {
                            //using RVT partial match
                            docInfo = AllDocumentsInfo.Find(
                                x => x.LinkDocInst != null &&
                                     (x.DocTitle.Trim().ToLower().StartsWith(rvtFileName?.Trim().ToLower()) ||
                                     x.DocTitle.Trim().ToLower()
                                         .StartsWith(rvtFileNameWithoutExtension?.Trim().ToLower())));

                            // The last tier drops the LinkDocInst test, so the project document
                            // itself can match by title prefix here.
                            if (docInfo == null)
                            {
                                //partial match to main file
                                docInfo = AllDocumentsInfo.Find(
                                    x =>
                                     (x.DocTitle.Trim().ToLower().StartsWith(rvtFileName?.Trim().ToLower()) ||
                                     x.DocTitle.Trim().ToLower()
                                         .StartsWith(rvtFileNameWithoutExtension?.Trim().ToLower())));
                            }
                        }
                    }
                }
                else
                {
                    //main document
                    docInfo = AllDocumentsInfo.Find(x => x.LinkDocInst == null);
                }

                if (docInfo != null)
                {
                    if (!string.IsNullOrWhiteSpace(guid))
                    {
                        element = CollectorUtils.GetElement(docInfo.Doc, guid) as Element;
                        // Type elements and category-less elements are rejected, so the id lookup
                        // below still gets a chance.
                        if (element is FamilySymbol || element?.Category == null)
                        {
                            element = null;
                        }
                    }

                    if (element == null)
                    {
                        //if not by GUID then by Id
                        element = docInfo.Doc.GetElement(id) as Element;
                        if (element is FamilySymbol || element?.Category == null)
                        {
                            element = null;
                        }
                    }

                    // An element found by the id alone can be a different element with the same
                    // number, so the exact category check filters out such collisions when the
                    // caller supplies a category.
                    if (element?.Category != null && elementCategory != -1 && element.Category.Id.IntOrLong() != elementCategory)
                    {
                        element = null;
                    }

                    if (element?.Category != null &&
                        !predefinedCategories.Contains(
                            element.Category.Id.IntOrLong()))
                    {
                        element = null;
                    }

                }

                // Broad fallback used when the chosen document has no acceptable element, or when
                // no document could be chosen at all. element is null at the start of each
                // iteration because every path that does not break clears it.
                if (element == null)
                {
                    foreach (var item in AllDocumentsInfo)
                    {
                        if (item?.Doc != null)
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(guid))
                                {
                                    element = CollectorUtils.GetElement(item.Doc, guid) as Element;
                                    if (element is FamilySymbol || element?.Category == null)
                                    {
                                        element = null;
                                    }
                                }

                                if (element == null)
                                {
                                    //if not by GUID then by Id
                                    element = item.Doc.GetElement(id) as Element;
                                    if (element is FamilySymbol || element?.Category == null)
                                    {
                                        element = null;
                                    }
                                }

                                if (element?.Category != null && elementCategory != -1 && element.Category.Id.IntOrLong() != elementCategory)
                                {
                                    element = null;
                                    // On a category mismatch the loop moves to the next document
                                    // instead of testing the predefined set.
                                    continue;
                                }

                                if (element?.Category != null &&
                                    predefinedCategories.Contains(
                                        element.Category.Id.IntOrLong()))
                                {
                                    docInfo = item;
                                    break;
                                }
                                else
                                {
                                    element = null;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                }
                return element;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// GUID first, then the id across all documents. An Id of -1 means no id was stored, so the
        /// method returns null without searching.
        /// </summary>
        public Element GetOpening(ElementPair elPair)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.GUID))
                {
                    var opening = GetOpening(elPair.GUID);
                    if (opening != null)
                    {
                        return opening;
                    }
                }

                if (elPair.Id != -1)
                {
                    return GetOpening(elPair.Id);
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Same GUID-then-id order as GetOpening(ElementPair), but it accepts elements in
        /// StructuralOpeningCategories, which are used for window and door openings.
        /// </summary>
        public Element GetWindowDoor(ElementPair elPair)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.GUID))
                {
                    var opening = GetWindowDoor(elPair.GUID);
                    if (opening != null)
                    {
                        return opening;
                    }
                }

                if (elPair.Id != -1)
                {
                    return GetWindowDoor(elPair.Id);
                }
            }
            catch
            {

            }

            return null;
        }
        /// <summary>
        /// First document in AllDocuments whose element with this GUID has a category in
        /// StructuralOpeningCategories. FamilySymbol is not excluded here.
        /// </summary>
        public Element GetWindowDoor(string openingGUID)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = CollectorUtils.GetElement(doc, openingGUID) as Element;

                        if (cuttingElement != null && cuttingElement.Category != null &&
                            GlobalParametersOpenings.StructuralOpeningCategories.Contains(
                                cuttingElement.Category.Id.IntOrLong()))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Id version of the window and door search. The first document with a matching id and
        /// category wins.
        /// </summary>
        public Element GetWindowDoor(long openingId)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = doc.GetElement(openingId) as Element;

                        if (cuttingElement != null && cuttingElement.Category != null &&
                            GlobalParametersOpenings.StructuralOpeningCategories.Contains(
                                cuttingElement.Category.Id.IntOrLong()))
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Dampers are accepted only in the duct accessory category. The id fallback is written
        /// inline here and checks the same category as GetDamper(string).
        /// </summary>
        public Element GetDamper(ElementPair elPair)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.GUID))
                {
                    var opening = GetDamper(elPair.GUID);
                    if (opening != null)
                    {
                        return opening;
                    }
                }

                if (elPair.Id != -1)
                {
                    foreach (var doc in AllDocuments)
                    {
                        if (doc != null)
                        {
                            var damper = doc.GetElement(elPair.Id) as Element;
                            if (damper != null && damper.Category != null &&
                                damper.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_DuctAccessory)
                            {
                                return damper;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }
        public Element GetDamper(string damperGUID)
        {
            try
            {
                foreach (var doc in AllDocuments)
                {
                    if (doc != null)
                    {
                        var cuttingElement = CollectorUtils.GetElement(doc, damperGUID) as Element;

                        if (cuttingElement != null && cuttingElement.Category != null &&
                            cuttingElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_DuctAccessory)
                        {
                            return cuttingElement;
                        }
                    }
                }

            }
            catch
            {

            }

            return null;
        }
        /// <summary>
        /// Looks in pipeDocument first and then in all other documents, validating against
        /// _cuttingCategories. valid is written only when the fallback loop runs.
        /// </summary>
        public Element GetPipeFromPipeDocumentOrFallback(ElementId pipeId, Document pipeDocument, ref bool valid)
        {
            return GetValidElementFromDocumentOrFallback(_cuttingCategories, pipeId, pipeDocument, ref valid);
        }

        /// <summary>
        /// Host version of the same fallback lookup, validating against _hostCategories.
        /// </summary>
        public Element GetHostFromHostDocumentOrFallback(ElementId hostId, Document hostDocument, ref bool valid)
        {
            return GetValidElementFromDocumentOrFallback(_hostCategories, hostId, hostDocument, ref valid);
        }
        /// <summary>
        /// If the element from elementDocument passes IsValidElement, it is returned and valid is
        /// left as the caller set it. Otherwise every document in AllDocuments is tried in turn:
        /// valid becomes true at the first valid element, and false after each document that gives
        /// none. With an empty AllDocuments, valid is unchanged.
        /// </summary>
        private Element GetValidElementFromDocumentOrFallback(HashSet<long> predefinedCategories, ElementId elementId, Document elementDocument, ref bool valid)
        {
            Element element = null;

            try
            {
                if (elementDocument != null)
                {
                    element = CollectorUtils.GetElement(elementDocument, elementId) as Element;
                }
                if (!IsValidElement(predefinedCategories, element))
                {
                    //try to find the element in other linked documents
                    foreach (var doc in AllDocuments)
                    {
                        element = CollectorUtils.GetElement(doc, elementId) as Element;
                        if (IsValidElement(predefinedCategories, element))
                        {
                            valid = true;
                            break;
                        }
                        valid = false;
                    }
                }
            }
            catch
            {

            }

            return element;
        }

        /// <summary>
        /// Gathers IFC-tagged cutting elements from every document in AllDocuments.
        /// </summary>
        public List<Element> GetIfcElements()
        {
            return GetIfcElements(AllDocuments);
        }

        /// <summary>
        /// Turns each id in PredefinedCategoriesCutting into a BuiltInCategory so that one
        /// multi-category filter can be passed to a collector.
        /// </summary>
        public static ElementFilter GetCuttingCategoriesFilter()
        {
            var catList = new List<BuiltInCategory>();
            foreach (var item in GlobalParametersOpenings.PredefinedCategoriesCutting)
            {
                catList.Add((BuiltInCategory)item);
            }

            return new ElementMulticategoryFilter(catList);
        }

        /// <summary>
        /// Collects non-type elements in the cutting categories and keeps those whose IFC_GUID
        /// parameter value is not null or whitespace. An exception returns whatever was gathered
        /// before it.
        /// </summary>
        public static List<Element> GetIfcElements(Document doc)
        {
            var pipes = new List<Element>();
            try
            {
                var guidParamFilter = GetIfcGuidParameterFilter();
                var multiCatFilter = GetCuttingCategoriesFilter();
                var collector = new FilteredElementCollector(doc).WherePasses(multiCatFilter).WhereElementIsNotElementType();

                foreach (var pipe in collector)
                {
                    if (!string.IsNullOrWhiteSpace(pipe.GetParameterValueString(BuiltInParameter.IFC_GUID)))
                    {
                        pipes.Add(pipe);
                    }
                }
            }
            catch
            {

            }
            return pipes;
        }
        /// <summary>
        /// Wraps a string-equals rule on IFC_GUID in a FilterInverseRule, so the resulting
        /// parameter filter passes the elements the equals rule does not match.
        /// </summary>
        public static ElementFilter GetIfcGuidParameterFilter()
        {
            var evaluator = new ParameterValueProvider(ElementIdWrapper.Create((long)BuiltInParameter.IFC_GUID));
            FilterStringRuleEvaluator ruleEvaluator = new FilterStringEquals();
            var basicRule = new FilterStringRule(evaluator, ruleEvaluator, "");
            var inverseRule = new FilterInverseRule(basicRule);

            ElementFilter filter = new ElementParameterFilter(inverseRule);
            return filter;
        }
        /// <summary>
        /// Each document's own catch handles its errors, so one failing document still leaves the
        /// other documents' elements in the list.
        /// </summary>
        public static List<Element> GetIfcElements(IList<Document> allDocuments)
        {
            var list = new List<Element>();
            try
            {
                foreach (var doc in allDocuments)
                {
                    list.AddRange(GetIfcElements(doc));
                }
            }
            catch
            {

            }
            return list;
        }

        /// <summary>
        /// Picks the Metric or Imperial folder under the component library from the document's
        /// display unit system. It then loads the rectangular and round face-opening families and
        /// returns true only if both are available.
        /// </summary>
        public static bool LoadOpeningFamilies(Document doc)
        {
            try
            {
                var units = "Metric";
                var rectPath = GlobalParametersOpenings.RectangularFaceOpeningRfa;
                var roundPath = GlobalParametersOpenings.RoundFaceOpeningRfa;
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    units = "Imperial";
                }

                var componentLibraryPath = ConfigAppDomain.GetComponentLibaryPath();
                var libraryPath = Path.Combine(componentLibraryPath, units);

                var rectFamily = LoadFamilyFromTemplates(doc, rectPath, libraryPath);
                var roundFamily = LoadFamilyFromTemplates(doc, roundPath, libraryPath);
                return rectFamily != null && roundFamily != null;
            }
            catch
            {

            }
            return false;
        }
        /// <summary>
        /// Single-family version of LoadOpeningFamilies that uses the same unit-folder choice.
        /// </summary>
        public static bool LoadOpeningFamilies(Document doc, string name)
        {
            try
            {
                var units = "Metric";
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    units = "Imperial";
                }

                var componentLibraryPath = ConfigAppDomain.GetComponentLibaryPath();
                var libraryPath = Path.Combine(componentLibraryPath, units);

                return LoadFamilyFromTemplates(doc, name, libraryPath) != null;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Uses a family already in the document when it has at least one type. A family with no
        /// types is reloaded over the existing one from "{libraryPath}\{name}.rfa". A family that
        /// is missing, or that the reload left null, is loaded fresh from that same path.
        /// </summary>
        public static Family LoadFamilyFromTemplates(Document doc, string name, string libraryPath)
        {
            var family = doc.GetFamilyByName(name);

            try
            {
                if (family != null)
                {
                    var symbols = family.GetFamilySymbolIds();
                    if (symbols == null || symbols.Count == 0)
                    {
                        var rectPath = Path.Combine(libraryPath, $"{name}.rfa");
                        var loadResult = LoadFamilyResult.Success;
                        family = FamilyLoaderUtilities.LoadFamilyOverwriteExisting(doc, rectPath, false, ref loadResult);
                    }
                }
            }
            catch
            {

            }
            if (family == null)
            {
                var path = Path.Combine(libraryPath, $"{name}.rfa");
                var loadResult = LoadFamilyResult.Success;
                family = FamilyLoaderUtilities.LoadFamily(doc, path, false, out loadResult,
                    ConfigAppDomain.GetComponentDisplayName());
            }
            return family;
        }

        /// <summary>
        /// An explicit family and type stored on the pair wins. If it is blank or names no existing
        /// symbol, the default symbol for the shape is used.
        /// </summary>
        public static FamilySymbol GetOpeningSymbolByOpeningPairOrShape(Document doc, ElementPair pair, OpeningShape shape)
        {
            FamilySymbol pipeOpeningSymbol = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(pair.FamilyAndType))
                {
                    pipeOpeningSymbol = GetOpeningSymbolByOpeningPair(doc, pair);
                }

                if (pipeOpeningSymbol == null)
                {
                    pipeOpeningSymbol = GetOpeningSymbolByOpeningShape(doc, shape);
                }
            }
            catch
            {

            }

            return pipeOpeningSymbol;
        }

        /// <summary>
        /// Chooses the rectangular family and symbol names unless the shape is Round. It then
        /// searches the types of every MEP opening category for that family and type name pair.
        /// </summary>
        public static FamilySymbol GetOpeningSymbolByOpeningShape(Document doc,
            OpeningShape shape)
        {
            FamilySymbol pipeOpeningSymbol = null;
            try
            {
                var familyName = GlobalParametersOpenings.RectangularFaceOpeningRfa;
                var symbolName = GlobalParametersOpenings.RectangularFaceOpeningSymbolName;
                if (shape == OpeningShape.Round)
                {
                    familyName = GlobalParametersOpenings.RoundFaceOpeningRfa;
                    symbolName = GlobalParametersOpenings.RoundFaceOpeningSymbolName;
                }


                var pipeOpenSymbols = new List<Element>();
                foreach (var catId in GlobalParametersOpenings.MepOpeningCategories)
                {
                    var temp = CollectorUtils.GetFamilySymbolsOfCategory(doc, catId);
                    if (!CollectionUtils.IsNullOrEmptyIList(temp))
                    {
                        pipeOpenSymbols.AddRange(temp);
                    }
                }

                if (!CollectionUtils.IsNullOrEmpty(pipeOpenSymbols))
                {
                    pipeOpeningSymbol = CollectorUtils.GetFamilySymbolByNameAndFamilyName(symbolName,
                        familyName, pipeOpenSymbols, true);
                }


            }
            catch
            {

            }
            return pipeOpeningSymbol;
        }
        /// <summary>
        /// FamilyAndType is split on ':' and used only when there are exactly two parts. For
        /// example "Opening : 200x200" gives family "Opening" and type "200x200" after trimming. A
        /// value with another colon in it gives three parts and returns null.
        /// </summary>
        public static FamilySymbol GetOpeningSymbolByOpeningPair(Document doc,
            ElementPair item)
        {
            FamilySymbol pipeOpeningSymbol = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(item?.FamilyAndType))
                {
                    var arrys = item.FamilyAndType.Split(':');
                    if (arrys.Length == 2)
                    {
                        var openingTypeArray = new List<Element>();
                        foreach (var catId in GlobalParametersOpenings.MepOpeningCategories)
                        {
                            var temp = CollectorUtils.GetFamilySymbolsOfCategory(doc, catId);
                            if (!CollectionUtils.IsNullOrEmptyIList(temp))
                            {
                                openingTypeArray.AddRange(temp);
                            }
                        }
                          

                        if (!CollectionUtils.IsNullOrEmpty(openingTypeArray))
                        {
                            pipeOpeningSymbol = CollectorUtils.GetFamilySymbolByNameAndFamilyName(arrys[1].Trim(), arrys[0].Trim(),
                                openingTypeArray, true);
                        }
                    }
                }
            }
            catch
            {
            }

            return pipeOpeningSymbol;
        }

        /// <summary>
        /// Looks up a type by family name and type name within one category. Any error, including a
        /// null family or type string, gives null.
        /// </summary>
        public static FamilySymbol GetOpeningSymbolFamilyAndTypeAndCategory(Document doc, string family, string type, BuiltInCategory catId)
        {
            FamilySymbol dsymb = null;
            try
            {
                var root = CollectorUtils.GetFamilySymbolsOfCategory(doc, catId);
                if (!CollectionUtils.IsNullOrEmpty(root))
                {
                    dsymb = CollectorUtils.GetFamilySymbolByNameAndFamilyName(type.Trim(), family.Trim(), root, false);
                }
            }
            catch (Exception e)
            {
            }
            return dsymb;
        }
        /// <summary>
        /// Copies exported parameter values onto an element. Each entry is looked up on the
        /// instance by built-in parameter, then on its type, then by name on the instance, then by
        /// name on the type. Only writable String and Double parameters are set, and other storage
        /// types are skipped. Entries whose BuiltinParam is -1 or -1005318 are skipped.
        /// </summary>
        public static void WriteParamsToElement(Element oAddedElement, List<ParameterInfo> ExportParameters)
        {
            try
            {
                foreach (var par in ExportParameters)
                {
                    if (par != null && (long)par.BuiltinParam != -1 && (long)par.BuiltinParam != -1005318)
                    {
                        // Each parameter has its own try, so one failed Set does not stop the
                        // remaining parameters.
                        try
                        {
                            var param = oAddedElement.GetParameter(par.BuiltinParam);
                            if (param == null)
                            {
                                param = ElementInfoUtils.GetObjectTypeAsElement(oAddedElement).GetParameter(par.BuiltinParam);
                                if (param == null)
                                {
                                    param = oAddedElement.GetParameter(par.Name);
                                    if (param == null)
                                    {
                                        param = ElementInfoUtils.GetObjectTypeAsElement(oAddedElement).GetParameter(par.Name);
                                    }
                                }

                            }
                            if (param != null && !param.IsReadOnly)
                            {
                                if (param.StorageType == StorageType.String)
                                {
                                    param.Set(par.Value);
                                }
                                else if (param.StorageType == StorageType.Double)
                                {
                                    param.Set(par.ApiValueDouble);
                                }
                            }
                        }
                        catch
                        {

                        }

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Collect the elements for all element pairs for the opening that are already present in current project document
        /// </summary>
        /// <param name="elementPairs"></param>
        public void CollectElementsForStructuralOpeningElementPairs(List<ElementPair> elementPairs)
        {
            // Nested pairs are handled through the recursive call on SubElementPairs.
            // SubElementPairsFromXml is not walked here, unlike in
            // CollectElementsForOpeningElementPairs1.
            try
            {
                if (CollectionUtils.IsNullOrEmpty(elementPairs))
                {
                    return;
                }

                foreach (var elPair in elementPairs)
                {
                    if (elPair == null)
                    {
                        continue;
                    }

                    elPair.HostElement.oElement = GetHost(elPair);
                    elPair.oElement = GetWindowDoor(elPair);

                    if (!CollectionUtils.IsNullOrEmptyIList(elPair.CuttingElements))
                    {
                        foreach (var cutEl in elPair.CuttingElements)
                        {
                            // The argument is the pair, not cutEl, so every cutting element of a
                            // pair receives the same element, which is resolved from
                            // elPair.CuttingElement.
                            cutEl.oElement = GetWindowDoorOpeningForStructuralOpening(elPair);
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmpty(elPair.SubElementPairs))
                    {
                        CollectElementsForStructuralOpeningElementPairs(elPair.SubElementPairs);
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// With a link instance GUID, the lookup is limited to that one linked document and no
        /// fallback to the id is made. Without it, the search goes through all documents by the
        /// cutting element's GUID and then by its id.
        /// </summary>
        private Element GetWindowDoorOpeningForStructuralOpening(ElementPair elPair)
        {
            // A link GUID that does not resolve to an Instance in the current project returns null
            // at once, so the id search in the else branch is never tried in that case.
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.CuttingElement.LinkedDocInstancesGUID))
                {
                    //try to get the linked document instance
                    var instance = CollectorUtils.GetElement(CurrentProjectDocument, elPair.CuttingElement.LinkedDocInstancesGUID) as Instance;
                    if (instance != null)
                    {
                        var linkedDocInfo = DocumentInfo.GetLinkedDocument(AllDocumentsInfo, instance?.UniqueId);
                        if (linkedDocInfo != null)
                        {
                            var element = CollectorUtils.GetElement(linkedDocInfo.Doc, elPair.CuttingElement.GUID) as Element;
                            if (element != null && element.Category != null && 
                                GlobalParametersOpenings.StructuralOpeningCategories.Contains(
                                    element.Category.Id.IntOrLong()))
                            {
                                return element;
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(elPair.CuttingElement.GUID))
                    {
                        var opening = GetWindowDoor(elPair.CuttingElement.GUID);
                        if (opening != null)
                        {
                            return opening;
                        }
                    }

                    if (elPair.CuttingElement.Id != -1)
                    {
                        return GetWindowDoor(elPair.CuttingElement.Id);
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Returns the link instance named by the cutting element's link GUID in the current
        /// project, or null when there is none or it is not an Instance.
        /// </summary>
        public Element GetRVTInstanceForCuttingElement(ElementPair elPair)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(elPair.CuttingElement.LinkedDocInstancesGUID))
                {
                    //try to get the linked document instance
                    return CollectorUtils.GetElement(CurrentProjectDocument, elPair.CuttingElement.LinkedDocInstancesGUID) as Instance;
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// For each document, collects window and door instances, removes nested ones through
        /// StructuralOpeningUtils, and removes those hosted by curtain walls. Each remaining
        /// element is paired with its DocumentInfo. A single try wraps the loop, so an exception
        /// keeps the results gathered so far and skips the remaining documents.
        /// </summary>
        public static List<ElementAndDocumentInformation> GetAllProjectNotNestedWindowsAndDoors(List<DocumentInfo> AllDocumentInformationData)
        {
            List<ElementAndDocumentInformation> allWindowsAndDoorsInProject = new List<ElementAndDocumentInformation>();
            try
            {
                foreach (var docInformation in AllDocumentInformationData)
                {

                    if (docInformation != null && docInformation.Doc != null)
                    {
                        FilteredElementCollector collector = new FilteredElementCollector(docInformation.Doc);
                        ElementMulticategoryFilter filter = new ElementMulticategoryFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors });
                        var elementList = collector.WherePasses(filter).WhereElementIsNotElementType().ToList();
                        if (!CollectionUtils.IsNullOrEmptyIList(elementList))
                        {
                            StructuralOpeningUtils.FilterOutNestedWindows(elementList);
                            if (!CollectionUtils.IsNullOrEmptyIList(elementList))
                            {
                                elementList.RemoveAll(x => HostUtils.GetHost(x) is Wall && (HostUtils.GetHost(x) as Wall).WallType.Kind == WallKind.Curtain);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(elementList))
                            {
                                elementList.RemoveAll(x => HostUtils.GetHost(x) is Wall && (HostUtils.GetHost(x) as Wall).WallType.Kind == WallKind.Curtain);

                            }
                            allWindowsAndDoorsInProject.AddRange(ElementAndDocumentInformation.ConvertToList(docInformation, elementList));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }

            return allWindowsAndDoorsInProject;
        }
        /// <summary>
        /// Returns the element's location curve in project coordinates. The element's document
        /// title is matched, ignoring case, against the linked DocumentInfo entries, and that
        /// link's transform is applied. For a link moved by (10,0,0), a start point (0,0,0) becomes
        /// (10,0,0). Elements of the project document match no link entry and keep their curve
        /// unchanged.
        /// </summary>
        public Curve GetLocationCurveForCuttingElement(Element cuttingElement)
        {
            Curve curve = null;
            try
            {
                if (cuttingElement != null)
                {
                    curve = GetLocationCurveCurve(cuttingElement);

                    if (curve != null)
                    {
                        Transform tr = null;
                        var ptStart = CurveUtils.GetEndPoint(curve, 0);
                        var ptEnd = CurveUtils.GetEndPoint(curve, 1);
                        if (CurrentProjectDocument != null)
                        {
                            Instance linkedInstance = null;
                            if (AllDocumentsInfo != null && cuttingElement.Document != null && !string.IsNullOrWhiteSpace(cuttingElement.Document.Title))
                            {
                                foreach (var info in AllDocumentsInfo)
                                {
                                    if (info.LinkDocInst != null && cuttingElement.Document.Title.ToLower() == info.DocTitle.ToLower())
                                    {
                                        linkedInstance = info.LinkDocInst;
                                        break;
                                    }
                                }
                            }
                            if (linkedInstance != null)
                            {
                                var transform = linkedInstance.GetTransform();
                                if (transform != null && transform.Origin != null)
                                {
                                    //element is contained in a linked file instance
                                    tr = transform;
                                }

                            }

                        }

                        // Only the two end points are transformed, and a new line is built between
                        // them, so the returned curve is always straight even when the source
                        // curve is not.
                        if (tr != null)
                        {
                            ptStart = tr.OfPoint(ptStart);
                            ptEnd = tr.OfPoint(ptEnd);
                            curve = LineUtils.NewLine(ptStart, ptEnd, true);
                        }
                    }
                }
            }
            catch
            {
                
            }
            return curve;
        }

        /// <summary>
        /// Structural framing uses its center line, built with the flag true. Every other element
        /// uses its location curve.
        /// </summary>
        public static Curve GetLocationCurveCurve(Element oElement)
        {
            if (oElement != null && oElement.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
            {
                return oElement.GetCenterLine(true);
            }

            return LocationUtils.GetLocationCurveCurve(oElement);
        }

        /// <summary>
        ///     Collect the elements for all element pairs for the opening that are already present in current project document
        /// </summary>
        /// <param name="elementPairs"></param>
        public void CollectElementsForDamperElementPairs(List<ElementPair> elementPairs)
        {
            // Resolves the host, each cutting element through GetPipe(CuttingElement), and the
            // damper itself for each pair. Members of combined cutting elements and sub-pairs are
            // not visited.
            try
            {
                if (CollectionUtils.IsNullOrEmpty(elementPairs))
                {
                    return;
                }

                foreach (var elPair in elementPairs)
                {
                    if (elPair == null)
                    {
                        continue;
                    }
                    elPair.HostElement.oElement = GetHost(elPair);

                    if (!CollectionUtils.IsNullOrEmptyIList(elPair.CuttingElements))
                    {
                        foreach (var cutEl in elPair.CuttingElements)
                        {
                            cutEl.oElement = GetPipe(cutEl);
                        }
                    }

                    elPair.oElement = GetDamper(elPair);
                }

            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Loads every .rfa in the top level of the unit-specific WindowDoorOpenings folder. The
        /// method returns true whether or not the load succeeds or throws.
        /// </summary>
        public static bool LoadWindowDoorOpeningFamilies(Document doc)
        {
            try
            {
                var units = "Metric";
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    units = "Imperial";
                }

                var componentLibraryPath = ConfigAppDomain.GetComponentLibaryPath();
                var libraryPath = Path.Combine(componentLibraryPath, units, "WindowDoorOpenings");
                FamilyLoaderUtilities.LoadAllRfaFromLibrary(
                    doc, 
                    libraryPath,
                    true,
                    "",
                    ConfigAppDomain.GetComponentDisplayName(),
                    false,
                    SearchOption.TopDirectoryOnly,
                    true,
                    false,
                    true,
                    true);
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Returns the element from the first linked document that resolves the reference, wrapped
        /// together with that document's info, or null if none does.
        /// </summary>
        public IBimElement GetElementByLinkedReference(Reference reference)
        {
            IBimElement elementAndInstance = null;
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(LinkedDocumentsInfo))
                {
                    foreach (var docInfo in LinkedDocumentsInfo)
                    {
                        Element element = docInfo.Doc.GetElement(reference);
                        if (element != null)
                        {
                            elementAndInstance = ElementAndDocInstance.Create(element, docInfo);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return elementAndInstance;
        }

        /// <summary>
        /// Unlike GetElementByLinkedReference, every linked document is checked, and each one that
        /// has an element with this LinkedElementId is added. Ids are local to each document, so
        /// several links can contribute an entry.
        /// </summary>
        public List<IBimElement> GetAllLinkedElementsByReferenceLinkedElementId(Reference reference)
        {
            var elements = new List<IBimElement> { };
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(LinkedDocumentsInfo))
                {
                    foreach (var docInfo in LinkedDocumentsInfo)
                    {
                        var element = docInfo.Doc.GetElement(reference.LinkedElementId);
                        if (element != null)
                        {
                            var elementAndInstance = ElementAndDocInstance.Create(element, docInfo);
                            elements.Add(elementAndInstance);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return elements;
        }
    }
}
