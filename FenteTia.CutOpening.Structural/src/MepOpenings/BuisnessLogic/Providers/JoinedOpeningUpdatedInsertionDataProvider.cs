/*
 * Computes insertion data for a joined opening by trial. The pair is cloned, the unjoin chain runs
 * inside a sub-transaction, each resulting opening's computed depth is read, and insertion data is
 * built from the results. Everything is then rolled back so the document is left unchanged. Null
 * is returned on any failure or when the data has no Boundary.
 */
using System;
using System.Collections.Generic;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.Utilities;
using FenteTia.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    public class JoinedOpeningUpdatedInsertionDataProvider : IJoinedOpeningUpdatedInsertionDataProvider
    {
        /// <summary>
        /// Core manager giving the document handle and parser used for collection, regeneration and
        /// the transaction.
        /// </summary>
        CoBimCoreManager _docH;

        /// <summary>
        /// Unjoin chain built in the constructor; it produces the pairs whose openings are then
        /// measured.
        /// </summary>
        private IOpeningProcessorChain _openingsUnjoiner;
        private IValueProvider<List<ElementPair>, JoinOpeningInsertionData> _insertionInfoProvider;

        /// <summary>
        /// The inserter and the recalculated pair provider must exist first, because the unjoin
        /// chain factory takes both.
        /// </summary>
        public JoinedOpeningUpdatedInsertionDataProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            IValueProvider<ElementPair, OpeningCreationResult> inserter = new OpeningInserterFactory().Construct(_docH);
            IValueProvider< ElementPair, ElementPair> dataProvider = new RecalculatedPairProvider(_docH, 
                new PairInfoFillerProvider(_docH));
            _openingsUnjoiner = new OpeningUnjoinChainFactory(dataProvider, inserter).Construct(_docH);
            _insertionInfoProvider = new InsertionInfoProviderFactory(_docH).Construct();
        }

        public JoinOpeningInsertionData Provide(ElementPair item)
        {
            try
            {
                JoinOpeningInsertionData updatedSolids = null;
                // Work is done on the value returned by the XML clone rather than on item. A null
                // clone ends with null.
                ElementPair elPair = item.CloneObjectByXmlSerialization();
                if (elPair != null)
                {
                    // A Revit SubTransaction can only start inside an already open Transaction on
                    // the document.
                    SubTransaction transaction =
                        new SubTransaction(_docH.DocH.Doc);
                    try
                    {
                        transaction.Start();
                        var elements = new List<ElementPair>() { elPair };
                        // Elements are collected for the cloned pair before the unjoin chain
                        // processes it.
                        _docH.BimParser.CollectElementsForElementPairs(elements);
                        List<ElementPair> results = _openingsUnjoiner?.ProcessOpenings(new List<ElementPair>() { elPair }, null);

                        if (!results.IsNullOrEmptyIList())
                        {
                            // Regenerating makes the computed depth parameters read below reflect
                            // the openings created in this sub-transaction.
                            _docH.DocH.RegenerateDocument();
                            foreach(ElementPair result in results)
                            {
                                if (result.oElement != null)
                                {
                                    Parameter depthParameter =
                                        result.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed);
                                    // Depth is copied into each result object in memory, so it
                                    // survives the rollback.
                                    result.Depth = depthParameter.GetParameterValueAsDoubleNotNullable();
                                }
                            }
                            updatedSolids = _insertionInfoProvider?.Provide(results);
                        }

                        // The rollback discards every document change, but the insertion data
                        // built above stays in memory.
                        transaction.RollBack();

                        // Data without a Boundary counts as failure and falls through to null.
                        if (updatedSolids != null && updatedSolids.Boundary != null)
                            return updatedSolids;
                    }
                    catch (Exception)
                    {
                        // The status is checked because the rollback above may already have run
                        // before the exception.
                        if(transaction.GetStatus() == TransactionStatus.Started)
                        {
                            transaction.RollBack();
                        }
                    }
                }
            }
            catch { }
            return null;
        }
    }
}
