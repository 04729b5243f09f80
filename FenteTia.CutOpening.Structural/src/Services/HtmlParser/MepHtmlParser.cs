/*
 * Reads an interference-check report in HTML into ElementPair lists that pair a cutting element
 * with the host it crosses. ReadHtml loads the file into a WinForms WebBrowser and pumps messages
 * until the page is parsed. CheckForHTMLFormat then decides from element categories whether cell 1
 * or cell 2 of each table row holds the host. CollectRelatedElementPairs resolves each row's ids
 * through CutDocuments.DocH and sorts rows into supported pairs, not-supported pairs and not-found
 * entries. ReadHtml then adds level data to the supported pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Utils;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Application = System.Windows.Forms.Application;
using Autodesk.Revit.UI;
using iso = System.IO;

namespace FenteTia.CutOpening.Structural.Services.HtmlParser
{
    using FenteTia.Revit.Extentions.Common;
    using CutOpening.Mui;

    public class MepHtmlParser 
    {
        /// <summary>
        /// Source of the documents, element lookups and category lists used while parsing; ReadHtml
        /// returns false when it is null.
        /// </summary>
        public CoBimCoreManager CutDocuments;

        #region Fields

        /// <summary>
        /// Browser whose Document is parsed; LoadHtml replaces it on every ReadHtml with a
        /// non-blank path, including one given through SetWebBrowser.
        /// </summary>
        private WebBrowser _wbData;
        /// <summary>
        /// Set by ReadHtml after the format check: true means the host is in cell 1 and the cutting
        /// element in cell 2, false the reverse.
        /// </summary>
        public bool isLinkedInverseDoc;

        #endregion


        public MepHtmlParser(CoBimCoreManager docManager)
        {
            CutDocuments = docManager;
        }

        /// <summary>
        /// Builds its own CoBimCoreManager from the running Revit UI application instead of sharing
        /// one passed in.
        /// </summary>
        public MepHtmlParser(UIApplication uiApp)
        {
            CutDocuments = new CoBimCoreManager(uiApp);
        }

        /// <summary>
        /// Only starts navigation; the page loads asynchronously, which is why ReadHtml waits on
        /// ReadyState before reading it.
        /// </summary>
        public void LoadHtml(string fullFilePath)
        {
            _wbData = new WebBrowser
                      {
                          Url = new Uri(fullFilePath)
                      };
        }

        public void SetWebBrowser(WebBrowser wbData)
        {
            _wbData = wbData;
        }

        /// <summary>
        /// The extension test ignores case; any other extension is copied through
        /// ApplicationData.CopyFile2IsolatedStorage and the ref path is rewritten to the returned
        /// path. Returns false only when that returned path does not exist.
        /// </summary>
        private bool OpenHtmlDocument(ref string fullFilePath)
        {
            string fileExtension = iso.Path.GetExtension(fullFilePath);

            if (fileExtension.ToLower() != @".htm" && fileExtension.ToLower() != @".html")
            {
                fullFilePath = ApplicationData.CopyFile2IsolatedStorage(
                    fullFilePath,
                    "tmp.html");

                // проверяем успешность копирования файла в хранилище
                if (!InputOutputUtilities.FileExists(fullFilePath))
                    return false; 
            }

            if (!string.IsNullOrWhiteSpace(fullFilePath))
                LoadHtml(fullFilePath);
            return true;
        }

        /// <summary>
        /// Replaces relatedPairs with the supported pairs, but appends to notFoundElements and
        /// notSupportedElements without clearing them. Returns false when the file or documents are
        /// missing, the page is not loaded within 30 seconds, no row reveals the column order, or
        /// no supported pair is found. The two side lists may have been filled even then.
        /// </summary>
        public bool ReadHtml(ref List<ElementPair> relatedPairs, string fullFilePath, ref List<ElementPair> notFoundElements, ref List<ElementPair> notSupportedElements)
        {
            if (!InputOutputUtilities.FileExists(fullFilePath))
                return false;
            if (CutDocuments == null ||
                (CutDocuments.DocH.AllDocuments == null))
                return false;
            if (!OpenHtmlDocument(ref fullFilePath))
                return false;
            try
            {
                // Lets the message loop run until the WebBrowser has loaded and parsed the page,
                // before its rows are read; a page not loaded within 30 seconds is not read.
                DateTime start = DateTime.Now;
                while (_wbData.ReadyState != WebBrowserReadyState.Complete && DateTime.Now - start < TimeSpan.FromSeconds(30))
                    Application.DoEvents();
            }
            catch
            {
            }
            // A page still loading after the timeout is treated like a missing document and ends
            // the read with false.
            HtmlDocument htmlDocument = _wbData.ReadyState == WebBrowserReadyState.Complete ? _wbData.Document : null;
            if (htmlDocument == null)
                return false;
            HtmlElementCollection htmlElems = htmlDocument.GetElementsByTagName("tr"); // there table row ( and '<tr></tr>')
            bool htmlIsLinkedInversed = false;
            bool htmlFormatAnalyzed = false; // признак попытки проанализировать формат htmlFormatAnalyzed, если варианты невалидны
            // htmlFormatAnalyzed becomes true only when some row let CheckForHTMLFormat decide the
            // column order; otherwise the returned flag carries no meaning.
            htmlIsLinkedInversed = CheckForHTMLFormat(htmlElems, ref htmlFormatAnalyzed);

            // Shows the invalid-elements message and stops before any rows are collected.
            if (!htmlFormatAnalyzed)
            {
                MessageBoxUtilities.ShowMessage1(
                    CutOpeningMui.GetString("messageInterferenceCheckDataHasInvalidElementsPro"),
                    MessageBoxIcon.Information, true, false);
                return false;
            }

            isLinkedInverseDoc = htmlIsLinkedInversed;

            int pipeColumnIndex = 1; // колонка у html для определяет распознанный элемент - он весегда второй (1)
            int hostColumnIndex = 2; // колонка у html для определяет распознанный элемент - он весегда первый (2)
            // Swapping the indexes lets the same collection code read the cutting element and host
            // from the right cells when the report lists the host first.
            if (htmlIsLinkedInversed)
            {
                pipeColumnIndex = 2;
                hostColumnIndex = 1;
            }

            relatedPairs = CollectRelatedElementPairs(htmlElems, pipeColumnIndex, hostColumnIndex, ref notFoundElements, ref notSupportedElements);

            if (relatedPairs.IsNullOrEmpty())
                return false;

            // Level name and elevation are filled only for pairs whose element from DocH.GetPipe
            // belongs to DocH.CuttingCategories and has a level. An exception for one pair is
            // swallowed so the remaining pairs still get their levels.
            foreach (var pair in relatedPairs)
            {
                if (pair == null || pair.CuttingElement == null)
                    continue;

                try
                {
                    Element reinforcingElement = CutDocuments.DocH.GetPipe(pair);
                    
                    if (reinforcingElement == null || reinforcingElement.Category == null || reinforcingElement.Category.Id == null)
                        continue;

                    if (CutDocuments.DocH.CuttingCategories.Contains(reinforcingElement.Category.Id.IntOrLong()))
                    {
                        Level level = LevelUtils.GetLevel(reinforcingElement);
                        if (level != null)
                        {
                            pair.LevelName = level.Name;
                            pair.LevelElementElevetion = level.Elevation;
                        }
                    }
                }
                catch
                {
                }
            }       
            return true;
        }

        /// <summary>
        /// Each row that parses yields at most one entry, checked in this order. A pair rejected by
        /// the free-version rules goes to notSupportedElements. A pair with both elements found and
        /// valid goes to the returned list. A row with an element found but flagged invalid goes to
        /// notSupportedElements. Anything else is listed in notFoundElements, once per distinct
        /// cut-cell text.
        /// </summary>
        private List<ElementPair> CollectRelatedElementPairs(
            HtmlElementCollection htmlTableRowElems, 
            int pipeColumnIndex, 
            int hostColumnIndex, 
            ref List<ElementPair> notFoundElements,
            ref List<ElementPair> notSupportedElements)
        {
            var relatedPairs = new List<ElementPair>();

            foreach (HtmlElement row in htmlTableRowElems)
            {
                // Cells 1 and 2 are read, so rows with fewer than three cells are skipped.
                if (row == null || row.Children == null || row.Children.Count <= 2)
                    continue;

                HtmlElement pipeCell = row.Children[pipeColumnIndex];

                if (pipeCell.InnerText == null)
                    continue;

                // Example: "A : B : C : D : x 42" splits into five segments; the last, trimmed to
                // "x 42", splits into two words and yields id 42. A cell without ':' is skipped,
                // as is one whose last segment is not exactly two words with an integer second
                // word.
                string[] pipeArray = pipeCell.InnerText.Split(':');

                if (pipeArray.Length <= 1)
                    continue;

                string[] pipeIdArray = pipeArray[pipeArray.Length - 1].Trim().Split(' ');

                int instanceId;

                if (pipeIdArray.Length != 2 || !int.TryParse(pipeIdArray[1], out instanceId))
                    continue;

                ElementId elementInstId = ElementIdWrapper.Create(instanceId);

                // The first segment of each cell is used as the title of the document in which the
                // element is looked up.
                string[] hostArray = row.Children[hostColumnIndex].InnerText.Split(':');
                string[] pipeArray2 = row.Children[pipeColumnIndex].InnerText.Split(':');

                DocumentInfo pipeInfo = CutDocuments.DocH.GetDocumentInfoByTitleOrDefault(pipeArray2[0]);
                DocumentInfo hostInfo = CutDocuments.DocH.GetDocumentInfoByTitleOrDefault(hostArray[0]);

                bool pipeIsValid = true;
                // Both flags start true and the lookups may clear them through ref; below, a
                // non-null element with a cleared flag is reported as not supported rather than
                // not found.
                Element pipeElem = CutDocuments.DocH.GetPipeFromPipeDocumentOrFallback(elementInstId, pipeInfo.Doc, ref pipeIsValid);

                bool hostIsValid = true;
                // Null when the host cell's last segment does not hold a two-word id.
                ElementId hostId = GetHostId(hostArray);
                Element hostElement = CutDocuments.DocH.GetHostFromHostDocumentOrFallback(hostId, hostInfo.Doc, ref hostIsValid);  
                
                ExcludeReason excludeReason = ExcludeReason.NotExcluded;
                ExcludeCategory excludeCategory = ExcludeCategory.None;
                // Applies only in the free version and only when both elements were found and
                // valid. A rejected pair is fully built here and sent to notSupportedElements with
                // the rule's category and reason. The row never reaches the supported list, even
                // when the pair could not be built.
                if (GlobalParametersOpenings.IsFree && 
                    pipeElem != null &&
                    pipeIsValid &&
                    hostElement != null &&
                    hostIsValid &&
                    !ValidateFreeVersionElements(pipeElem, hostElement, ref excludeCategory, ref excludeReason))
                {
                    var pair = AddElementPair(pipeElem, pipeInfo, hostElement, hostInfo, hostArray);
                    if (pair != null)
                    {
                        ElementPairUtils.FillDimmensionsAndElementForm(pair);
                        pair.FillInsulationThicness(pipeElem);
                        // The category is derived only when it is still Undefined, whereas
                        // supported pairs below always have it recomputed.
                        if (pair.CuttingElement.ElementCategory == ElementCategory.Undefined)
                            pair.CuttingElement.ElementCategory =
                                GlobalParametersOpenings.GetElementCategoryEnumByCutElement(pair.CuttingElement, pair.ElementForm);
                        
                        pair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                        pair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;
                        pair.ExcludeCategory = excludeCategory;
                        pair.ExcludeReason = excludeReason;
                        notSupportedElements.Add(pair);
                    }
                        
                    continue;
                }

                if (
                    pipeElem != null && pipeIsValid && 
                    hostElement != null && hostIsValid)
                {
                    var pair = AddElementPair(pipeElem, pipeInfo, hostElement, hostInfo, hostArray);
                    if (pair != null)
                    {
                        pair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                        pair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;
                        // Recomputed from the cutting element and its element form for every
                        // supported pair.
                        pair.CuttingElement.ElementCategory =
                            GlobalParametersOpenings.GetElementCategoryEnumByCutElement(pair.CuttingElement, pair.ElementForm);
                        relatedPairs.Add(pair);
                    }
                }
                else
                {
                    // At least one element exists here, but its lookup cleared the validity flag.
                    if (notSupportedElements != null && 
                        ((!pipeIsValid && pipeElem != null) || (!hostIsValid && hostElement != null)))
                    {
                        var pair = new ElementPair();
                        // The cutting element stays an Undefined placeholder unless the pipe
                        // itself was valid, that is, only the host was rejected.
                        CuttingElement cutEl = new CuttingElement { ElementCategory = ElementCategory.Undefined};
                        if (pipeIsValid && pipeElem != null)
                        {
                            cutEl = new CuttingElement(pipeElem, pipeInfo);
                            pair.FillInsulationThicness(pipeElem);
                        }

                        pair.CuttingElement = cutEl;
                        
                        // Category name is the fourth segment from the end: for "A : B : C : D : x
                        // 42" that is "B". With four or fewer segments, the untrimmed first
                        // segment is used.
                        pair.CuttingElementCategoryName = pipeArray.Length - 4 > 0
                                                              ? pipeArray[pipeArray.Length - 4].Trim()
                                                              : pipeArray[0];
                        
                        pair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                        pair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;

                        pair.ExcludeCategory = ExcludeCategory.NotSupportedElement;

                        // If both elements were rejected, the cutting-element reason, assigned
                        // second, is the one kept.
                        if (!hostIsValid)
                            pair.ExcludeReason = ExcludeReason.HostElementNotSupportedInHtmlRead;

                        if (!pipeIsValid)
                            pair.ExcludeReason = ExcludeReason.CuttingElementNotSupportedInHtmlRead;

                        notSupportedElements.Add(pair);
                        continue;
                    }

                    // Добавляем, если элемент не найден в моделях, то указываем, что элемент присутствует в html таблице,
                    // но, данный элемент в модели не найден. Отсутствует
                    if (notFoundElements != null &&
                        notFoundElements.Any(x => x.HtmlCutElementReportString == row.Children[pipeColumnIndex].InnerText) == false)
                    {
                        var pair = new ElementPair();
                        // When the cutting element was found, the entry is built from it;
                        // otherwise only the category name taken from the cell text is kept.
                        if (pipeElem != null)
                        {
                            pair = new ElementPair(pipeElem);
                            pair.FillInsulationThicness(pipeElem);
                            pair.CuttingElement.ElementCategory =
                            GlobalParametersOpenings.GetElementCategoryEnumByCutElement(pair.CuttingElement, pair.ElementForm);
                        }
                        else
                        {
                            CuttingElement cutEl = new CuttingElement { ElementCategory = ElementCategory.Undefined };
                            pair.CuttingElement = cutEl;

                            pair.CuttingElementCategoryName = pipeArray.Length - 4 > 0
                                ? pipeArray[pipeArray.Length - 4].Trim()
                                : pipeArray[0];
                        }

                        pair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                        pair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;
                        
                        pair.ExcludeCategory = ExcludeCategory.NotFoundInModel;

                        // When both elements are missing, the cutting-element reason, set last,
                        // wins.
                        if (hostElement == null)
                            pair.ExcludeReason = ExcludeReason.HostElementNotFound;
                        
                        if (pipeElem == null)
                            pair.ExcludeReason = ExcludeReason.CuttingElementNotFound;
                        
                        notFoundElements.Add(pair);
                    }
                }
            }

            return relatedPairs;
        }

        /// <summary>
        /// Returns true when the free version may cut this pair. On rejection it fills both ref
        /// outputs and returns false, checking in order: linked elements (cutting element first),
        /// an IFC cutting element, a structural framing family instance as cutting element, then a
        /// host that is a framing family instance, a foundation or a column. The outputs are
        /// untouched on success.
        /// </summary>
        private bool ValidateFreeVersionElements(Element pipe, Element host, ref ExcludeCategory excludeCategory, ref ExcludeReason excludeReason)
        {
            if (DocumentUtils.IsElementLinked(pipe, CutDocuments.DocH.ActiveUiDocument) ||
                DocumentUtils.IsElementLinked(host, CutDocuments.DocH.ActiveUiDocument))
            {
                if (DocumentUtils.IsElementLinked(pipe, CutDocuments.DocH.ActiveUiDocument))
                {
                    excludeCategory = ExcludeCategory.NotSupportedLinkedCuttingElementFree;
                    excludeReason = ExcludeReason.LinkedCuttingElementNotSupported;
                    return false;
                }

                excludeCategory = ExcludeCategory.NotSupportedLinkedHostElementFree;
                excludeReason = ExcludeReason.LinkedHostElementNotSupported;
                return false;
            }

            if (ElementChecker.IsElementIFCElement(pipe))
            {
                excludeCategory = ExcludeCategory.NotSupportedIfcCuttingElementFree;
                excludeReason = ExcludeReason.NotSupportedIfcCuttingElementFree;
                return false;
            }

            // && binds tighter than ||, so each line is a separate condition; foundations and
            // columns are rejected as hosts whether or not they are family instances.
            if (pipe is FamilyInstance && pipe.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming ||
                host is FamilyInstance && host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming ||
                host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFoundation ||
                host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralColumns)
            {
                if (pipe is FamilyInstance && pipe.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                {
                    excludeCategory = ExcludeCategory.NotSupportedCuttingElementFree;
                    excludeReason = ExcludeReason.NotSupportedCuttingElementFree;
                    return false;
                }

                excludeCategory = ExcludeCategory.NotSupportedHostElementFree;
                excludeReason = ExcludeReason.NotSupportedHostFree;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides from the first row whose left or right element has a category in
        /// PredefinedHostCategoriesToCutList, checking the left cell first. A left match means host
        /// in cell 1 (true); a right match means host in cell 2 (false). Without such a row, the
        /// collected category pairs are matched against DocH.CuttingCategories and HostCategories,
        /// trying cutting-left/host-right first. htmlWasChecked is set only when a rule decides.
        /// </summary>
        private bool CheckForHTMLFormat(
            HtmlElementCollection htmlElems,
            ref bool htmlWasChecked)
        {

            bool htmlIsLinkedInversed = true;
            bool formatFound = false;
            List<Tuple<long, long>> CategoriesPair = new List<Tuple<long, long>>();

            foreach (HtmlElement htmlRowElem in htmlElems)
            {
                if (htmlRowElem == null || htmlRowElem.Children == null || htmlRowElem.Children.Count <= 2)
                    continue;
                // An error in one row, such as an element without a category, skips only that row.
                try
                {
                    // рассматриваем колноки таблицы от html, распознанные элементы в них и их категории
                    Element leftElement = GetElementFromHtmlColumn(htmlRowElem.Children[1]);
                    Element rightElement = GetElementFromHtmlColumn(htmlRowElem.Children[2]);
                    // проверяем категории распознанных элементов из таблицы html
                    if (leftElement != null && rightElement != null)
                    {
                        if (GlobalParametersOpenings.PredefinedHostCategoriesToCutList.Any(x => x == leftElement.Category.Id.IntOrLong()))
                        {
                            formatFound = true;
                            htmlWasChecked = true;
                            htmlIsLinkedInversed = true;
                            break;
                        }

                        if (GlobalParametersOpenings.PredefinedHostCategoriesToCutList.Any(x => x == rightElement.Category.Id.IntOrLong()))
                        {
                            formatFound = true;
                            htmlWasChecked = true;
                            htmlIsLinkedInversed = false;
                            break;
                        }

                        CategoriesPair.Add(new Tuple<long, long>(
                            leftElement.Category.Id.IntOrLong(),
                            rightElement.Category.Id.IntOrLong()));
                    }
                }
                catch
                {
                }
            }

            if (!formatFound)
            {
                if (CategoriesPair.Any(x => CutDocuments.DocH.HostCategories.Any(h => h == x.Item2) && CutDocuments.DocH.CuttingCategories.Any(c => c == x.Item1)))
                {
                    htmlIsLinkedInversed = false;
                    htmlWasChecked = true;
                }
                else if (CategoriesPair.Any(x => CutDocuments.DocH.HostCategories.Any(h => h == x.Item1) && CutDocuments.DocH.CuttingCategories.Any(c => c == x.Item2)))
                {
                    htmlIsLinkedInversed = true;
                    htmlWasChecked = true;
                }
            }

            return htmlIsLinkedInversed;
        }

        private Element GetElementFromHtmlColumn(HtmlElement column)
        {
            Element retElement = null;

            if (column.InnerText != null)
            {
                string[] splitArray = column.InnerText.Split(':');
                if (splitArray.Length > 1)
                {
                    string[] lastItemParsed = splitArray[splitArray.Length - 1].Trim().Split(' ');
                    int instanceId;
                    if (lastItemParsed.Length == 2 && int.TryParse(lastItemParsed[1], out instanceId))
                    {
                        Element instanceElem = null;
                        Document document = CutDocuments.DocH.GetDocumentByTitleOrDefault(splitArray[0]);
                        
                        bool checkedKnownElement = false;    // было ли целевое значение найдено во в описании узнанных ранее элементов?

                        if (document != null)
                        {
                            // Looked up by id through DocH rather than in the titled document, and
                            // kept only if it is a valid cutting element or host.
                            instanceElem = CutDocuments.DocH.GetElement(instanceId);

                            // Если в описании узнанных ранее элементов элемент с нужным id найден,
                            // то оставляем его. В противном случае, пытаемся найти его нативно путём перебора.
                            checkedKnownElement = (instanceElem != null && (CutDocuments.DocH.IsValidCuttingElement(instanceElem) ||
                                                                           CutDocuments.DocH.IsValidHost(instanceElem)));

                            if (checkedKnownElement == true)
                            {
                                retElement = instanceElem;
                            }
                        }

                        // The fallback scans every document for the id and does not stop at a
                        // match, so the last document holding a valid element wins.
                        if (checkedKnownElement == false)
                        {
                            foreach (var doc in CutDocuments.DocH.AllDocuments)
                            {
                                instanceElem = CollectorUtils.GetElement(doc, instanceId);
                                if (instanceElem != null && instanceElem.Category != null &&
                                    instanceElem.Category.Id != null)
                                {
                                    if (CutDocuments.DocH.IsValidCuttingElement(instanceElem)
                                        || CutDocuments.DocH.IsValidHost(instanceElem))
                                    {
                                        retElement = instanceElem;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retElement;
        }

        /// <summary>
        /// Same last-segment parse as for the cutting-element cell, returning null instead of
        /// throwing on any failure.
        /// </summary>
        private static ElementId GetHostId(string[] hostCell)
        {
            ElementId returnValue = null;
            try
            {
                string[] lastItemParsed = hostCell[hostCell.Length - 1].Trim().Split(' ');
                int instanceId;
                if (lastItemParsed.Length == 2 && int.TryParse(lastItemParsed[1], out instanceId))
                    returnValue = ElementIdWrapper.Create(instanceId);
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Returns null when either element is missing or the host cell's last segment is not two
        /// words; the latter also shows a warning dialog, once per such row.
        /// </summary>
        private ElementPair AddElementPair(Element pipe, DocumentInfo pipeDocument, Element host, DocumentInfo hostDocument, string[] hostCell)
        {
            if (pipe == null || host == null) 
                return null;

            string[] lastItemParsed = hostCell[hostCell.Length - 1].Trim().Split(' '); // in htmlTableRow[2] at this moment contains host id in lastItemParsed[1]
            int categoryItemNum = 0; // порядковый номер колонки категорий для либо для 1 колонки
            if (lastItemParsed.Length != 2)
            {
                // windows form dialog for format not supported
                MessageBox.Show(
                    CutOpeningMui.GetString("messageWrongFormat"),
                    ConfigAppDomain.GetComponentName(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return null;
            }

            ElementPair pair = new ElementPair(pipe, pipeDocument, host, hostDocument);

            // Taken from the cutting element's own document title, not from the cell text.
            pair.CuttingElement.RvtFileName = pipe.Document.Title;

            // The cutting category name comes from the host cell: with five segments
            // lastDivItemNum is 1 and hostCell[1] is used; with four or fewer, hostCell[0] stays.
            int lastDivItemNum = hostCell.Length - 1 - 3;

            pair.CuttingElement.CutCategoryName = hostCell[categoryItemNum].Trim();
            if (lastDivItemNum > 0)
            {
                pair.CuttingElement.CutCategoryName = hostCell[lastDivItemNum].Trim();
            }

            // Case-sensitive test; when the first segment lacks ".rvt", the host keeps whatever
            // file name it already had.
            if (hostCell[0].Contains(".rvt"))
                pair.HostElement.RvtFileName = hostCell[0];

            return pair;
        }
    }
}
