/*
 * Reads an HTML interference report and turns its table rows into pairs of a cutting element and a
 * host, sorted into the valid, not-supported and not-found lists of a PairsParsingResult. ReadHtml
 * loads the document and calls CheckForHtmlFormat to decide which of cells 1 and 2 holds the
 * cutting element. CollectRelatedElementPairs then resolves each row's ids through
 * CutDocuments.DocH and classifies the pair. Both steps read a cell the same way: the text before
 * the first ':' names the document, and the last ':' segment must be two space-separated words,
 * the second an integer element id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using MessageBoxUtilities = FenteTia.Revit.Extentions.Utilities.MessageBoxUtilities;
using FenteTia.CutOpening.Structural.MepOpenings.Models;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.Extensions;
using FenteTia.CutOpening.Domain;
using FenteTia.CutOpening.Domain.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HtmlInterferenceReader
{
    public class MepHtmlParser
    {
        /// <summary>
        /// Manager whose DocH resolves document titles and element ids and supplies the category
        /// lists and validity checks used by every method here; it is set by the constructor.
        /// </summary>
        public CoBimCoreManager CutDocuments;

        /// <summary>
        /// Loads the report file path into an HtmlDocument; ReadHtml treats a null result as
        /// nothing to parse.
        /// </summary>
        private IValueProvider<string, HtmlDocument> _htmlDocumentReader = new HtmlDocumentProvider();

        public MepHtmlParser(CoBimCoreManager docManager)
        {
            CutDocuments = docManager;
        }

        /// <summary>
        /// Returns an empty result, without throwing, in three cases: the document can't be loaded,
        /// the column order can't be determined (after an information message is shown), or
        /// anything throws. Only a completed CollectRelatedElementPairs replaces the empty result.
        /// </summary>
        public PairsParsingResult ReadHtml(string fullFilePath)
        {
            PairsParsingResult result = new PairsParsingResult();

            try
            {
                var doc = _htmlDocumentReader.Provide(fullFilePath);

                if (doc != null)
                {
                    // GetElementsByTagName returns every tr in the document, across all tables,
                    // and both the format check and the row parsing iterate this same collection.
                    HtmlElementCollection htmlTableRowElems = doc.GetElementsByTagName("tr");

                    //перевіряємо формат htmltable і формуємо відносно цього колекції валідних і нестандартних елементів
                    bool reversedCuttingHostColumns = false;
                    bool wasChecked = false;
                    // wasChecked stays false unless some row, or the collected category pairs,
                    // establish the column order. In that case the value returned is ignored
                    // because the method exits just below.
                    reversedCuttingHostColumns = CheckForHtmlFormat(htmlTableRowElems, ref wasChecked);
                    if (!wasChecked)
                    {
                        MessageBoxUtilities.ShowMessage1(CutOpeningMui.GetString("messageInterferenceCheckDataHasInvalidElementsPro"), MessageBoxIcon.Information, true, false);
                        return result;
                    }

                    // Cell 0 of each row is never read. By default cell 1 is the cutting element
                    // and cell 2 the host, and a true result from the check swaps them.
                    int pipeColumnIndex = 1;
                    int hostColumnIndex = 2;
                    if (reversedCuttingHostColumns)
                    {
                        pipeColumnIndex = 2;
                        hostColumnIndex = 1;
                    }

                    result = CollectRelatedElementPairs(htmlTableRowElems, pipeColumnIndex, hostColumnIndex);
                }
            }
            catch
            {
                //ignored
            }

            return result;
        }

        /// <summary>
        /// Walks every tr element once, so rows without a parsable cutting id add nothing. Each
        /// parsed row lands in at most one list, NotSupportedElements, ValidPairs or
        /// NotFoundElements, chosen by the if/else-if chain below.
        /// </summary>
        private PairsParsingResult CollectRelatedElementPairs(HtmlElementCollection htmlTableRowElems, int pipeColumnIndex, int hostColumnIndex)
        {
            var pairsParsingResult = new PairsParsingResult();

            // Progress reporting is optional. When the progress window is shown, the counter is
            // sized to the total row count, including rows that will later be skipped.
            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.ShowCancelButton();
                ProgressUtilities.InitCounter(htmlTableRowElems.Count);
            }

            int i = 1;
            foreach (HtmlElement row in htmlTableRowElems)
            {

                if (ProgressUtilities.IsShown())
                {
                    i++;
                    ProgressUtilities.IncrementProgressCounter();
                    ProgressUtilities.SetComment(string.Format(CutOpeningMui.GetString("messageReadingInterferenceCheckRows", "Reading interference report rows : {0}/{1}"), i, htmlTableRowElems.Count), true);
                    ProgressUtilities.SetPercentage(i, htmlTableRowElems.Count);
                }

                // The try wraps the document and element lookups as well as cell access, so an
                // exception from any resolution step also drops the row with no record in any
                // list.
                try
                {
                // Throws if a row has fewer cells than the column index. The catch below skips
                // only that row.
                HtmlElement column = row.Children[pipeColumnIndex];
                if (column.InnerText != null)
                {
                    //дістаємо id труби
                    var cuttingElementIdInfo = column.InnerText.Split(':');
                    if (cuttingElementIdInfo.Length > 1)
                    {
                        var idParts = cuttingElementIdInfo[cuttingElementIdInfo.Length - 1].Trim().Split(' ');
                        // For a cell text of "A:B:C 42", splitting on ':' gives three segments,
                        // and the last, trimmed to "C 42", splits into two words with 42 becoming
                        // the id. A last segment of "C" or "C D 42" is rejected and the row is
                        // ignored.
                        if (idParts.Length == 2 && int.TryParse(idParts[1], out var pipeId))
                        {
                            //визначаємо документ в якому знаходиться труба
                            //відповідно до цих документів створюємо необхідні інстанції pipe, host і ElementPair
                            var pipeUniqueGuid = ElementIdWrapper.Create(pipeId);

                            // The cells are split again because the first segment of each is
                            // looked up as a document title, and later segments feed the category
                            // names.
                            var hostColumns = row.Children[hostColumnIndex].InnerText.Split(':');
                            var pipedColumns = row.Children[pipeColumnIndex].InnerText.Split(':');

                            // The pipe and host documents are looked up independently by their own
                            // cells' first segment, so the two elements may come from different
                            // documents.
                            var pipeDocumentInfo = CutDocuments.DocH.GetDocumentInfoByTitleOrDefault(pipedColumns[0]);
                            var hostDocumentInfo = CutDocuments.DocH.GetDocumentInfoByTitleOrDefault(hostColumns[0]);


                            var pipeDocumentExists = true;
                            // pipeDocumentExists, and hostDocumentExists below, are updated by the
                            // DocH lookups through ref. Together with null checks on the returned
                            // elements, these flags pick the branch further down.
                            Element pipe = CutDocuments.DocH.GetPipeFromPipeDocumentOrFallback(pipeUniqueGuid, pipeDocumentInfo.Doc, ref pipeDocumentExists);
                            // An insulation or lining element is replaced by the MEP curve it
                            // belongs to. When no curve is returned, the row is skipped without
                            // any record, unlike other unresolved elements.
                            if (pipe is InsulationLiningBase)
                            {
                                //Get Insulations host element from list
                                pipe = (pipe as InsulationLiningBase).GetMepCurveElement();
                                if (pipe == null)
                                {
                                    continue;
                                }
                            }

                            var hostDocumentExists = true;
                            // GetHostId yields null when the host cell's last segment does not
                            // parse; that null is then passed to the host lookup.
                            var hostId = GetHostId(hostColumns);
                            Element host = CutDocuments.DocH.GetHostFromHostDocumentOrFallback(hostId, hostDocumentInfo.Doc, ref hostDocumentExists);

                            var excludeReason = ExcludeReason.NotExcluded;
                            var excludeCategory = ExcludeCategory.None;
                            // This branch applies only in the free version, when both elements and
                            // their documents resolved but ValidateFreeVersionElements rejects the
                            // pair; the pair then goes to NotSupportedElements with the returned
                            // category and reason. If validation passes, the next branch takes the
                            // pair, since its condition is the same minus the free checks.
                            if (GlobalParametersOpenings.IsFree && pipe != null && pipeDocumentExists && host != null && hostDocumentExists
                                && !ValidateFreeVersionElements(pipe, host, ref excludeCategory, ref excludeReason))
                            {
                                // A null from AddElementPair (a malformed host cell) leaves this
                                // row unrecorded, because the else-if branches are not tried once
                                // this condition held.
                                var hostPipePair = AddElementPair(pipe, pipeDocumentInfo, host, hostDocumentInfo, hostColumns);
                                if (hostPipePair != null)
                                {
                                    //сет 2х димм
                                    //знаходимо параметри які відповідають формі прямокутник або круглий
                                    //для відображення в таблиці
                                    hostPipePair.FillDimmensionsAndElementForm();
                                    //в разі інізоляції додаємо її товщину елементу
                                    hostPipePair.FillInsulationThicness(pipe);
                                    //2025-11-24 logic was added for fill pipe default category from predefined collection
                                    if (hostPipePair.CuttingElement.ElementCategory == ElementCategory.Unknown)
                                    {
                                        // Here the category is only filled in while it is still
                                        // Unknown, whereas the valid branch below overwrites it
                                        // unconditionally.
                                        hostPipePair.CuttingElement.ElementCategory = GlobalParametersOpenings.GetElementCategoryEnumByCutElement(hostPipePair.CuttingElement, hostPipePair.ElementForm);
                                    }
                                    

                                    hostPipePair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                                    hostPipePair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;
                                    hostPipePair.ExcludeCategory = excludeCategory;
                                    hostPipePair.ExcludeReason = excludeReason;
                                    pairsParsingResult.NotSupportedElements.Add(hostPipePair);
                                }

                            }
                            else if (pipe != null && pipeDocumentExists && host != null && hostDocumentExists)
                            {
                                var hostPipePair = AddElementPair(pipe, pipeDocumentInfo, host, hostDocumentInfo, hostColumns);
                                if (hostPipePair != null)
                                {
                                    //додаємо інфо про труби та хости для таблиці
                                    hostPipePair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                                    hostPipePair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;

                                    //2025-11-24 logic was added for fill pipe default category from predefined collection
                                    hostPipePair.CuttingElement.ElementCategory = GlobalParametersOpenings.GetElementCategoryEnumByCutElement(hostPipePair.CuttingElement, hostPipePair.ElementForm);

                                    //перевіряємо чи вже не создавали такую пару, може буть повторення(якщо в репорті помилка)
                                    if (pairsParsingResult.ValidPairs.Any(x =>
                                            x.HostElement.UniqueGuidByLinkInstance ==
                                            hostPipePair.HostElement.UniqueGuidByLinkInstance &&
                                            x.CuttingElement.UniqueGuidByLinkInstance ==
                                            hostPipePair.CuttingElement.UniqueGuidByLinkInstance) ==
                                        false)
                                    {
                                        // Reached only when no existing valid pair has the same
                                        // host and cutting UniqueGuidByLinkInstance. A pair
                                        // matching on both is dropped silently, while one
                                        // differing in either, such as the same pipe against
                                        // another host, is added.
                                        pairsParsingResult.ValidPairs.Add(hostPipePair);
                                    }
                                }
                            }
                            else if (pipeDocumentExists == false && pipe != null || hostDocumentExists == false && host != null)
                            {
                                //2022-08-06 була помилка красти усі елементи в одну кучу, якщо один не прогрузувався
                                ElementPair notSupportedPair = new ElementPair();
                                var cuttingElement = new CuttingElement();//2025-11-04 вставили новий CuttingElement щоб він не был пустим

                                // This branch covers an element that was found although its
                                // document lookup reported failure through the ref flag. The
                                // cutting element stays an empty Unknown CuttingElement unless
                                // both the pipe and its document resolved.
                                cuttingElement.ElementCategory = ElementCategory.Unknown;
                                if (pipeDocumentExists && pipe != null)
                                {
                                    cuttingElement = new CuttingElement(pipe, pipeDocumentInfo);
                                    cuttingElement.FillInsulationThicness(pipe);
                                }

                                notSupportedPair.CuttingElement = cuttingElement;
                                // The category name is taken from the fourth segment from the end
                                // of the cutting cell. With 6 ':' segments that is index 2 and
                                // with 5 it is index 1; with 4 or fewer, the first segment is used
                                // instead.
                                notSupportedPair.CuttingElementCategoryName = pipedColumns.Length - 4 > 0 ? pipedColumns[pipedColumns.Length - 4].Trim() : pipedColumns[0];
                                notSupportedPair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                                notSupportedPair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;
                                notSupportedPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;

                                // Both checks run in turn, so when both documents are missing, the
                                // cutting element's reason, written second, is the one kept.
                                if (hostDocumentExists == false)
                                {
                                    notSupportedPair.ExcludeReason = ExcludeReason.HostElementNotSupportedInHtmlRead;
                                }

                                if (pipeDocumentExists == false)
                                {
                                    notSupportedPair.ExcludeReason = ExcludeReason.CuttingElementNotSupportedInHtmlRead;
                                }

                                pairsParsingResult.NotSupportedElements.Add(notSupportedPair);
                            }
                            else if (pairsParsingResult.NotFoundElements.Any(x => x.HtmlCutElementReportString == row.Children[pipeColumnIndex].InnerText) == false)
                            {
                                //2022-08-06 була помилка красти усі елементи в одну кучу, якщо один не прогрузувався
                                ElementPair notFoundPair = new ElementPair();
                                // Every remaining row ends up in this last branch, and in it the
                                // pipe, the host or both are null. It records a row only once per
                                // distinct cutting cell text, so several missing hosts for the
                                // same cutting element leave a single entry.
                                if (pipe != null)
                                {
                                    notFoundPair = new ElementPair(pipe);
                                    notFoundPair.FillInsulationThicness(pipe);
                                    //2025-11-24 logic was added for fill pipe default category from predefined collection
                                    notFoundPair.CuttingElement.ElementCategory = GlobalParametersOpenings.GetElementCategoryEnumByCutElement(notFoundPair.CuttingElement, notFoundPair.ElementForm);
                                }
                                else
                                {
                                    var cuttingElement = new CuttingElement();
                                    cuttingElement.ElementCategory = ElementCategory.Unknown;
                                    notFoundPair.CuttingElement = cuttingElement;
                                    notFoundPair.CuttingElementCategoryName = pipedColumns.Length - 4 > 0 ? pipedColumns[pipedColumns.Length - 4].Trim() : pipedColumns[0];
                                }

                                notFoundPair.HtmlHostElementReportString = row.Children[hostColumnIndex].InnerText;
                                notFoundPair.HtmlCutElementReportString = row.Children[pipeColumnIndex].InnerText;

                                notFoundPair.ExcludeCategory = ExcludeCategory.NotFoundInModel;

                                // When both elements are missing, CuttingElementNotFound is
                                // written last and wins; with only the host missing,
                                // HostElementNotFound is kept.
                                if (host == null)
                                {
                                    notFoundPair.ExcludeReason = ExcludeReason.HostElementNotFound;
                                }

                                if (pipe == null)
                                {
                                    notFoundPair.ExcludeReason = ExcludeReason.CuttingElementNotFound;
                                }
                                pairsParsingResult.NotFoundElements.Add(notFoundPair);
                            }
                        }
                    }
                }
                }
                catch
                {
                    // a row that cannot be parsed is skipped
                }
            }

            // Resets the progress display after all rows are processed; this is skipped when the
            // window isn't shown.
            if (ProgressUtilities.IsShown())
            {
                ProgressUtilities.HideCancel();
                ProgressUtilities.SetPercentage(string.Empty);
                ProgressUtilities.SetComment(string.Empty, false);
                ProgressUtilities.ProgressMargue();
            }

            return pairsParsingResult;
        }

        /// <summary>
        /// Returns false, after setting the category and reason, for the first rule the pair
        /// breaks, checked in this order. First, IsElementLinked reports either element as linked
        /// relative to the active UI document, with the cutting element reported first. Next come
        /// an IFC cutting element and a structural framing family instance as cutting element. Last
        /// is a host that is a framing family instance, a foundation or a column. Otherwise the
        /// method returns true and leaves the ref values untouched.
        /// </summary>
        private bool ValidateFreeVersionElements(Element pipe, Element host, ref ExcludeCategory excludeCategory, ref ExcludeReason excludeReason)
        {
            if (DocumentUtils.IsElementLinked(pipe, CutDocuments.DocH.ActiveUiDocument) || DocumentUtils.IsElementLinked(host, CutDocuments.DocH.ActiveUiDocument))
            {
                if (DocumentUtils.IsElementLinked(pipe, CutDocuments.DocH.ActiveUiDocument))
                {
                    excludeCategory = ExcludeCategory.NotSupportedLinkedCuttingElementFree;
                    excludeReason = ExcludeReason.LinkedCuttingElementNotSupported;
                }
                else
                {
                    excludeCategory = ExcludeCategory.NotSupportedLinkedHostElementFree;
                    excludeReason = ExcludeReason.LinkedHostElementNotSupported;
                }

                return false;
            }

            if (pipe.IsIfcElement())
            {
                excludeCategory = ExcludeCategory.NotSupportedIfcCuttingElementFree;
                excludeReason = ExcludeReason.NotSupportedIfcCuttingElementFree;
                return false;
            }

            // Category ids go through IntOrLong and are compared with BuiltInCategory values cast
            // to long. Foundations and columns count for the host whether or not it is a
            // FamilyInstance, while framing counts only for family instances.
            if (pipe is FamilyInstance && pipe.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming || (host is FamilyInstance && host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming || ((host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFoundation || host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralColumns))))
            {
                if (pipe is FamilyInstance && pipe.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                {
                    excludeCategory = ExcludeCategory.NotSupportedCuttingElementFree;
                    excludeReason = ExcludeReason.NotSupportedCuttingElementFree;
                }
                else
                {
                    excludeCategory = ExcludeCategory.NotSupportedHostElementFree;
                    excludeReason = ExcludeReason.NotSupportedHostFree;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when cell 1 holds the host and cell 2 the cutting element, and false for
        /// the opposite order; htmlWasChecked is set only when one of these was established. The
        /// first row whose cell 1 or cell 2 element has a category in
        /// PredefinedHostCategoriesToCutList decides at once, with cell 1 tested first. Other
        /// resolved rows are collected as category pairs for the fallback below.
        /// </summary>
        private bool CheckForHtmlFormat(HtmlElementCollection htmlElems, ref bool htmlWasChecked)//true - mean inverted
        {
            bool htmlType = true;

            //2022-08-11 add list find existing categories in column check by them
            List<Tuple<long, long>> listElements = new List<Tuple<long, long>>();
            bool checkedValidElements = false;
            foreach (HtmlElement row in htmlElems)
            {
                // Rows with fewer than three cells are skipped, and an exception while resolving a
                // row is swallowed so the scan continues.
                if (row != null && row.Children != null && row.Children.Count > 2)
                {
                    try
                    {
                        Element leftElement = GetElementFromHtmlColumn(row.Children[1]);
                        Element rightElement = GetElementFromHtmlColumn(row.Children[2]);

                        if (leftElement != null && rightElement != null)
                        {
                            var cuttingCategories = GlobalParametersOpenings.PredefinedHostCategoriesToCutList;
                            if (cuttingCategories.Any(x => x == leftElement.Category.Id.IntOrLong()))
                            {
                                checkedValidElements = true;
                                htmlType = true;
                                htmlWasChecked = true;
                                break;
                            }

                            if (cuttingCategories.Any(x => x == rightElement.Category.Id.IntOrLong()))
                            {
                                checkedValidElements = true;
                                htmlType = false;
                                htmlWasChecked = true;
                                break;
                            }

                            listElements.Add(Tuple.Create(leftElement.Category.Id.IntOrLong(), rightElement.Category.Id.IntOrLong()));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            // This fallback runs when no row matched the predefined list. Any collected pair with
            // cell 1 in DocH.CuttingCategories and cell 2 in DocH.HostCategories gives false; only
            // if none does, a pair in the reverse arrangement gives true. With neither,
            // htmlWasChecked stays false and the returned true goes unused.
            if (!checkedValidElements)
            {
                if (listElements.Any(x => CutDocuments.DocH.HostCategories.Any(h => h == x.Item2) && CutDocuments.DocH.CuttingCategories.Any(c => c == x.Item1)))
                {
                    htmlType = false;
                    htmlWasChecked = true;
                }
                else if (listElements.Any(x => CutDocuments.DocH.HostCategories.Any(h => h == x.Item1) && CutDocuments.DocH.CuttingCategories.Any(c => c == x.Item2)))
                {
                    htmlType = true;
                    htmlWasChecked = true;
                }
            }

            return htmlType;
        }

        /// <summary>
        /// Resolves a report cell to an element that DocH accepts as a cutting element or host, or
        /// returns null. It first looks in the document named by the text before the first ':'. If
        /// that yields nothing valid, it scans every document in AllDocuments for the same id; the
        /// loop doesn't stop at a match, so the last valid element found is returned.
        /// </summary>
        private Element GetElementFromHtmlColumn(HtmlElement column)
        {
            Element validElement = null;
            if (column.InnerText != null)
            {
                var elementIdInfo = column.InnerText.Split(':');
                if (elementIdInfo.Length > 1)
                {
                    var idParts = elementIdInfo[elementIdInfo.Length - 1].Trim().Split(' ');
                    if (idParts.Length == 2 && int.TryParse(idParts[1], out var id))
                    {
                        Element element = null;
                        var uiDoc = CutDocuments.DocH.GetDocumentByTitleOrDefault(elementIdInfo[0]);
                        var elemIsValid = false;
                        if (uiDoc != null)
                        {
                            element = CollectorUtils.GetElement(uiDoc, id);
                            if (element != null)
                            {
                                elemIsValid = CutDocuments.DocH.IsValidCuttingElement(element) || CutDocuments.DocH.IsValidHost(element);
                            }
                        }

                        if (elemIsValid)
                        {
                            validElement = element;
                        }
                        else
                        {
                            foreach (Document doc in CutDocuments.DocH.AllDocuments)
                            {
                                element = CollectorUtils.GetElement(doc, id);
                                if (element != null && element.Category != null && element.Category.Id != null)
                                {
                                    if (CutDocuments.DocH.IsValidCuttingElement(element) || CutDocuments.DocH.IsValidHost(element))
                                    {
                                        validElement = element;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return validElement;
        }

        /// <summary>
        /// Parses the element id from the last ':' segment of a host cell. Returns null when that
        /// segment isn't exactly two words ending in an integer, or when indexing an empty array
        /// throws.
        /// </summary>
        private static ElementId GetHostId(string[] hostCell)
        {
            ElementId hostId = null;
            try
            {
                var hostInfo = hostCell[hostCell.Length - 1].Trim().Split(' ');
                if (hostInfo.Length == 2 && int.TryParse(hostInfo[1], out var id))
                {
                    hostId = ElementIdWrapper.Create(id);
                }
            }
            catch
            {
                // ignored
            }

            return hostId;
        }

        /// <summary>
        /// Builds the pair for two resolved elements, or returns null after a warning message box
        /// when the host cell's last segment is not two words. Since this runs per row, a malformed
        /// report can show the box once for each affected row.
        /// </summary>
        private ElementPair AddElementPair(Element pipe, DocumentInfo pipeDocument, Element host, DocumentInfo hostDocument, string[] hostCell)
        {
            if (pipe != null && host != null)
            {
                //get mark
                var markInfo = hostCell[hostCell.Length - 1].Trim().Split(' ');

                var hostIdCellIndex = 0;

                if (markInfo.Length != 2)
                {
                    System.Windows.Forms.MessageBox.Show(CutOpeningMui.GetString("messageWrongFormat"), ConfigAppDomain.GetComponentName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

                ElementPair hostPipePair = new ElementPair(pipe, pipeDocument, host, hostDocument);

                //2025-10-02 була помилка не присвоювався ElementRevitFileName
                hostPipePair.CuttingElement.RvtFileName = pipe.Document.Title;

                // The category name is read from the fourth ':' segment from the end of the host
                // cell, falling back to the first segment. With 5 segments hostIndex is 1; with 4
                // it is 0, and segment 0 is kept. The value is stored on the CuttingElement, not
                // the HostElement.
                var hostIndex = hostCell.Length - 1 - 3;
                hostPipePair.CuttingElement.CutCategoryName = hostCell[hostIdCellIndex].Trim();
                if (hostIndex > 0)
                {
                    hostPipePair.CuttingElement.CutCategoryName = hostCell[hostIndex].Trim();
                }

                // The host file name is set only when the first segment contains ".rvt"; otherwise
                // the HostElement keeps whatever the ElementPair constructor gave it.
                if (hostCell[0].Contains(".rvt"))
                {
                    hostPipePair.HostElement.RvtFileName = hostCell[0];
                }

                return hostPipePair;
            }

            return null;
        }

    }

}
