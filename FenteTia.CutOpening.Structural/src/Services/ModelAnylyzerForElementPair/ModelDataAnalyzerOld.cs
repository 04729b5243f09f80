/*
 * Collects host/cutting-element pairs from three sources: pairs already stored in the current
 * project document (cut openings, dampers, structural openings), pairs read from an HTML report,
 * and new window/door-to-wall pairs found by a geometric search. Read pairs are checked against
 * the live model: cutting elements are resolved, pairs that can't be found or aren't supported are
 * set aside, location lines are moved between link coordinate systems, and intersections with the
 * host are validated. ReadPairs and InsertedPairs are the shared working lists; the HTML path
 * expects ReadHtmlAndExtractElementPairs first, then an inserted-pair filter, then AnalyzeHtmlData
 * or AnalyzeHtmlDataForReport. Stored pair lists are rewritten inside a transaction whenever
 * pruning drops entries.
 */
namespace FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair
{
    using System;
    using System.Collections.Generic;
    using FenteTia.Common.Excecutors.AppDomainBasedStatic;
    using FenteTia.CutOpening.Domain.DataStructures;
    using FenteTia.CutOpening.Domain.DTO;
    using FenteTia.CutOpening.Domain.Enums;
    using FenteTia.CutOpening.Mui;
    using FenteTia.CutOpening.Structural.Enums;
    using FenteTia.CutOpening.Structural.Models;
    using FenteTia.CutOpening.Structural.Models.Collections;
    using FenteTia.CutOpening.Structural.Models.CuttingElements;
    using FenteTia.CutOpening.Structural.Services.Comparers;
    using FenteTia.CutOpening.Structural.Services.HtmlParser;
    using FenteTia.CutOpening.Structural.Services.Logging;
    using FenteTia.CutOpening.Structural.Utils;
    using FenteTia.CutOpening.Structural.Models.Pair;
    using FenteTia.ElementUtils;
    using FenteTia.ElementExtentions;
    using FenteTia.ElementExtentions.StorageClasses;
    using FenteTia.Geometry;
    using FenteTia.MepUtils;
    using FenteTia.Revit.Extentions.Forms;
    using FenteTia.Revit.Extentions.InsertElements;
    using FenteTia.Revit.Extentions.Utilities;
    using FenteTia.Utilities;
    using FenteTia.Utilities.Extensions;
    using Autodesk.Revit.DB;
    using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;

    using static FenteTia.CutOpening.Structural.Utils.CommonOpening;
    using FenteTia.Revit.Extentions.InsertElements.InsertElements;
    using Autodesk.Revit.UI;
    using FenteTia.Utilities.AppDomainUtils;
    using FenteTia.Revit.Extentions.Common;
    using System.Windows.Forms;
    using FenteTia.ElementUtils.StorageClasses;
    using System.Linq;

    /// <summary>
    /// Most methods reach the model through DocManager.DocH without a null check. The manager
    /// passed to the constructor therefore has to be usable before any extraction, analysis or
    /// persistence call.
    /// </summary>
    public class ModelDataAnalyzerOld
    {
        #region Fields
        /// <summary>
        /// Passed as the second argument to every TaskExecutor.ExecuteTaskModalOrModless call in
        /// this class. It is a public mutable field, so reassigning it affects all later
        /// persistence updates made by this instance.
        /// </summary>
        public string ModelessDomainName = "FE6C0A37-F059-4377-94BF-753AECBDC713";

        /// <summary>
        /// Fields representing Data information of configurated linked Documents opened in CURRENT session.
        /// </summary>
        public List<DocumentInfo> SelectedLinkedDocumentInformationData;

        /// <summary>
        /// Backing list for ReadPairs. It is passed by ref to the HTML parser and to GetModelData,
        /// so those calls can fill or replace it in place.
        /// </summary>
        private List<ElementPair> _readPairs = new List<ElementPair>();

        /// <summary>
        /// Backing list for InsertedPairs. The extraction methods replace it only when they find at
        /// least one surviving pair; otherwise its previous contents stay.
        /// </summary>
        private List<ElementPair> _insertedPairs = new List<ElementPair>();

        private List<ElementPair> _missingConfigs = new List<ElementPair>();

        private List<ElementPair> _excludedByConfig = new List<ElementPair>();
        #endregion

        /// <summary>
        /// Only stores the manager. StructuralOpeningsInsertionConfig stays null until a caller
        /// sets it, and a null config makes the wall search fall back to the overload that takes no
        /// insertion settings.
        /// </summary>
        public ModelDataAnalyzerOld(CoBimCoreManager docH)
        {
            DocManager = docH;
        }

        #region Properties
        /// <summary>
        /// Its InsertionSettings decides which FindValidWalls overload
        /// ExtractNonExistingStructuralOpeningPairs uses. When the config or its settings are null,
        /// the settings-free search runs.
        /// </summary>
        public StructuralOpeningsSettings StructuralOpeningsInsertionConfig { get; set; }

        public CoBimCoreManager DocManager
        {
            get { return _docManager; }
            set { _docManager = value; }
        }

        /// <summary>
        /// Readed list with <see cref="ElementPair"/>s from HTML report file.
        /// </summary>
        public List<ElementPair> ReadPairs
        {
            // Unlike InsertedPairs, this getter returns the field as stored, including null if a
            // caller assigned null.
            get { return _readPairs; }
            set { _readPairs = value; }

        }

        public List<ElementPair> InsertedPairs
        {
            get
            {
                // Lazy re-creation means callers may assign null and still read an empty list.
                // UpdateInsertedElementPairs depends on this, because its merge never sees a null
                // existing list.
                if (_insertedPairs == null)
                {
                    _insertedPairs = new List<ElementPair>();
                }

                return _insertedPairs;
            }

            set { _insertedPairs = value; }
        }

        /// <summary>
        /// Contains the pairs of host(wall) and cutting element(MEPCurve) for which the configuration details are missing.
        /// </summary>
        public List<ElementPair> MissingConfigs
        {
            get
            {
                // Same lazy re-creation as InsertedPairs, so readers of MissingConfigs never get
                // null.
                if (_missingConfigs == null)
                {
                    _missingConfigs = new List<ElementPair>();
                }

                return _missingConfigs;
            }

            set { _missingConfigs = value; }
        }

        /// <summary>
        /// Contains the pairs of host(wall) and cutting element(MEPCurve) excluded by the configuration details.
        /// </summary>
        public List<ElementPair> ExcludedByConfig
        {
            get
            {
                // Same lazy re-creation as InsertedPairs, so readers of ExcludedByConfig never get
                // null.
                if (_excludedByConfig == null)
                {
                    _excludedByConfig = new List<ElementPair>();
                }

                return _excludedByConfig;
            }

            set { _excludedByConfig = value; }
        }
        #endregion

        #region Collecting MEP Dampers
        public WorkMode Mode;
        private CoBimCoreManager _docManager;

        /// <summary>
        /// Filled by GetModelData with pairs whose cutting element could not be resolved;
        /// AnalyzeHtmlData reports and then resets it. Entries can be the lowest-level sub-pairs of
        /// a joined opening as well as top-level pairs.
        /// </summary>
        public List<ElementPair> _itemsNotInModel = new List<ElementPair>();

        /// <summary>
        /// Loads the damper pairs stored in the current document and drops each one whose damper
        /// GetDamper can no longer resolve. Example: 5 stored pairs, 2 without a damper, so
        /// RemoveAll returns 2, the 3 survivors are saved back, and InsertedPairs becomes those 3.
        /// When nothing survives, InsertedPairs keeps its earlier value.
        /// </summary>
        public void ExtractExistingDampersFromDocument()
        {
            List<ElementPair> exisitingPairs = DampersCollection.ReadElementPairCollectionForDocument(DocManager.DocH.CurrentProjectDocument);

            if (!CollectionUtils.IsNullOrEmpty(exisitingPairs))
            {
                var result = exisitingPairs.RemoveAll(x => DocManager.DocH.GetDamper(x) == null);

                // The stored collection is rewritten only when at least one pair was dropped, so
                // an unchanged document gets no transaction.
                if (result > 0)
                {
                    TaskExecutor.ExecuteTaskModalOrModless(() => UpdateDampersPersistance(exisitingPairs), ModelessDomainName);
                }

                if (!CollectionUtils.IsNullOrEmpty(exisitingPairs))
                {
                    InsertedPairs = exisitingPairs;
                }
            }
        }

        /// <summary>
        /// Wraps the save in its own transaction, so callers must not already hold one open on
        /// DocH. Any exception is caught and ignored, and the method returns normally either way.
        /// </summary>
        public void UpdateDampersPersistance(List<ElementPair> pairs)
        {
            try
            {
                DocManager.DocH.StartTransaction(CutOpeningMui.GetString("messageUpdatingCutOpeningData", "Updating cut opening data"), null, null);

                DampersCollection.SaveElementPairs(DocManager.DocH.CurrentProjectDocument, pairs);

                DocManager.DocH.CommitTransaction(false);
            }
            catch { }
        }

        /// <summary>
        /// Delegates to the document handler; exceptions are caught and ignored, so pairs may be
        /// left without their elements filled.
        /// </summary>
        public void CollectElementsForDamperElementPairs(List<ElementPair> elementPairs)
        {
            try
            {
                DocManager.DocH.CollectElementsForDamperElementPairs(elementPairs);
            }
            catch { }
        }

        /// <summary>
        /// For each damper pair with a resolved element, replaces its derived cutting elements with
        /// the MEP curves connected to the damper's two connectors. Pairs with no element, or whose
        /// connectors yield no curves, keep their cutting elements unchanged.
        /// </summary>
        public void CollectCuttingElementsForInsertedDampers(List<ElementPair> elementPairs)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(elementPairs))
            {
                foreach (ElementPair pair in elementPairs)
                {
                    if (pair != null && pair.oElement != null)
                    {
                        var mepcurves = DamperUtils.GetStartAndEndMepCurvesForElementWith2Connectors(pair.oElement);

                        if (!CollectionUtils.IsNullOrEmptyIList(mepcurves))
                        {
                            // Keeps only the original cutting element, identified by OriginalGUID,
                            // so repeated calls don't pile up copies of connector curves. Example:
                            // the original plus 2 older connector entries shrinks to 1 entry, then
                            // the current connector curves are appended.
                            pair.CuttingElements.RemoveAll(x => x.GUID != pair.CuttingElement.OriginalGUID);

                            foreach (var m in mepcurves)
                            {
                                CuttingElement cuttingEl = new CuttingElement(m);

                                // The location line is extracted as each curve is wrapped, so the
                                // added cutting elements carry geometry without another pass.
                                cuttingEl.ExtractLocationLine();

                                pair.CuttingElements.Add(cuttingEl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Discards the not-found list; the only visible result is CalculatedInsertPoint on the
        /// pairs that succeeded.
        /// </summary>
        public void CalculateInitialInsertionPoints(List<ElementPair> elementPairs)
        {
            List<ElementPair> insertionPointNotFoundPairs = new List<ElementPair>();

            CalculateInitialInsertionPoints(elementPairs, ref insertionPointNotFoundPairs);
        }

        /// <summary>
        /// Only cutting elements whose location curve is a straight Line are handled; other curves
        /// are skipped without being marked. The host is intersected by planes, and exactly two
        /// hits give the midpoint as the insert point. Example: hits at (0,0,0) and (0,0.5,0) give
        /// (0,0.25,0). The try surrounds the whole loop, so an exception on one pair stops
        /// processing of all pairs after it.
        /// </summary>
        public void CalculateInitialInsertionPoints(List<ElementPair> elementPairs, ref List<ElementPair> insertionPointNotFoundPairs)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(elementPairs))
            {
                try
                {
                    foreach (var p in elementPairs)
                    {
                        Autodesk.Revit.DB.Curve crv = _docManager.DocH.GetLocationCurveForCuttingElement(p.CuttingElement.oElement);

                        Autodesk.Revit.DB.Line l = crv as Autodesk.Revit.DB.Line;

                        if (l != null)
                        {
                            List<XYZ> insertPointList = new List<XYZ>();

                            FindIntersectionDataByPlanes(_docManager.DocH.UiApp, p.HostElement.oElement, l, ref insertPointList);

                            if (!CollectionUtils.IsNullOrEmptyIList(insertPointList) && insertPointList.Count == 2)
                            {
                                XYZ midPoint = (insertPointList[0] + insertPointList[1]) / 2;

                                p.CalculatedInsertPoint = new XYZPoint(midPoint);
                            }
                            else
                            {
                                // Passing a null list suppresses both the marking and the
                                // collecting, so failed pairs just keep no calculated point.
                                if (insertionPointNotFoundPairs != null)
                                {
                                    p.ExcludeCategory = ExcludeCategory.NotSupportedIntersection;
                                    p.ExcludeReason = ExcludeReason.IntersectionNotFoundForLocationLine;

                                    insertionPointNotFoundPairs.Add(p);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }
        #endregion

        #region Extract Pairs From Document
        /// <summary>
        /// Same prune-and-resave pattern as ExtractExistingDampersFromDocument, applied to stored
        /// cut-opening pairs: a pair stays only while GetOpening still resolves its opening.
        /// </summary>
        public void ExtractExistingPairsFromDocument()
        {
            List<ElementPair> exisitingPairs = ElementPairCollection.ReadElementPairCollectionForDocument(DocManager.DocH.CurrentProjectDocument);

            if (!CollectionUtils.IsNullOrEmpty(exisitingPairs))
            {
                var result = exisitingPairs.RemoveAll(x => DocManager.DocH.GetOpening(x) == null);

                if (result > 0)
                {
                    TaskExecutor.ExecuteTaskModalOrModless(() => UpdateOpeningPersistance(exisitingPairs), ModelessDomainName);
                }

                if (!CollectionUtils.IsNullOrEmpty(exisitingPairs))
                {
                    InsertedPairs = exisitingPairs;
                }
            }
        }

        /// <summary>
        /// Uses SaveElementPairsWithUpdateExisting rather than the plain save used for dampers and
        /// structural openings. Exceptions are ignored, as in the other persistence methods.
        /// </summary>
        public void UpdateOpeningPersistance(List<ElementPair> pairs)
        {
            try
            {
                DocManager.DocH.StartTransaction(CutOpeningMui.GetString("messageUpdatingCutOpeningData", "Updating cut opening data"), null, null);

                ElementPairCollection.SaveElementPairsWithUpdateExisting(DocManager.DocH.CurrentProjectDocument, pairs);

                DocManager.DocH.CommitTransaction(false);
            }
            catch { }
        }
        #endregion

        #region Handle Html
        /// <summary>
        /// Read and fill data for readed list of <see cref="ElementPair"/>s from HTML report file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool ReadHtmlAndExtractElementPairs(string filePath)
        {
            // The short overload hands null lists to the parser, so whatever the parser does with
            // not-found and not-supported entries is not returned to the caller.
            List<ElementPair> notFoundElements = null;
            List<ElementPair> notSupportedElements = null;

            return ReadHtmlAndExtractElementPairs(filePath, ref notFoundElements, ref notSupportedElements);
        }

        /// <summary>
        /// The parser writes straight into _readPairs through ref, so ReadPairs reflects the file
        /// even when ReadHtml returns false, to whatever extent the parser filled it.
        /// </summary>
        public bool ReadHtmlAndExtractElementPairs(string filePath, ref List<ElementPair> notFoundElements, ref List<ElementPair> notSupportedElements)
        {
            MepHtmlParser ht = new MepHtmlParser(this.DocManager);

            if (ht.ReadHtml(ref this._readPairs, filePath, ref notFoundElements, ref notSupportedElements))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Two passes keep both lists consistent. Example: InsertedPairs [A,B] and ReadPairs
        /// [A',C], where A' equals A. B is removed from InsertedPairs because it is not in the
        /// file. A' is then removed from ReadPairs because it is already inserted, leaving
        /// ReadPairs [C] and InsertedPairs [A]. In both passes the read pair is the first argument
        /// to IsEqualOrSubOpening.
        /// </summary>
        public void FilterReadPairsByAlreadyInsertedForHtmRead()
        {
            if (!CollectionUtils.IsNullOrEmpty(InsertedPairs) && !CollectionUtils.IsNullOrEmpty(ReadPairs))
            {
                InsertedPairs.RemoveAll(x => !ReadPairs.Any(i => ElementPairUtils.IsEqualOrSubOpening(i, x)));

                if (!CollectionUtils.IsNullOrEmpty(InsertedPairs))
                {
                    ReadPairs.RemoveAll(x => InsertedPairs.Any(i => ElementPairUtils.IsEqualOrSubOpening(x, i)));
                }
            }
        }

        /// <summary>
        /// Filter readed <see cref="ElementPair"/>s list from Html file to have only Pair(s), which are NOT in currently opened Documents.
        /// Already inserted Pairs, which are not in the readed list, are marked as not found in the read file.
        /// </summary>
        public void FilterReadPairsByAlreadyInsertedForXMLRead()
        {
            if (!CollectionUtils.IsNullOrEmpty(InsertedPairs) && !CollectionUtils.IsNullOrEmpty(ReadPairs))
            {
                // Unlike the HTML variant, no inserted pair is removed here. States are reset to
                // None first, so a NotFoundInReadFile flag from an earlier read does not survive a
                // new one.
                InsertedPairs.ForEach(x => x.PairStateTypeInSession = ElementChangeType.None);

                InsertedPairs.ForEach(x =>
                {
                    if (!ReadPairs.Any(i => ElementPairUtils.IsEqualOrSubOpening(i, x)))
                    {
                        x.PairStateTypeInSession = ElementChangeType.NotFoundInReadFile;
                    }
                });

                if (!CollectionUtils.IsNullOrEmpty(InsertedPairs))
                {
                    // Read pairs that match an already inserted pair are dropped, so ReadPairs
                    // ends up holding only pairs still to be inserted.
                    ReadPairs.RemoveAll(x => InsertedPairs.Any(i => ElementPairUtils.IsEqualOrSubOpening(x, i)));
                }
            }
        }

        /// <summary>
        /// Returns false when there is nothing to analyse, when GetModelData leaves no pairs, or
        /// when ShowLoggerFromReadHTML returns false; otherwise returns true. Order matters:
        /// GetModelData fills _itemsNotInModel and removes invalid pairs, then duplicates and
        /// foundation-hosted pairs are removed before the logger is shown. The pairs that could not
        /// be found are removed from _readPairs last, after the user has been told about them.
        /// </summary>
        public bool AnalyzeHtmlData()
        {
            if (!CollectionUtils.IsNullOrEmpty(this._readPairs))
            {
                GetModelData(ref this._readPairs);

                if (CollectionUtils.IsNullOrEmpty(this._readPairs))
                {
                    return false;
                }

                bool notSupportedHostElements = false;

                // The flag comes back true only when every remaining pair was hosted by an
                // unsupported foundation, and it is handed to the logger.
                CleanCutElementsFromDublicatesAndNotSupportedElements(this._readPairs, ref notSupportedHostElements);

                if (!CutOpeningLogUtility.ShowLoggerFromReadHTML(null, this._readPairs.Count, notSupportedHostElements, ConfigAppDomain.GetComponentName()))
                {
                    return false;
                }

                if (!CollectionUtils.IsNullOrEmptyIList(this._itemsNotInModel))
                {
                    // _readPairs still contains the not-found pairs at this point, because
                    // GetModelData records them without removing them. Equal counts therefore mean
                    // every remaining pair was missing.
                    if (this._itemsNotInModel.Count == this._readPairs.Count)
                    {
                        MessageBox.Show(CutOpeningMui.GetString("messageAllHtmlElementsMissing", "All HTML elements are missing in the open documents"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(CutOpeningMui.GetString("messageSomeElementsMissing", "Some elements are missing in the active documents"), this._itemsNotInModel.Count), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    //cut openings, which were not found in document
                    RemoveElements(this._readPairs, this._itemsNotInModel);

                    // Cleared so a later analysis on the same instance does not report or remove
                    // these pairs again.
                    this._itemsNotInModel = new List<ElementPair>();
                }

                // Entries come from the WriteLineIfNeeded calls made while GetModelData checked
                // each cutting element.
                if (FenteTia.Revit.Extentions.Common.LoggerByDataTable.HasEntries())
                {
                    CutOpeningLogUtility.ShowLogger(null, CutOpeningMui.GetString("messageExcludedElemenetsFoundReport", "{0} element(s) excluded from the report"), ConfigAppDomain.GetComponentName());
                }


                return true;
            }
            return false;
        }


        #endregion

        #region Compare Html readed Pairs with Revit model
        /// <summary>
        /// For each pair, a joined opening is expanded into its lowest-level sub-pairs, and each
        /// sub-pair's cutting element is resolved. The cached element is tried first, then GetPipe,
        /// then, for IFC pairs only, a match on IFC_GUID. Unresolved sub-pairs go to
        /// _itemsNotInModel. Unsupported or IFC cutting elements, and failed intersections, put the
        /// top-level pair into a removal list. Only those two lists are removed from the input at
        /// the end.
        /// </summary>
        public void GetModelData(ref List<ElementPair> elementPairsToAnalyze)
        {
            List<ElementPair> elementPairIntersectNotValid = new List<ElementPair>();
            List<ElementPair> elementPairNotSupportedHost = new List<ElementPair>();

            // Fetched at most once per call and only when some IFC pair needs it, because the
            // fetch covers every IFC element of the document.
            List<Element> ifcElements = null;

            foreach (ElementPair elementPair in elementPairsToAnalyze)
            {
                // Starts true, so pairs whose location curve is neither a Line nor handled as a
                // spline count as intersecting and are kept.
                bool hasIntersection = true;

                // Main Cutting Element - CuttingElement
                // Hosting Element      - HostElement

                if (elementPair != null)
                {
                    List<ElementPair> pairsToFill = new List<ElementPair> { elementPair };

                    // If GetLowestLevelOpenings returns nothing, the joined pair itself is
                    // processed as a single pair.
                    if (ElementPairUtils.IsOpeningJoined(elementPair)) //are any subpairs
                    {
                        var disctinctOpenings = ElementPairUtils.GetLowestLevelOpenings(elementPair);
                        if (!CollectionUtils.IsNullOrEmpty(disctinctOpenings))
                        {
                            pairsToFill = disctinctOpenings;
                        }
                    }

                    foreach (var elPair in pairsToFill)
                    {
                        Element cuttingElement = null;

                        if (elPair.CuttingElement.oElement != null)
                        {
                            cuttingElement = elPair.CuttingElement.oElement;
                        }
                        else
                        {
                            cuttingElement = DocManager.DocH.GetPipe(elPair);
                        }

                        if (cuttingElement == null && elPair.CuttingElement.IsIFCElement)
                        {
                            if (ifcElements == null)
                            {
                                ifcElements = DocManager.DocH.GetIfcElements();
                            }

                            try
                            {
                                // First throws when no element matches, or when the fetched list
                                // is null. The catch leaves cuttingElement null, so such a pair is
                                // recorded as not found.
                                cuttingElement = ifcElements.First(x => ParameterUtilsAc.GetParameterValueString(x, BuiltInParameter.IFC_GUID) == elPair.CuttingElement.IfcGuid);
                            }
                            catch { }
                        }


                        if (cuttingElement == null)
                        {
                            //cutting element not found
                            this._itemsNotInModel.Add(elPair);
                        }
                        else
                        {
                            // The top-level pair, not the sub-pair, is queued for removal, and
                            // continue skips the remaining checks for this sub-pair.
                            if (!CutOpening.Structural.Utils.ElementChecker.IsTypeSupported(cuttingElement))
                            {
                                //Element Category is not in supported category list, which contains only pipe or mechanical and duct or mechanical equipament and structural framing
                                elementPairNotSupportedHost.Add(elementPair);

                                CutOpeningLogUtility.WriteLineIfNeeded(ExcludeReason.NotSupportedCuttingElement, cuttingElement);

                                continue;
                            }

                            //backup assign
                            if (elPair.CuttingElement.oElement == null)
                            {
                                // Caching the resolved element matters because
                                // AddData4LocationCurveLine and the spline handler read
                                // CuttingElement.oElement directly.
                                elPair.CuttingElement.oElement = cuttingElement;
                            }

                            // The GUID is overwritten with the resolved element's UniqueId, so
                            // later comparisons by GUID use the model's current identity.
                            elPair.CuttingElement.GUID = cuttingElement.UniqueId;

                            //cutting element found
                            if (ElementPairUtils.IsElementIFCElement(cuttingElement, elPair))
                            {
                                CutOpeningLogUtility.WriteLineIfNeeded(ExcludeReason.NotSupportedCuttingElement, cuttingElement);
                                //exclude ifc elements

                                elementPairNotSupportedHost.Add(elementPair);

                                continue;
                            }

                            // Insulation thickness is recorded for every supported cutting element
                            // before any geometry check, including those that later fail the
                            // intersection test.
                            elPair.CuttingElement.InsulationThickness = MepCurveUtils.GetInsullationThickness(cuttingElement);

                            // Starts as NotExcluded and is changed only by CheckIntersections, so
                            // pairs that take the spline branch log NotExcluded.
                            var exportExclusionReason = ExcludeReason.NotExcluded;

                            if (!elPair.CuttingElement.IsIFCElement)
                            {
                                // For model elements, a straight location line gets transformed
                                // data plus an intersection check. A HermiteSpline only gets
                                // flex-duct data and no intersection check, and other curve types
                                // get no geometry at all.
                                Autodesk.Revit.DB.Curve cuttingElementLocationCurcveCuve = CutDocumentManager.GetLocationCurveCurve(cuttingElement);

                                if (cuttingElementLocationCurcveCuve is Autodesk.Revit.DB.Line)
                                {
                                    AddData4LocationCurveLine((Autodesk.Revit.DB.Line)cuttingElementLocationCurcveCuve, elPair);

                                    hasIntersection = CheckIntersections(elPair, ref exportExclusionReason);

                                    if (hasIntersection)
                                    {
                                        ElementPairUtils.FillDimmensionsAndElementForm(elPair);
                                    }

                                    CutOpeningLogUtility.WriteLineIfNeeded(exportExclusionReason, cuttingElement);
                                }
                                else if (cuttingElementLocationCurcveCuve is HermiteSpline)
                                {
                                    HermiteSpline hs = cuttingElementLocationCurcveCuve as HermiteSpline;

                                    AddData4LocationCurveHermiteSpline(hs, elPair);
                                }
                            }
                            else
                            {
                                // IFC pairs have no usable location curve here, so a line is built
                                // from the stored LocationPoints; if that does not yield a Line,
                                // the pair is left untouched.
                                if (elPair.CuttingElement.IFCElementData.LocationPoints.ToLinePositiveZ() is Line ifcLine)
                                {
                                    AddData4LocationCurveLine(ifcLine, elPair);

                                    hasIntersection = CheckIntersections(elPair, ref exportExclusionReason);

                                    if (hasIntersection)
                                    {
                                        ElementPairUtils.FillDimmensionsAndElementForm(elPair);
                                    }

                                    CutOpeningLogUtility.WriteLineIfNeeded(exportExclusionReason, cuttingElement);
                                }
                            }

                            if (!hasIntersection)
                            {
                                //exclude intersection problems (parallel into wall) elements
                                elementPairIntersectNotValid.Add(elementPair);
                            }
                        }
                    }
                }
                else
                {
                    //not valid pair - he is a gost for our application
                    elementPairNotSupportedHost.Add(elementPair);
                }
            }

            //exclude intersection problems (parallel into wall) elements
            RemoveElements(elementPairsToAnalyze, elementPairIntersectNotValid);

            //exclude not valid Host elements, there was "not groupable" Host elements before, which are only a warning to the user
            RemoveElements(elementPairsToAnalyze, elementPairNotSupportedHost);
        }

        /// <summary>
        /// Analyze _readpairs for report with colums "Status" and "Error" Flag
        /// </summary>
        public void AnalyzeHtmlDataForReport(
            ref List<ElementPair> notFoundElements,
            ref List<ElementPair> notSupportedElements,
            ref List<ElementPair> notSupportedIntersection,
            ref List<ElementPair> intersectionNotFound)
        {
            // Unlike AnalyzeHtmlData, this classifies pairs for a report instead of dropping them.
            // Each problem pair gets an ExcludeCategory and ExcludeReason and is added to one of
            // the four lists, which must be non-null because Add is called on them. Duplicates are
            // cleaned afterwards.
            if (!CollectionUtils.IsNullOrEmpty(this._readPairs))
            {
                GetModelDataForReport(ref this._readPairs, ref notFoundElements, ref notSupportedElements, ref notSupportedIntersection, ref intersectionNotFound);

                CleanDublicates(this._readPairs);
            }
        }

        /// <summary>
        /// Follows the same resolution steps as GetModelData but also resolves the host. Missing
        /// hosts, FaceWall hosts and foundation hosts that are not Floors are each classified with
        /// their own reason. Only straight lines and flex-duct splines get geometry, and in free
        /// mode pairs that don't fully intersect are excluded. Only null pairs are removed from the
        /// input; every other pair stays, carrying its exclusion flags.
        /// </summary>
        public void GetModelDataForReport(
            ref List<ElementPair> elementPairsToAnalyze,
            ref List<ElementPair> notFoundElements,
            ref List<ElementPair> notSupportedElements,
            ref List<ElementPair> notSupportedIntersection,
            ref List<ElementPair> intersectionNotFound)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(elementPairsToAnalyze))
            {
                List<ElementPair> pairsToFilter = new List<ElementPair>();

                List<Element> ifcElements = null;

                foreach (ElementPair elementPair in elementPairsToAnalyze)
                {
                    if (elementPair != null)
                    {
                        List<ElementPair> pairsToFill = new List<ElementPair> { elementPair };

                        if (ElementPairUtils.IsOpeningJoined(elementPair)) //are any subpairs
                        {
                            var disctinctOpenings = ElementPairUtils.GetLowestLevelOpenings(elementPair);
                            if (!CollectionUtils.IsNullOrEmpty(disctinctOpenings))
                            {
                                pairsToFill = disctinctOpenings;
                            }
                        }

                        foreach (var elPair in pairsToFill)
                        {
                            Element cuttingElement = null;

                            if (elPair.CuttingElement.oElement != null)
                            {
                                cuttingElement = elPair.CuttingElement.oElement;
                            }
                            else
                            {
                                cuttingElement = DocManager.DocH.GetPipe(elPair);
                            }

                            if (cuttingElement == null && elPair.CuttingElement.IsIFCElement)
                            {
                                // Re-fetched whenever the cached list is empty, so with no IFC
                                // elements in the document every IFC pair triggers another fetch.
                                if (CollectionUtils.IsNullOrEmptyIList(ifcElements))
                                {
                                    ifcElements = DocManager.DocH.GetIfcElements();
                                }

                                try
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(ifcElements))
                                    {
                                        // FirstOrDefault returns null on no match, so an IFC pair
                                        // without a matching element is classified as
                                        // CuttingElementNotFound.
                                        cuttingElement = ifcElements.FirstOrDefault(x => ParameterUtilsAc.GetParameterValueString(x, BuiltInParameter.IFC_GUID) == elPair.CuttingElement.IfcGuid);
                                    }
                                }
                                catch { }
                            }

                            if (cuttingElement == null)
                            {
                                //cutting element not found
                                elPair.ExcludeCategory = ExcludeCategory.NotFoundInModel;
                                elPair.ExcludeReason = ExcludeReason.CuttingElementNotFound;

                                notFoundElements.Add(elPair);
                            }
                            else
                            {
                                if (!CutOpening.Structural.Utils.ElementChecker.IsTypeSupported(cuttingElement))
                                {
                                    //Element Category is not in supported category list, which contains only pipe or mechanical and duct or mechanical equipament and structural framing
                                    elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                                    elPair.ExcludeReason = ExcludeReason.NotSupportedCuttingElement;

                                    notSupportedElements.Add(elPair);

                                    continue;
                                }

                                //backup assign
                                if (elPair.CuttingElement.oElement == null)
                                {
                                    elPair.CuttingElement.oElement = cuttingElement;
                                }

                                elPair.CuttingElement.GUID = cuttingElement.UniqueId;

                                //cutting element found
                                if (ElementPairUtils.IsElementIFCElement(cuttingElement, elPair))
                                {
                                    //exclude ifc elements
                                    elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                                    elPair.ExcludeReason = ExcludeReason.NotSupportedCuttingElement;

                                    notSupportedElements.Add(elPair);
                                }
                                else
                                {
                                    // Each of the following host branches classifies the pair and
                                    // stops further checks for it; only the final else does
                                    // geometry.
                                    Element host = DocManager.DocH.GetHost(elPair);

                                    if (host == null)
                                    {
                                        //host not found
                                        ElementPairUtils.FillInsulationThicness(elPair, cuttingElement);

                                        elPair.ExcludeCategory = ExcludeCategory.NotFoundInModel;
                                        elPair.ExcludeReason = ExcludeReason.HostElementNotFound;

                                        notFoundElements.Add(elPair);
                                    }
                                    else if (host is FaceWall)
                                    {
                                        ElementPairUtils.FillInsulationThicness(elPair, cuttingElement);

                                        elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                                        elPair.ExcludeReason = ExcludeReason.HostIsFaceWall;

                                        notSupportedElements.Add(elPair);
                                    }
                                    else if (host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFoundation && !(host is Floor))
                                    {
                                        ElementPairUtils.FillInsulationThicness(elPair, cuttingElement);

                                        elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                                        elPair.ExcludeReason = ExcludeReason.NotSupportedHost;

                                        notSupportedElements.Add(elPair);
                                    }
                                    else
                                    {
                                        elPair.CuttingElement.InsulationThickness = MepCurveUtils.GetInsullationThickness(cuttingElement);

                                        if (!elPair.CuttingElement.IsIFCElement)
                                        {
                                            Autodesk.Revit.DB.Curve cuttingElementLocationCurcveCuve = CutDocumentManager.GetLocationCurveCurve(cuttingElement);

                                            if (cuttingElementLocationCurcveCuve is Autodesk.Revit.DB.Line)
                                            {
                                                AddData4LocationCurveLine(cuttingElementLocationCurcveCuve as Autodesk.Revit.DB.Line, elPair);

                                                if (CheckIntersectionForElementPair(elPair, host, ref notSupportedIntersection, ref intersectionNotFound))
                                                {
                                                    ElementPairUtils.FillDimmensionsAndElementForm(elPair);
                                                }
                                            }
                                            else if (cuttingElementLocationCurcveCuve is HermiteSpline)
                                            {
                                                // Only flexible ducts are accepted on the spline
                                                // path; any other element with a HermiteSpline
                                                // location is excluded as a not-supported cutting
                                                // element.
                                                if (elPair.CuttingElement.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexDuctCurves)
                                                {
                                                    HermiteSpline hs = cuttingElementLocationCurcveCuve as HermiteSpline;

                                                    AddData4LocationCurveHermiteSpline(hs, elPair);
                                                }
                                                else
                                                {
                                                    elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                                                    elPair.ExcludeReason = ExcludeReason.NotSupportedCuttingElement;

                                                    notSupportedElements.Add(elPair);
                                                }
                                            }

                                            // Applies only to pairs not already excluded, so one
                                            // pair never lands in two lists through this check.
                                            // FullIntersect is set false by
                                            // CheckIntersectionForElementPair when the line had to
                                            // be lengthened, or when the column outer points lie
                                            // off the line.
                                            if (GlobalParametersOpenings.IsFree && elPair.ExcludeCategory == ExcludeCategory.None && !elPair.FullIntersect)
                                            {
                                                elPair.ExcludeCategory = ExcludeCategory.NotSupportedIntersectionFree;
                                                elPair.ExcludeReason = ExcludeReason.NotFullIntersection;

                                                notSupportedElements.Add(elPair);
                                            }
                                        }
                                        else
                                        {
                                            if (elPair.CuttingElement.IFCElementData.LocationPoints.ToLinePositiveZ() is Line ifcLine)
                                            {
                                                AddData4LocationCurveLine(ifcLine, elPair);

                                                if (CheckIntersectionForElementPair(elPair, host, ref notSupportedIntersection, ref intersectionNotFound))
                                                {
                                                    ElementPairUtils.FillDimmensionsAndElementForm(elPair);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //not valid pair - he is a gost for our application
                        pairsToFilter.Add(elementPair);
                    }
                }

                //exclude intersection problems (parallel into wall) elements
                RemoveElements(elementPairsToAnalyze, pairsToFilter);
            }
        }
        #endregion

        /// <summary>
        /// Removes entries from the field directly, so the change is visible through ReadPairs.
        /// </summary>
        public void RemoveElementsFromReadPairs(List<ElementPair> deletePairs)
        {
            RemoveElements(this._readPairs, deletePairs);
        }

        /// <summary>
        /// Each delete entry removes at most one match through List.Remove. Example: list [A,B,A]
        /// with deletes [A] becomes [B,A]. Null deletes are skipped, empty or null inputs do
        /// nothing, and exceptions are ignored.
        /// </summary>
        public void RemoveElements(List<ElementPair> elementPairs, List<ElementPair> deletePairs)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(elementPairs) && !CollectionUtils.IsNullOrEmptyIList(deletePairs))
                {
                    foreach (ElementPair elPair in deletePairs)
                    {
                        if (elPair != null)
                        {
                            elementPairs.Remove(elPair);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the cutting line in the coordinates the pair works in. Both endpoints are first
        /// mapped by the inverse of the host's link transform, then by the cutting element's link
        /// transform. Example: host link offset (10,0,0), cutting link offset (0,5,0), point
        /// (12,1,0) becomes (2,1,0) and then (2,6,0). Width and height vectors are computed and
        /// pass through the same two transforms with OfVector, which ignores translation.
        /// </summary>
        public void AddData4LocationCurveLine(Autodesk.Revit.DB.Line oLine, ElementPair oElementPair)
        {
            Transform thisTransform = null;
            Transform linkedTransform = null;

            XYZ _p0 = LineUtils.GetEndPoint(oLine, 0);
            XYZ _p1 = LineUtils.GetEndPoint(oLine, 1);

            if (DocManager.DocH.CurrentProjectDocument is Document)
            {
                Autodesk.Revit.DB.Instance linkedInstance = null;
                // Requires the cutting element's document to have a non-blank title, because the
                // link is matched by title. Without one, neither transform is found and the points
                // stay as given.
                if (DocManager.DocH.AllDocumentsInfo != null && oElementPair.CuttingElement.oElement.Document != null && !string.IsNullOrWhiteSpace(oElementPair.CuttingElement.oElement.Document.Title))
                {
                    // Resolved once before the loop, because each document entry is compared
                    // against the host's document.
                    Element hostElement = DocManager.DocH.GetHost(oElementPair);
                    foreach (DocumentInfo currentDocInfo in DocManager.DocH.AllDocumentsInfo)
                    {
                        if (oElementPair.HostElement != null && !String.IsNullOrEmpty(oElementPair.HostElement.RvtFileName) &&
                            currentDocInfo.Doc != null && thisTransform == null && currentDocInfo.LinkDocInst != null &&
                            hostElement != null && hostElement.Document.Equals(currentDocInfo.Doc))
                        {
                            // Only the first link whose document holds the host sets this
                            // transform. The thisTransform == null guard stops later documents
                            // from overwriting it.
                            thisTransform = currentDocInfo.LinkDocInst.GetTransform();
                        }

                        // The title match ignores case. The break stops the scan, so the host
                        // transform is picked up only from entries up to and including the cutting
                        // element's document.
                        if (currentDocInfo.LinkDocInst != null && oElementPair.CuttingElement.oElement.Document.Title.ToLower() == currentDocInfo.DocTitle.ToLower())
                        {
                            linkedInstance = currentDocInfo.LinkDocInst;
                            break;
                        }
                    }
                }

                if (linkedInstance is Autodesk.Revit.DB.Instance)
                {
                    Transform tempTransform = linkedInstance.GetTransform();

                    // A link transform without an Origin is ignored, leaving the points in the
                    // host-mapped coordinates.
                    if (tempTransform != null && tempTransform.Origin != null)
                    {
                        linkedTransform = tempTransform;
                    }
                }
            }

            if (!(thisTransform is null))
            {
                _p0 = thisTransform.Inverse.OfPoint(_p0);
                _p1 = thisTransform.Inverse.OfPoint(_p1);
            }

            if (!(linkedTransform is null))
            {
                _p0 = linkedTransform.OfPoint(_p0);
                _p1 = linkedTransform.OfPoint(_p1);
            }

            oElementPair.CuttingElement.LocationLine = new LinePoints(_p0, _p1);

            //LET US PUTT WH -VECTORS Inserting WITH MepCurveWidthHeightVectors

            MepCurveWHVectors mepCurveWidthHeightVectors = null;

            // MEP curves start with vectors based on their positive direction; floor, ceiling and
            // roof hosts replace them with start-connector vectors when both of those vectors
            // exist.
            if (oElementPair.CuttingElement.oElement != null && oElementPair.CuttingElement.oElement is MEPCurve)
            {
                mepCurveWidthHeightVectors = MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection((MEPCurve)oElementPair.CuttingElement.oElement);

                // A null host element or category throws here, and the catch keeps the
                // positive-direction vectors.
                try
                {
                    if (oElementPair.HostElement.oElement is CeilingAndFloor ||
                        oElementPair.HostElement.oElement is Floor ||
                        oElementPair.HostElement.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Ceilings ||
                        oElementPair.HostElement.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs)
                    {
                        MepCurveWHVectors mepCurveWhvectors = MepCurveWidthHeightVectors.GetMepCurveWHVectorsByConnectorOnStartPoint(oElementPair.CuttingElement.oElement as MEPCurve);

                        if (mepCurveWhvectors != null && mepCurveWhvectors.WidthVector != null && mepCurveWhvectors.HeigthVector != null)
                        {
                            mepCurveWidthHeightVectors = mepCurveWhvectors;
                        }
                    }
                }
                catch { }
            }
            else
            {
                // For beams, the height is the beam's Z vector and the width is the normalised
                // cross product with the line direction, which is perpendicular to both.
                if (oElementPair.CuttingElement.oElement != null && oElementPair.CuttingElement.ElementCategory == ElementCategory.Beam)
                {
                    XYZ beamVector = BeamUtils.GetVectorByZ(oElementPair.CuttingElement.oElement);

                    XYZ cross = VectorUtils.GetCrossProduct(beamVector, oLine.Direction);

                    mepCurveWidthHeightVectors = new MepCurveWHVectors(cross.Normalize(), beamVector);
                }
            }

            // Nothing is written to WidthVector or HeightVector unless both vectors exist, so
            // pairs of other element kinds keep earlier values.
            if (mepCurveWidthHeightVectors != null && mepCurveWidthHeightVectors.WidthVector != null && mepCurveWidthHeightVectors.HeigthVector != null)
            {
                if (!(thisTransform is null))
                {
                    mepCurveWidthHeightVectors.WidthVector = thisTransform.Inverse.OfVector(mepCurveWidthHeightVectors.WidthVector);
                    mepCurveWidthHeightVectors.HeigthVector = thisTransform.Inverse.OfVector(mepCurveWidthHeightVectors.HeigthVector);
                }

                if (!(linkedTransform is null))
                {
                    mepCurveWidthHeightVectors.WidthVector = linkedTransform.OfVector(mepCurveWidthHeightVectors.WidthVector);
                    mepCurveWidthHeightVectors.HeigthVector = linkedTransform.OfVector(mepCurveWidthHeightVectors.HeigthVector);
                }

                oElementPair.WidthVector = new XYZPoint(mepCurveWidthHeightVectors.WidthVector);
                oElementPair.HeightVector = new XYZPoint(mepCurveWidthHeightVectors.HeigthVector);
            }
            //End - calculating vectors
        }

        /// <summary>
        /// Acts only on flexible ducts. It stores the spline and category, then sets dimensions
        /// with source Device. When an outer diameter is found, the shape becomes Circle with
        /// dimensions (d,0,0). Otherwise the diameter, width and height parameters are read, and
        /// only when all three are present does the shape become Rectangle with those values. If
        /// any of them is missing, ElementForm and Dimentions stay unchanged.
        /// </summary>
        private void AddData4LocationCurveHermiteSpline(HermiteSpline oHermiteSpline, ElementPair oElementPair)
        {
            const BuiltInParameter flexCurveDiameterParameter = (BuiltInParameter)(-1114102);
            const BuiltInParameter flexCurveWidthParameter = (BuiltInParameter)(-1114101);
            const BuiltInParameter flexCurveHeightParameter = (BuiltInParameter)(-1114118);

            if (oElementPair.CuttingElement.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexDuctCurves)
            {
                oElementPair.CuttingElement.HermiteSpline = new HermiteSplineLine(oHermiteSpline);

                if (oElementPair.CuttingElement.oElement.Category is Category)
                {
                    oElementPair.CuttingElement.Category = new CategoryInfo(oElementPair.CuttingElement.oElement);
                }

                double? dVal = MepCurveUtils.GetPipeOuterDiameter(oElementPair.CuttingElement.oElement);

                //Update with Width and Height
                if (!dVal.HasValue)
                {
                    // The as double? casts give null when a parameter is absent or not a double,
                    // and that null makes the following all-three check fail.
                    dVal = ParameterUtilsAc.GetParameterValue(oElementPair.CuttingElement.oElement, flexCurveDiameterParameter) as double?;
                    double? dWidth = ParameterUtilsAc.GetParameterValue(oElementPair.CuttingElement.oElement, flexCurveWidthParameter) as double?;
                    double? dHeight = ParameterUtilsAc.GetParameterValue(oElementPair.CuttingElement.oElement, flexCurveHeightParameter) as double?;

                    //Update Width and Height
                    if (dVal != null && dWidth != null && dHeight != null)
                    {
                        if (oElementPair.ElementForm == OpeningShape.Circle)
                        {
                            oElementPair.ElementForm = OpeningShape.Rectangle;
                        }
                        // Initial values from: oElementPair.Dimentions.DimensionsFor_WidthHeighLength/Diameter_Device
                        oElementPair.Dimentions = new DimensionsInfo(dVal, dWidth, dHeight, DimensionsSource.Device);
                    }
                }
                else
                {
                    if (oElementPair.ElementForm == OpeningShape.Rectangle)
                    {
                        oElementPair.ElementForm = OpeningShape.Circle;
                    }
                    // Initial values from: oElementPair.Dimentions.DimensionsFor_WidthHeighLength/Diameter_Device
                    oElementPair.Dimentions = new DimensionsInfo(dVal, 0, 0, DimensionsSource.Device);
                }
            }
        }

        /// <summary>
        /// Returns false with a reason in these cases: a horizontal host whose cutting line is not
        /// vertical, a FaceWall host, or a line parallel to the host's location curve within 0.1.
        /// For column categories it also fails on a colinear line, on outer intersections that
        /// aren't exactly two points and two faces, and on a non-planar outer face. Other hosts
        /// fail when any intersection face is non-planar. A single-point hit on a non-column host
        /// first triggers a retry with a lengthened line.
        /// </summary>
        private bool CheckIntersections(ElementPair oElementPair, ref ExcludeReason excludeReason)
        {
            bool hasIntersection = true;

            List<Face> PlanarFaceOfIntersection = null;

            XYZ p0 = oElementPair.CuttingElement.LocationLine.P0.XYZ;
            XYZ p1 = oElementPair.CuttingElement.LocationLine.P1.XYZ;

            var cuttingElementLocationLine = LineUtils.NewLine(p0, p1, true);

            Element host = DocManager.DocH.GetHost(oElementPair);

            if (host != null)
            {
                if (CutOpening.Structural.Utils.ElementChecker.IsHostHorizontalCategory(host) && VectorUtils.IsVertical(VectorUtils.GetVectorOfCurve(cuttingElementLocationLine)) == false)
                {
                    excludeReason = ExcludeReason.IntersectingHorizontalHostNotVertical;

                    return false;
                }

                // Computed before the FaceWall test but only used after it, so a FaceWall host is
                // reported as FaceWall even when the line is also parallel.
                hasIntersection = !CurveUtils.AreParallel(cuttingElementLocationLine, LocationUtils.GetLocationCurveCurve(host), 0.1);

                if (host is FaceWall)
                {
                    excludeReason = ExcludeReason.HostIsFaceWall;

                    return false;
                }
                else
                {
                    if (!hasIntersection)
                    {
                        excludeReason = ExcludeReason.ParallelToLocationLine;

                        return false;
                    }
                    else
                    {
                        // Fills PlanarFaceOfIntersection, which the ruled-face test further down
                        // reads.
                        List<XYZ> thePoints = FindIntersectionsMethod(cuttingElementLocationLine, host, ref PlanarFaceOfIntersection, DocManager.DocH.UiApp);

                        //determine if the element has one intersection and try to make a new intersection if the cutting element line is too small (than the host wich has intersection results into 1 point)
                        if (!GlobalParametersOpenings.PredefinedColumnCategoriesToCut().Contains(host.Category.Id.IntOrLong()) && thePoints != null && thePoints.Count == 1)
                        {
                            // A single hit usually means the line ends inside the host. The retry
                            // lengthens it by 100 at each end; if that gives two hits, their
                            // distance plus 2 becomes the lengthening applied to the original
                            // endpoints. Example: hits 0.8 apart give 2.8. If the retry does not
                            // give two hits, the following checks use the points lengthened by
                            // 100, but LocationLine keeps the original ones.
                            LineUtils.LengthenLine(ref p0, ref p1, 100, 100);

                            cuttingElementLocationLine = LineUtils.NewLine(p0, p1, true);

                            thePoints = FindIntersectionsMethod(cuttingElementLocationLine, host, ref PlanarFaceOfIntersection, DocManager.DocH.UiApp);

                            if (thePoints != null && thePoints.Count == 2) //we have sucess
                            {
                                var firstPoint = thePoints[0];
                                var secondPoint = thePoints[1];

                                double distance = firstPoint.DistanceTo(secondPoint) + 2; //this is the exact host intersection length + 2 for safety

                                p0 = oElementPair.CuttingElement.LocationLine.P0.XYZ;
                                p1 = oElementPair.CuttingElement.LocationLine.P1.XYZ;

                                LineUtils.LengthenLine(ref p0, ref p1, distance, distance); //lengthen the cutting element to have two intersections with the host

                                // Writing the lengthened points back means later geometry, such as
                                // dimension filling, works with the line that crosses the whole
                                // host. FullIntersect false records that the original line did not
                                // cross it.
                                oElementPair.CuttingElement.LocationLine.P0 = new XYZPoint(p0);
                                oElementPair.CuttingElement.LocationLine.P1 = new XYZPoint(p1);

                                oElementPair.FullIntersect = false;
                            }
                        }

                        try
                        {
                            // Built from p0 and p1 after any lengthening, so the column checks see
                            // the same line that was stored.
                            Line currentLocationLine = LineUtils.NewLine(p0, p1, true);

                            if (GlobalParametersOpenings.PredefinedColumnCategoriesToCut().Contains(host.Category.Id.IntOrLong()))
                            {
                                if (BeamUtils.CheckLocationLineColinearityWithBeamLocationLine(currentLocationLine, host))
                                {
                                    excludeReason = ExcludeReason.ParallelToLocationLine;

                                    return false;
                                }

                                List<XYZ> outerPoints = new List<XYZ>();
                                List<Tuple<Face, Transform>> outerFaces = new List<Tuple<Face, Transform>>();
                                List<PointAndFace> pointsAndFaces = null;

                                // Exactly two outer points and two outer faces are required. A
                                // non-planar outer face is rejected as cylindrical, whatever its
                                // actual face type.
                                GetOuterIntersectionDataFromBeamByColumn(DocManager.DocH.UiApp, host, currentLocationLine, ref outerPoints, ref outerFaces, ref pointsAndFaces);

                                if (outerPoints != null && outerPoints.Count == 2 && outerFaces != null && outerFaces.Count == 2)
                                {
                                    foreach (Tuple<Face, Transform> outerFace in outerFaces)
                                    {
                                        if (outerFace.Item1 != null && !(outerFace.Item1 is PlanarFace))
                                        {
                                            excludeReason = ExcludeReason.IntersectingCylindrical;

                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    excludeReason = ExcludeReason.IntersectionNotFoundForLocationLine;

                                    return false;
                                }
                            }
                            else if (host is Wall)
                            {
                                List<XYZ> wallPoints = FindIntersectionsMethod(cuttingElementLocationLine, host, ref PlanarFaceOfIntersection, DocManager.DocH.UiApp);

                                if (wallPoints == null || wallPoints.Count == 0 || wallPoints.Count == 1)
                                {
                                    // For walls with fewer than two hits, a plane-based search
                                    // refills PlanarFaceOfIntersection from the current endpoints,
                                    // so the face test below checks those faces.
                                    FindIntersectionDataByPlanes(host, ref PlanarFaceOfIntersection, LineUtils.NewLine(p0, p1, true), ref wallPoints);
                                }
                            }

                            try
                            {
                                if (!GlobalParametersOpenings.PredefinedColumnCategoriesToCut().Contains(host.Category.Id.IntOrLong()) &&
                                    PlanarFaceOfIntersection != null && PlanarFaceOfIntersection.Count > 0)
                                {
                                    // Any non-planar face is reported as IntersectingRuledFace,
                                    // without distinguishing cylindrical faces as the report
                                    // variant does.
                                    if (PlanarFaceOfIntersection.Any(x => !(x is PlanarFace)))
                                    {
                                        excludeReason = ExcludeReason.IntersectingRuledFace;

                                        return false;
                                    }
                                }
                            }
                            catch { }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                excludeReason = ExcludeReason.NotSupportedHost;
            }

            return hasIntersection;
        }

        /// <summary>
        /// Report-side counterpart of CheckIntersections: it gets the host from the caller, and
        /// every failure both sets ExcludeCategory and ExcludeReason and adds the pair to one of
        /// the two lists. Null inputs return false without adding the pair anywhere. A true result
        /// means two or more intersection points and only planar intersection faces.
        /// </summary>
        private bool CheckIntersectionForElementPair(ElementPair oElementPair, Element host, ref List<ElementPair> notSupportedIntersection, ref List<ElementPair> intersectionNotFound)
        {
            if (oElementPair != null && oElementPair.CuttingElement != null && host != null)
            {
                List<Face> rawPlanarFaceOfIntersection = new List<Face>();

                List<XYZ> planarFaceIntersectionPoints = new List<XYZ>();

                XYZ p0 = oElementPair.CuttingElement.LocationLine.P0.XYZ;
                XYZ p1 = oElementPair.CuttingElement.LocationLine.P1.XYZ;

                Autodesk.Revit.DB.Line cuttingElementLocationLine = LineUtils.NewLine(p0, p1, true);

                if (CutOpening.Structural.Utils.ElementChecker.IsHostHorizontalCategory(host) && VectorUtils.IsVertical(VectorUtils.GetVectorOfCurve(cuttingElementLocationLine)) == false)
                {
                    oElementPair.ExcludeCategory = ExcludeCategory.NotSupportedIntersection;
                    oElementPair.ExcludeReason = ExcludeReason.IntersectingHorizontalHostNotVertical;

                    notSupportedIntersection.Add(oElementPair);

                    return false;
                }

                // Parallelism with the host's location curve (tolerance 0.1) and colinearity with
                // a column-category host are reported with the same ParallelToLocationLine reason.
                if (CurveUtils.AreParallel(cuttingElementLocationLine, LocationUtils.GetLocationCurveCurve(host), 0.1) ||
                   (GlobalParametersOpenings.PredefinedColumnCategoriesToCut().Contains(host.Category.Id.IntOrLong()) && BeamUtils.CheckLocationLineColinearityWithBeamLocationLine(cuttingElementLocationLine, host)))
                {
                    oElementPair.ExcludeCategory = ExcludeCategory.NotSupportedIntersection;
                    oElementPair.ExcludeReason = ExcludeReason.ParallelToLocationLine;

                    notSupportedIntersection.Add(oElementPair);

                    return false;
                }
                else
                {
                    if (GlobalParametersOpenings.PredefinedColumnCategoriesToCut().Contains(host.Category.Id.IntOrLong()))
                    {
                        List<Tuple<Face, Transform>> outerIntersectionList = new List<Tuple<Face, Transform>>();
                        List<PointAndFace> pointsAndFaces = null;

                        GetOuterIntersectionDataFromBeamByColumn(
                            DocManager.DocH.UiApp,
                            host,
                            cuttingElementLocationLine,
                            ref planarFaceIntersectionPoints,
                            ref outerIntersectionList,
                            ref pointsAndFaces);

                        if (planarFaceIntersectionPoints != null && planarFaceIntersectionPoints.Count == 2 &&
                            outerIntersectionList != null && outerIntersectionList.Count == 2
                            )
                        {
                            outerIntersectionList.ForEach(x => rawPlanarFaceOfIntersection.Add(x.Item1));

                            //Outer points have been found - we do not need to take entire Location Line, but only between outer points
                            if (!CurveUtils.IsOnCurve(cuttingElementLocationLine, planarFaceIntersectionPoints[0], 0.001) || !CurveUtils.IsOnCurve(cuttingElementLocationLine, planarFaceIntersectionPoints[1], 0.001))
                            {
                                oElementPair.FullIntersect = false;
                            }
                        }
                    }
                    else
                    {
                        planarFaceIntersectionPoints = FindIntersectionsMethod(cuttingElementLocationLine, host, ref rawPlanarFaceOfIntersection, DocManager.DocH.UiApp);


                        if ((planarFaceIntersectionPoints == null || planarFaceIntersectionPoints.Count == 0 || planarFaceIntersectionPoints.Count == 1))
                        {
                            // Fewer than two hits means the line does not cross the host, so it is
                            // lengthened at both ends by twice the host thickness, or by 1 when
                            // the thickness is zero, and intersected by planes. Example: thickness
                            // 0.5 gives 1.0 at each end. FullIntersect is cleared even when this
                            // second search also fails.
                            double extensionLenght = HostObjectUtilities.GetHostThickness(oElementPair.HostElement.oElement) * 2;

                            if (DoubleUtilities.IsDoublesEqual(0, extensionLenght))
                            {
                                extensionLenght = 1;
                            }

                            FindIntersectionDataByPlanes(host, ref rawPlanarFaceOfIntersection, LineUtils.LengthenLine(LineUtils.NewLine(p0, p1, true), extensionLenght, extensionLenght), ref planarFaceIntersectionPoints);

                            oElementPair.FullIntersect = false;
                        }
                    }

                    if (planarFaceIntersectionPoints == null || planarFaceIntersectionPoints.Count == 0 || planarFaceIntersectionPoints.Count == 1)
                    {
                        oElementPair.ExcludeCategory = ExcludeCategory.NotSupportedIntersection;
                        oElementPair.ExcludeReason = ExcludeReason.IntersectionNotFoundForLocationLine;

                        intersectionNotFound.Add(oElementPair);

                        return false;
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(rawPlanarFaceOfIntersection))
                    {
                        foreach (Face faceI in rawPlanarFaceOfIntersection)
                        {
                            if (faceI != null && !(faceI is PlanarFace))
                            {
                                // The category is set for any non-planar face, but only
                                // cylindrical and ruled faces change the reason; other face types
                                // keep whatever reason the pair already had.
                                oElementPair.ExcludeCategory = ExcludeCategory.NotSupportedIntersection;

                                if (faceI is CylindricalFace)
                                {
                                    oElementPair.ExcludeReason = ExcludeReason.IntersectingCylindrical;
                                }
                                else if (faceI is RuledFace)
                                {
                                    oElementPair.ExcludeReason = ExcludeReason.IntersectingRuledFace;
                                }

                                notSupportedIntersection.Add(oElementPair);

                                return false;
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs CleanDublicates first. It then removes pairs whose host is a structural foundation
        /// other than a Floor. The flag is set only when every remaining pair had such a host.
        /// Example: 3 pairs, all on foundation blocks, sets the flag and empties the list. With 1
        /// of 3, the flag stays false and 2 pairs remain.
        /// </summary>
        public void CleanCutElementsFromDublicatesAndNotSupportedElements(List<ElementPair> elementPairsForCheck, ref bool notSupportedHostElements)
        {
            CleanDublicates(elementPairsForCheck);

            List<ElementPair> elementPairsNotSupportedHost = new List<ElementPair>();

            foreach (ElementPair elPairTemp in elementPairsForCheck)
            {
                Element tempHost = DocManager.DocH.GetHost(elPairTemp);

                try
                {
                    if (tempHost != null && tempHost.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFoundation && !(tempHost is Floor))
                    {
                        elementPairsNotSupportedHost.Add(elPairTemp);
                    }
                }
                catch { }
            }

            if (elementPairsNotSupportedHost.Count != 0 && elementPairsForCheck.Count != 0 && elementPairsNotSupportedHost.Count == elementPairsForCheck.Count)
            {
                notSupportedHostElements = true;
            }

            RemoveElements(elementPairsForCheck, elementPairsNotSupportedHost);
        }

        /// <summary>
        /// Removes all Pairs, where Cutting Element id is dublicated and same Host id, but is a different Pair ERROR FIX
        /// </summary>
        /// <param name="elementPairsForCheck"></param>
        private void CleanDublicates(List<ElementPair> elementPairsForCheck)
        {
            // The first pair seen for each cutting-element and host Id combination is kept; later
            // pairs with the same combination are removed. Example: (C1,H1), (C1,H2), (C1,H1)
            // loses only the third. If any pair throws, for instance a null pair, the catch skips
            // the final removal and the list is left unchanged.
            try
            {
                //# Cleaning Dublicates #

                Dictionary<long, List<long>> hostIdsByCuttingElementId = new Dictionary<long, List<long>>();

                List<ElementPair> elementPairsToRemove = new List<ElementPair>();

                foreach (ElementPair elPair in elementPairsForCheck)
                {
                    if (!hostIdsByCuttingElementId.ContainsKey(elPair.CuttingElement.Id))
                    {
                        hostIdsByCuttingElementId.Add(elPair.CuttingElement.Id, new List<long>() { elPair.HostElement.Id });
                    }
                    else
                    {
                        bool bAdd = true;

                        foreach (long l in hostIdsByCuttingElementId[elPair.CuttingElement.Id])
                        {
                            if (l == elPair.HostElement.Id)
                            {
                                elementPairsToRemove.Add(elPair);

                                bAdd = false;

                                break;
                            }
                        }

                        if (bAdd) { hostIdsByCuttingElementId[elPair.CuttingElement.Id].Add(elPair.HostElement.Id); }
                    }
                }

                RemoveElements(elementPairsForCheck, elementPairsToRemove);
            }
            catch { }
        }
        #region Analys Pairs for XML Export
        /// <summary>
        /// Produces two entries per pair with a resolved host element, cutting element first and
        /// then host, each carrying the pair in AdditionalData. Example: 3 such pairs give 6
        /// entries. Cutting elements not present in the model are built from their stored grouping
        /// parameters, and their export parameters are merged into exportedParameters without
        /// duplicates by IsEqual. Any exception ends the loop and returns the entries built so far.
        /// </summary>
        public List<ElementInfoCS> AnalyzeReadPairsFromXML(ref List<ParameterInfo> exportedParameters)
        {
            List<ElementInfoCS> lElementInfo = new List<ElementInfoCS>();

            try
            {
                if (!CollectionUtils.IsNullOrEmpty(this.ReadPairs))
                {
                    // Resolves model elements for the read pairs first; the host check below
                    // depends on HostElement.oElement being filled here.
                    this.CollectElementsForElementPairs(this.ReadPairs);

                    foreach (ElementPair elementPair in this.ReadPairs)
                    {
                        if (elementPair.HostElement != null && elementPair.HostElement.oElement != null)
                        {
                            ElementInfoCS HostElementInfo = new ElementInfoCS(elementPair.HostElement.oElement);
                            HostElementInfo.AdditionalData = elementPair;
                            HostElementInfo.AdditionalElement = elementPair.HostElement;

                            ElementInfoCS CutElementInfo = null;

                            if (elementPair.CuttingElement.oElement != null)
                            {
                                CutElementInfo = new ElementInfoCS(elementPair.CuttingElement.oElement);
                            }
                            else
                            {
                                CutElementInfo = new ElementInfoCS();

                                elementPair.CuttingElement.AssignBidGroupingParametersForElementInfoCS(CutElementInfo);

                                if (!CollectionUtils.IsNullOrEmpty(elementPair.CuttingElement.ExportParameters))
                                {
                                    foreach (ParameterInfo exportedPI in elementPair.CuttingElement.ExportParameters)
                                    {
                                        if (!exportedParameters.Any(pI => pI.IsEqual(exportedPI)))
                                        {
                                            exportedParameters.Add(exportedPI);
                                        }
                                    }
                                }
                            }
                            CutElementInfo.AdditionalData = elementPair;
                            CutElementInfo.AdditionalElement = elementPair.CuttingElement;
                            lElementInfo.Add(CutElementInfo);

                            lElementInfo.Add(HostElementInfo);
                        }
                    }
                }
            }
            catch
            {
            }
            return lElementInfo;
        }

        public void CollectElementsForElementPairs(List<ElementPair> elementPairs)
        {
            try
            {
                this.DocManager.BimParser.CollectElementsForElementPairs(elementPairs);
            }
            catch
            {
            }
        }
        #endregion

        #region Compare readed Pairs with Opening informations from Revit model
        /// <summary>
        /// Each pair compares itself with the model through FindChanges; revision is passed through
        /// unchanged.
        /// </summary>
        public void DefineElementChanges(List<ElementPair> elementPairs, bool revision = false)
        {
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                elementPairs.ForEach(x => x.FindChanges(this.DocManager, revision));
            }
        }
        #endregion

        #region Element Pair List Manipulations
        /// <summary>
        /// InsertedPairs never returns null, so the merge always runs against the existing list and
        /// never adopts the incoming list as a whole.
        /// </summary>
        public void UpdateInsertedElementPairs(List<ElementPair> updatedPairs)
        {
            try
            {
                var existingPairs = this.InsertedPairs;

                UpdateElementPairEntries(updatedPairs, ref existingPairs);

                this.InsertedPairs = existingPairs;
            }
            catch { }
        }

        /// <summary>
        /// Pairs are matched by PairGuid, ignoring case. Delete removes the matches, and None
        /// replaces the first match in place or appends the pair; any other state changes nothing.
        /// After a None pair is placed, existing entries equal to its sub-pairs are removed.
        /// Example: [P1,S1,S2] merged with P9 holding S1 and S2 gives [P1,P9]. A null existing list
        /// is simply set to the incoming list.
        /// </summary>
        public static void UpdateElementPairEntries(List<ElementPair> elementPairs, ref List<ElementPair> existingPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                if (existingPairs == null)
                {
                    existingPairs = elementPairs;
                }
                else
                {
                    foreach (ElementPair pair in elementPairs)
                    {
                        if (pair.PairStateType == ElementChangeType.Delete)
                        {
                            existingPairs.RemoveAll(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());
                        }
                        else if (pair.PairStateType == ElementChangeType.None)
                        {
                            int index = existingPairs.FindIndex(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());

                            if (index > -1)
                            {
                                existingPairs[index] = pair;
                            }
                            else
                            {
                                existingPairs.Add(pair);
                            }

                            if (!CollectionUtils.IsNullOrEmpty(pair.SubElementPairs))
                            {
                                existingPairs.RemoveAll(x => pair.SubElementPairs.Any(subP => ElementPairUtils.IsEqual(x, subP)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps pairs marked Delete, plus pairs whose element still has a valid id. If reading a
        /// pair throws, that pair is left out; with markAsAdd, a pair not marked Delete is then
        /// re-marked Add. Null pairs are skipped.
        /// </summary>
        public static List<ElementPair> CheckPairsForInvalidAfterTransactionCommit(List<ElementPair> elementPairsForCheck, bool markAsAdd = false)
        {
            List<ElementPair> validPairs = new List<ElementPair>();

            if (!CollectionUtils.IsNullOrEmptyIList(elementPairsForCheck))
            {
                foreach (ElementPair p in elementPairsForCheck)
                {
                    try
                    {
                        if (p != null && ((p.PairStateType == ElementChangeType.Delete) || (p.oElement != null && p.oElement.Id != ElementId.InvalidElementId)))
                        {
                            validPairs.Add(p);
                        }
                    }
                    catch
                    {
                        if (markAsAdd && p.PairStateType != ElementChangeType.Delete)
                        {
                            p.PairStateType = ElementChangeType.Add;
                        }
                    }
                }
            }

            return validPairs;
        }
        #endregion

        #region Exclude Filtering  defined in GlobalSettings XML Configuration
        /// <summary>
        /// Pairs whose cutting element belongs to a linked document are marked
        /// LinkedCuttingElementNotSupported and reported. Only when at least one such pair exists,
        /// the removal also drops pairs with no resolved cutting element. notSupportedElements must
        /// be non-null, otherwise the catch ends the method.
        /// </summary>
        public void FilterLinkedCuttingElements(ref List<ElementPair> notSupportedElements)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(this._readPairs))
                {
                    List<ElementPair> notSupportedLinkedCuttingsElements = this._readPairs.FindAll(
                            x => x != null && x.CuttingElement != null && x.CuttingElement.oElement != null && FenteTia.ElementUtils.DocumentUtils.IsElementLinked(x.CuttingElement.oElement, this._docManager.DocH.CurrentProjectDocument));

                    if (notSupportedLinkedCuttingsElements != null && notSupportedLinkedCuttingsElements.Count() > 0)
                    {
                        foreach (ElementPair elPair in notSupportedLinkedCuttingsElements)
                        {
                            elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                            elPair.ExcludeReason = ExcludeReason.LinkedCuttingElementNotSupported;

                            notSupportedElements.Add(elPair);
                        }

                        this._readPairs.RemoveAll(x => x?.CuttingElement?.oElement == null || FenteTia.ElementUtils.DocumentUtils.IsElementLinked(x.CuttingElement.oElement, this._docManager.DocH.CurrentProjectDocument));
                    }
                }
            }
            catch { }
        }

        public void FilterCuttingElementsByCategory(ref List<ElementPair> notSupportedElements, List<long> supportedCuttingCategoryIds)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(this._readPairs))
                {
                    // Finds all elementPairs with Cutting element category id not in the supported range
                    List<ElementPair> notSupportedCutElementPairsForCategory = this._readPairs.FindAll(x => x.CuttingElement.Category == null || !supportedCuttingCategoryIds.Any(c => c == x.CuttingElement.Category.Id));


                    if (notSupportedCutElementPairsForCategory != null && notSupportedCutElementPairsForCategory.Count() > 0)
                    {
                        // Distinct with CuttingElementPairComparer reports each offending pair
                        // once, keeping the first of those the comparer treats as equal, while the
                        // RemoveAll below still removes every matching pair. Example: two pairs
                        // the comparer treats as equal give one report entry, and both leave
                        // _readPairs.
                        notSupportedCutElementPairsForCategory = notSupportedCutElementPairsForCategory.Distinct(new CuttingElementPairComparer()).ToList();

                        foreach (ElementPair elPair in notSupportedCutElementPairsForCategory)
                        {
                            elPair.ExcludeCategory = ExcludeCategory.NotSupportedElement;
                            elPair.ExcludeReason = ExcludeReason.NotSupportedCuttingElement;

                            notSupportedElements.Add(elPair);
                        }

                        this._readPairs.RemoveAll(x => x.CuttingElement.Category == null || !supportedCuttingCategoryIds.Any(c => c == x.CuttingElement.Category.Id));
                    }
                }
            }
            catch { }
        }
        #endregion
        #region Handle Groups by detecting subpairs

        /// <summary>
        /// Any exception during the selection prompt is swallowed and reported to the caller as a
        /// null result.
        /// </summary>
        public static FamilySymbol PromptToSelectFamilySymbolForStructuralOpening(Autodesk.Revit.UI.UIApplication uiApp)
        {
            try
            {
                CategoryBrowserController categoryBrowserController = new CategoryBrowserController();

                return FamilySymbolSelectionUtils.PromptUserToSelectFamilySymbolOpening(uiApp, CutOpeningMui.GetString("globalCaptionSelectOpeningType", "Select opening type"), categoryBrowserController);
            }
            catch
            { }

            return null;
        }
        #endregion

        #region Structural Openings for Windows and Doors
        /// <summary>
        /// Loads the stored structural-opening pairs, pruning and saving them when windows or doors
        /// have disappeared. After collecting elements it drops pairs still lacking one and saves
        /// again. It then gathers all non-nested windows and doors across the open documents,
        /// removes those already paired, and searches walls for new pairs to append. InsertedPairs
        /// is replaced and true returned only when the final list is non-empty.
        /// </summary>
        public bool ExtractStructuralPairs()
        {
            try
            {
                List<ElementPair> allOpenings = null;

                try
                {
                    allOpenings = ExtractExistingStructuralPairsFromDocument(true);
                }
                catch { }

                // Guarantees a list object so that new openings can be appended even when nothing
                // was stored.
                if (CollectionUtils.IsNullOrEmptyIList(allOpenings))
                {
                    allOpenings = new List<ElementPair>();
                }

                if (!CollectionUtils.IsNullOrEmptyIList(allOpenings))
                {
                    _docManager.DocH.CollectElementsForStructuralOpeningElementPairs(allOpenings);

                    if (allOpenings.RemoveAll(x => x.oElement == null) > 0)
                    {
                        // A second save can follow the one inside
                        // ExtractExistingStructuralPairsFromDocument, covering pairs that lost
                        // their element during collection.
                        TaskExecutor.ExecuteTaskModalOrModless(() => UpdateStructuralOpeningPersistance(allOpenings), ModelessDomainName);
                    }
                }

                List<ElementAndDocumentInformation> windowsAndDoors = CutDocumentManager.GetAllProjectNotNestedWindowsAndDoors(_docManager.DocH.AllDocumentsInfo);

                if (!CollectionUtils.IsNullOrEmptyIList(windowsAndDoors))
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(allOpenings))
                    {
                        windowsAndDoors = FilterOutExistingOpeningInfo(windowsAndDoors, allOpenings);
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(windowsAndDoors))
                    {
                        List<ElementPair> newOpenings = ExtractNonExistingStructuralOpeningPairs(windowsAndDoors);

                        if (!CollectionUtils.IsNullOrEmptyIList(newOpenings))
                        {
                            allOpenings.AddRange(newOpenings);
                        }
                    }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(allOpenings))
                {
                    InsertedPairs = allOpenings;

                    return true;
                }
            }
            catch { }

            return false;
        }

        public List<ElementPair> ExtractExistingStructuralPairsFromDocument(bool updatePersistance = true)
        {
            // Can return null when nothing is stored. With updatePersistance false, pairs whose
            // window or door is gone are returned without pruning.
            List<ElementPair> existingOpenings = StructuralElementPairCollection.ReadElementPairCollectionForDocument(_docManager.DocH.CurrentProjectDocument);

            if (updatePersistance && !CollectionUtils.IsNullOrEmpty(existingOpenings) && existingOpenings.RemoveAll(x => DocManager.DocH.GetWindowDoor(x) == null) > 0)
            {
                TaskExecutor.ExecuteTaskModalOrModless(() => UpdateStructuralOpeningPersistance(existingOpenings), ModelessDomainName);
            }

            return existingOpenings;
        }

        public void UpdateStructuralOpeningPersistance(List<ElementPair> pairs)
        {
            try
            {
                DocManager.DocH.StartTransaction(CutOpeningMui.GetString("messageUpdatingCutOpeningData", "Updating cut opening data"), null, null);

                StructuralElementPairCollection.SaveElementPairs(DocManager.DocH.CurrentProjectDocument, pairs);

                DocManager.DocH.CommitTransaction(false);
            }
            catch { }
        }

        /// <summary>
        /// Only windows and doors whose built-in width and height parameters hold valid values are
        /// considered. Each valid wall gives its own pair, so one window can produce several pairs.
        /// Linked windows record their link instance's UniqueId, and failures for one wall or
        /// window are swallowed without affecting the rest.
        /// </summary>
        public List<ElementPair> ExtractNonExistingStructuralOpeningPairs(List<ElementAndDocumentInformation> doorsWindows)
        {
            List<ElementPair> newPairs = new List<ElementPair>();

            if (!CollectionUtils.IsNullOrEmptyIList(doorsWindows))
            {
                foreach (ElementAndDocumentInformation doorWindow in doorsWindows)
                {
                    try
                    {
                        if (doorWindow != null && doorWindow.oElement != null && doorWindow.DocInfo != null &&
                            StructuralOpeningUtils.HasValidBuiltinWidthAndHeigthParametersWithValuesCheck(doorWindow.oElement))
                        {
                            List<PointAndElement> validWalls = FindValidWallsForCuttingWindow(_docManager.DocH.CurrentProjectDocument, doorWindow.oElement, doorWindow.DocInfo.LinkDocInst, StructuralOpeningsInsertionConfig?.InsertionSettings);

                            if (!CollectionUtils.IsNullOrEmptyIList(validWalls))
                            {
                                foreach (PointAndElement wallPoint in validWalls)
                                {
                                    try
                                    {
                                        ElementPair pair = new ElementPair(doorWindow.oElement, wallPoint.Element);

                                        if (doorWindow.DocInfo.LinkDocInst != null)
                                        {
                                            pair.CuttingElement.LinkedDocInstancesGUID = doorWindow.DocInfo.LinkDocInst.UniqueId;
                                        }

                                        newPairs.Add(pair);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            return newPairs;
        }

        public static List<PointAndElement> FindValidWallsForCuttingWindow(Document currentDocument, Element cuttingWindow, Autodesk.Revit.DB.Instance cuttingWindowDocInstance, InsertOpeningsSettings insertionSettings)
        {
            List<PointAndElement> validWalls = new List<PointAndElement>();

            // Null settings select the three-argument search, which uses its own fixed distance;
            // otherwise the settings-driven search runs.
            if (insertionSettings == null)
            {
                validWalls = FindValidWalls(currentDocument, cuttingWindow, cuttingWindowDocInstance);
            }
            else
            {
                validWalls = FindValidWalls(currentDocument, cuttingWindow, cuttingWindowDocInstance, insertionSettings);
            }

            return validWalls;
        }

        /// <summary>
        /// Builds a thin search box centred on the window's box centre: ±0.32 along the hand
        /// direction, the search depth plus MaximumDistanceBetweenArchAndStruct along the facing
        /// direction, and ±0.32 vertically. Example: facing (0,1,0), hand (1,0,0), centre (0,0,10),
        /// wall thickness 0.8, maximum distance 1 give x -0.32..0.32, y -1.8..1.8 and z
        /// 9.68..10.32. Walls in that box are filtered, checked and projected. insertionSettings
        /// must be non-null; otherwise the catch returns an empty list.
        /// </summary>
        public static List<PointAndElement> FindValidWalls(Document currentDocument, Element cuttingWindow, Autodesk.Revit.DB.Instance cuttingWindowDocInstance, InsertOpeningsSettings insertionSettings)
        {
            List<PointAndElement> validWalls = new List<PointAndElement>();

            try
            {
                if (currentDocument != null && cuttingWindow != null)
                {
                    BoundingBoxXYZ windowBox = cuttingWindow.get_BoundingBox(null);

                    if (windowBox != null)
                    {
                        XYZ locationPoint = LocationUtils.GetLocationPointPoint(cuttingWindow);

                        if (locationPoint != null)
                        {
                            // Maps the window's points and vectors from link coordinates into the
                            // current document; with no link instance they are used unchanged.
                            Transform linkTransform = cuttingWindowDocInstance?.GetTransform();

                            XYZ windowPoint = linkTransform?.OfPoint(locationPoint) ?? locationPoint;
                            XYZ minPoint = linkTransform?.OfPoint(windowBox.Min) ?? windowBox.Min;
                            XYZ maxPoint = linkTransform?.OfPoint(windowBox.Max) ?? windowBox.Max;

                            XYZ middlePoint = PointUtils.GetMiddlePoint(minPoint, maxPoint);

                            // A window that is not a FamilyInstance throws here, and the outer
                            // catch then returns an empty list.
                            XYZ facingOrientation = (cuttingWindow as FamilyInstance).FacingOrientation;
                            facingOrientation = linkTransform?.OfVector(facingOrientation) ?? facingOrientation;

                            XYZ handOrientation = (cuttingWindow as FamilyInstance).HandOrientation;
                            handOrientation = linkTransform?.OfVector(handOrientation) ?? handOrientation;

                            minPoint = middlePoint + handOrientation.Negate() * 0.32;
                            maxPoint = middlePoint + handOrientation * 0.32;

                            double defaultDepth = minPoint.DistanceTo(minPoint);

                            if (defaultDepth.IsDoubleEqual(0))
                            {
                                defaultDepth = 0.03280839895013123;
                            }

                            double searchDepth = defaultDepth * 2;

                            // The thickness of the window's own host wall, when it is a Wall with
                            // non-zero thickness, becomes the search depth on each side of the
                            // centre.
                            Wall hostWall = HostUtils.GetHost(cuttingWindow) as Wall;

                            if (hostWall != null)
                            {
                                double wallThickness = HostObjectUtilities.GetThickness(hostWall);

                                if (!DoubleUtilities.IsDoublesEqual(wallThickness, 0))
                                {
                                    searchDepth = wallThickness;
                                }
                            }

                            minPoint += facingOrientation.Negate() * searchDepth;
                            maxPoint += facingOrientation * searchDepth;

                            minPoint += facingOrientation.Negate() * insertionSettings.MaximumDistanceBetweenArchAndStruct;
                            maxPoint += facingOrientation * insertionSettings.MaximumDistanceBetweenArchAndStruct;

                            // The vertical extent is reset to ±0.32 around the centre, so the
                            // facing offsets only widen the box horizontally.
                            minPoint = new XYZ(minPoint.X, minPoint.Y, middlePoint.Z - 0.32);
                            maxPoint = new XYZ(maxPoint.X, maxPoint.Y, middlePoint.Z + 0.32);

                            // The offsets along the hand and facing directions can leave min above
                            // max on an axis, so the corners are reordered before building the
                            // Outline.
                            BoundingBoxUtils.FixBBoxMinMax(ref minPoint, ref maxPoint);

                            BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(new Outline(minPoint, maxPoint));

                            List<Wall> walls = new FilteredElementCollector(currentDocument)
                                .OfCategory(BuiltInCategory.OST_Walls)
                                .WhereElementIsNotElementType()
                                .WherePasses(boxFilter)
                                .Cast<Wall>()
                                .ToList();

                            if (!CollectionUtils.IsNullOrEmptyIList(walls))
                            {
                                // !InsertToAllFound is passed as the last argument, so the
                                // settings decide whether the filter may keep more than one wall.
                                walls = StructuralOpeningUtils.GetValidWallsForLinkedWindow(walls, cuttingWindowDocInstance, cuttingWindow, insertionSettings.MaximumDistanceBetweenArchAndStruct, !insertionSettings.InsertToAllFound);

                                if (!CollectionUtils.IsNullOrEmpty(walls))
                                {
                                    LogicalAndFilter windowsDoorsFilter = new LogicalAndFilter(
                                        new LogicalOrFilter(new ElementCategoryFilter(BuiltInCategory.OST_Windows), new ElementCategoryFilter(BuiltInCategory.OST_Doors)),
                                        boxFilter);

                                    IList<Element> windowsAndDoors = new FilteredElementCollector(currentDocument).WherePasses(windowsDoorsFilter).ToList();

                                    XYZ boxMiddlePoint = null;
                                    Line facingLine = null;

                                    // The facing-line test applies only to local windows; for
                                    // linked windows boxMiddlePoint stays null and every remaining
                                    // wall skips it.
                                    if (linkTransform == null)
                                    {
                                        boxMiddlePoint = BoundingBoxUtils.GetBoundingBoxMidPoint(windowBox);
                                        facingLine = LineUtils.NewLineUnbound(boxMiddlePoint, facingOrientation);
                                    }

                                    foreach (Wall wall in walls)
                                    {
                                        if (StructuralOpeningUtils.IsWallValid(wall))
                                        {
                                            if (boxMiddlePoint == null || IntersectionUtils.FindIntersectionsMethod(facingLine, wall).Count != 0)
                                            {
                                                IntersectionResult projection = LocationUtils.GetLocationCurve(wall)?.Curve.Project(windowPoint);

                                                if (projection?.XYZPoint != null)
                                                {
                                                    PointAndElement wallPoint = new PointAndElement(projection.XYZPoint, wall, windowPoint);

                                                    // The opening point takes its X and Y from the wall
                                                    // projection and its Z from the window location
                                                    // point, which is stored in AdditionalData.
                                                    XYZ openingPoint = new XYZ(wallPoint.Point.X, wallPoint.Point.Y, (wallPoint.AdditionalData as XYZ).Z);

                                                    // A wall is kept only when CheckIfExistsGoodOpening
                                                    // finds no existing window or door there, matched
                                                    // against the opening point.
                                                    if (!StructuralOpeningUtils.CheckIfExistsGoodOpening(cuttingWindow, openingPoint, wall, windowsAndDoors))
                                                    {
                                                        validWalls.Add(wallPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return validWalls;
        }

        /// <summary>
        /// The settings-free search shrinks the window's box along its diagonal, then extends it
        /// opposite the facing direction by twice the box's Y extent. Example: a Y extent of 0.5
        /// gives an expansion of 1.0. Local windows are filtered with GetValidWallsForLocalWindow
        /// and linked ones with GetValidWallsForLinkedWindow using a distance of 5. Only windows,
        /// not doors, are checked for existing openings, and the wall point is the window point
        /// projected onto the wall's location curve.
        /// </summary>
        public static List<PointAndElement> FindValidWalls(Document currentDocument, Element cuttingWindow, Autodesk.Revit.DB.Instance cuttingWindowDocInstance)
        {
            List<PointAndElement> validWalls = new List<PointAndElement>();

            try
            {
                if (currentDocument != null && cuttingWindow != null)
                {
                    BoundingBoxXYZ windowBox = cuttingWindow.get_BoundingBox(null);

                    if (windowBox != null)
                    {
                        XYZ locationPoint = LocationUtils.GetLocationPointPoint(cuttingWindow);

                        if (locationPoint != null)
                        {
                            Transform linkTransform = cuttingWindowDocInstance?.GetTransform();

                            XYZ windowPoint = linkTransform?.OfPoint(locationPoint) ?? locationPoint;
                            XYZ minPoint = linkTransform?.OfPoint(windowBox.Min) ?? windowBox.Min;
                            XYZ maxPoint = linkTransform?.OfPoint(windowBox.Max) ?? windowBox.Max;

                            XYZ diagonalVector = VectorUtils.GetVector(minPoint, maxPoint);
                            double diagonalLength = minPoint.DistanceTo(maxPoint);

                            minPoint += diagonalVector * diagonalLength / 1.5;
                            maxPoint += diagonalVector.Negate() * diagonalLength / 1.5;

                            XYZ facingOrientation = null;

                            if (cuttingWindow is FamilyInstance)
                            {
                                facingOrientation = (cuttingWindow as FamilyInstance).FacingOrientation;
                            }

                            Outline searchOutline = new Outline(minPoint, maxPoint);

                            if (facingOrientation != null)
                            {
                                XYZ sidePoint = new XYZ(searchOutline.MinimumPoint.X, searchOutline.MaximumPoint.Y, searchOutline.MinimumPoint.Z);

                                // sidePoint differs from the minimum corner only in Y, so this
                                // distance is the outline's Y extent, doubled.
                                double expandDistance = searchOutline.MinimumPoint.DistanceTo(sidePoint) * 2;

                                BoundingBoxUtils.ExpandOutline(ref searchOutline, facingOrientation.Negate(), expandDistance);

                                // If the outline reports itself empty after expansion, its corners
                                // are reordered and it is rebuilt, so the box filter below gets a
                                // usable outline.
                                if (searchOutline.IsEmpty)
                                {
                                    minPoint = searchOutline.MinimumPoint;
                                    maxPoint = searchOutline.MaximumPoint;

                                    BoundingBoxUtils.FixBBoxMinMax(ref minPoint, ref maxPoint);

                                    searchOutline = new Outline(minPoint, maxPoint);
                                }
                            }

                            BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(searchOutline);

                            List<Wall> walls = new FilteredElementCollector(currentDocument)
                                .OfCategory(BuiltInCategory.OST_Walls)
                                .WhereElementIsNotElementType()
                                .WherePasses(boxFilter)
                                .Cast<Wall>()
                                .ToList();

                            if (!CollectionUtils.IsNullOrEmptyIList(walls))
                            {
                                if (linkTransform == null)
                                {
                                    walls = StructuralOpeningUtils.GetValidWallsForLocalWindow(walls, cuttingWindow);
                                }
                                else
                                {
                                    walls = StructuralOpeningUtils.GetValidWallsForLinkedWindow(walls, cuttingWindowDocInstance, cuttingWindow, 5, false);
                                }

                                if (!CollectionUtils.IsNullOrEmpty(walls))
                                {
                                    IList<Element> windows = new FilteredElementCollector(currentDocument).OfCategory(BuiltInCategory.OST_Windows).WherePasses(boxFilter).ToList();

                                    XYZ boxMiddlePoint = null;
                                    Line facingLine = null;

                                    if (linkTransform == null)
                                    {
                                        boxMiddlePoint = BoundingBoxUtils.GetBoundingBoxMidPoint(windowBox);
                                        facingLine = LineUtils.NewLineUnbound(boxMiddlePoint, (cuttingWindow as FamilyInstance)?.FacingOrientation);
                                    }

                                    foreach (Wall wall in walls)
                                    {
                                        if (StructuralOpeningUtils.IsWallValid(wall))
                                        {
                                            if (boxMiddlePoint == null || IntersectionUtils.FindIntersectionsMethod(facingLine, wall).Count != 0)
                                            {
                                                if (!StructuralOpeningUtils.CheckIfExistsGoodOpening(cuttingWindow, wall, windows))
                                                {
                                                    LocationCurve wallLocation = LocationUtils.GetLocationCurve(wall);

                                                    if (wallLocation != null)
                                                    {
                                                        IntersectionResult projection = wallLocation.Curve.Project(windowPoint);

                                                        if (projection != null && projection.XYZPoint != null)
                                                        {
                                                            validWalls.Add(new PointAndElement(projection.XYZPoint, wall, windowPoint));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return validWalls;
        }

        /// <summary>
        /// An empty or null existing list returns the input list unchanged. Otherwise only windows
        /// and doors not already covered are kept. A local element is covered when its UniqueId
        /// matches any pair's GUID or cutting GUID, or those of any sub-pair. A linked element must
        /// match the UniqueId and the link instance's UniqueId together, ignoring case. Example:
        /// one window appearing in two link instances stays for the instance that has no pair yet.
        /// </summary>
        public static List<ElementAndDocumentInformation> FilterOutExistingOpeningInfo(List<ElementAndDocumentInformation> localFileWindowsDoors, List<ElementPair> existing)
        {
            List<ElementAndDocumentInformation> notExisting = new List<ElementAndDocumentInformation>();

            if (CollectionUtils.IsNullOrEmptyIList(existing))
            {
                return localFileWindowsDoors;
            }

            foreach (ElementAndDocumentInformation el in localFileWindowsDoors)
            {
                if (el != null && el.oElement != null && el.oElement.Category != null)
                {
                    if (el.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows || el.oElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                    {
                        if (el.DocInfo.LinkDocInst == null)
                        {
                            if (!existing.Any(x => x.GUID == el.oElement.UniqueId) &&
                                !existing.Any(x => x.CuttingElement.GUID == el.oElement.UniqueId) &&
                                !existing.Any(x => x.SubElementPairs != null && x.SubElementPairs.Any(sub => sub.GUID == el.oElement.UniqueId || sub.CuttingElement.GUID == el.oElement.UniqueId)))
                            {
                                notExisting.Add(el);
                            }
                        }
                        else if (!existing.Any(x => x.GUID == el.oElement.UniqueId && x.CuttingElement.LinkedDocInstancesGUID.ToLower() == el.DocInfo.LinkDocInst.UniqueId.ToLower()) &&
                                 !existing.Any(x => x.CuttingElement.GUID == el.oElement.UniqueId && x.CuttingElement.LinkedDocInstancesGUID.ToLower() == el.DocInfo.LinkDocInst.UniqueId.ToLower()))
                        {
                            bool notInJoinedOpenings = true;

                            // Joined openings store their components as sub-pairs, so a linked
                            // window already inside a joined opening is also treated as existing.
                            foreach (ElementPair existingPair in existing)
                            {
                                if (existingPair.IsJoined)
                                {
                                    if (existingPair.SubElementPairs.Any(x => x.CuttingElement.GUID == el.oElement.UniqueId && x.CuttingElement.LinkedDocInstancesGUID.ToLower() == el.DocInfo.LinkDocInst.UniqueId.ToLower()))
                                    {
                                        notInJoinedOpenings = false;
                                    }
                                }
                            }

                            if (notInJoinedOpenings)
                            {
                                notExisting.Add(el);
                            }
                        }
                    }
                }
            }

            return notExisting;
        }

        /// <summary>
        /// Each pair compares itself with the model through FindStructuralChanges; null or empty
        /// lists do nothing.
        /// </summary>
        public void DefineStructuralOpeningsElementChanges(List<ElementPair> elementPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                elementPairs.ForEach(x => x.FindStructuralChanges(DocManager));
            }
        }
        #endregion

    }
}
