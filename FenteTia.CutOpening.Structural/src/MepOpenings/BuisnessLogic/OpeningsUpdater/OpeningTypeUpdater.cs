/*
 * Keeps an opening's family type and the type recorded on its pair in step once the change
 * provider reports a change. In undo or XML-import mode it resolves the recorded family symbol
 * through three fallbacks and retypes the element. During XML import a failed retype triggers
 * deleting and reinserting the opening inside a sub-transaction. Other modes just copy the
 * element's current family-and-type name onto the pair. Callers read the outcome from
 * UpdateResult: Updated, or FailedToChangeType when retyping did not succeed.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Pair;
using Autodesk.Revit.DB;
using ElementUtils;
using Common.ValueProviders.Interfaces;
using Utilities;
using ElementUtils.StorageClasses;

public class OpeningTypeUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _coCore;
    private OpeningUpdaterFactoryArgs _args;

    private IPairChangesProvider _pairChangeProvider;

    private readonly ConfigurationVM _config;
    public OpeningTypeUpdater(CoBimCoreManager coCore, ConfigurationVM config, OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
    {
        this._coCore = coCore;
        this._args = args;
        this._pairChangeProvider = pairChangeProvider;
        this._config = config;
    }
    public IOpeningUpdateResult Provide(ElementPair item)
    {
        IOpeningUpdateResult pair = null;
        if (!CollectionUtils.IsNullOrEmptyIList(this._pairChangeProvider.Provide(item)))
        {
            if (this._args.Undo || this._args.Mode == WorkMode.UpdateFromXmlImport)
            {

                var symbol = GetOpeningFamilySymbol(item);
                // The result is created before retyping so both outcomes below share it; its
                // UpdateResult is set after the attempt.
                pair = new OpeningUpdateResult { Pair = item };
                // InvalidElementId doubles as "no retype happened", covering both a missing symbol
                // and a failed ChangeTypeId.
                ElementId test = ElementId.InvalidElementId;
                if (symbol != null)
                {
                    test = item.oElement.ChangeTypeId(symbol.Id);
                }

                // Reinsertion is attempted only for XML import, not for a plain undo; a successful
                // reinsertion returns at once with the new pair, which holds a different element.
                if (test == ElementId.InvalidElementId && this._args.Mode == WorkMode.UpdateFromXmlImport)
                {
                    var result = this.ReinsertOpening(item);
                    if (result != null)
                    {
                        pair = new OpeningUpdateResult { Pair = result, UpdateResult = ElementChangeTypeResult.Updated };

                        return pair;
                    }
                }

                if (test != ElementId.InvalidElementId)
                {
                    pair.UpdateResult = ElementChangeTypeResult.Updated;
                }
                else
                {
                    pair.UpdateResult = ElementChangeTypeResult.FailedToChangeType;
                }
            }
            else
            {
                item.FamilyAndType = item.oElement.GetFamilyAndTypeName();
                pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };
            }

        }

        return pair;

    }

    /// <summary>
    /// Deletes the opening and creates a fresh one from recalculated insertion data within a
    /// sub-transaction, returning the updated pair or null. Success commits with false; the invalid
    /// insertion data, invalid creation result and exception paths each commit with true.
    /// </summary>
    private ElementPair ReinsertOpening(ElementPair item)
    {
        ElementPair result = null;
        try
        {
            _coCore.DocH.StartSubTransaction();
            // Deletion and regeneration come before insertion data is computed, so those
            // calculations run on the document without the old opening.
            item.oElement.DeleteElement();
            _coCore.DocH.RegenerateDocument();

            // For fitting cutting elements the pair is recalculated, which may return a different
            // object; family-and-type, GUID and pair GUID are saved and written back so the
            // reinserted opening keeps its requested type and identity.
            if (GlobalParametersOpenings.IsFittingCuttingElement(item.CuttingElement.Category.Id))
            {
                var tempFam = item.FamilyAndType;
                var tempGuid = item.GUID;
                var pairGuidTemp = item.PairGuid;

                item = this._coCore.BimParser.ElementPairRecalculationProvider.Provide(item);

                item.FamilyAndType = tempFam;
                item.GUID = tempGuid;
                item.PairGuid = pairGuidTemp;
            }

            IOpeningInsertionData _insertionData = this._coCore.BimParser.InsertionDataProvider.Provide(item);
            if (_insertionData != null && _insertionData.IsValid())
            {
                var creationPar = new OpeningCreationData
                {
                    InsertionData = _insertionData,
                    Pair = item,
                };
                var openingCreationresult = this._coCore.BimParser.OpeningCreator.Provide(creationPar);
                if (openingCreationresult != null && openingCreationresult.IsValid())
                {
                    _coCore.DocH.CommitSubTransaction(false);

                    if (openingCreationresult.DimAndShape != null)
                    {
                        // For round openings H and W are sorted: with H 0.3 and W 0.5 the outer
                        // diameter and DimOD become 0.5 and the inner diameter 0.3. Rectangular
                        // openings copy H and W as they are.
                        if (openingCreationresult.DimAndShape.Shape == OpeningShape.Round)
                        {
                            List<double> sizes = new List<double> { openingCreationresult.DimAndShape.H, openingCreationresult.DimAndShape.W };
                            item.InsertedDimentions.HeightOrOuterDiameter = sizes.Max(x => x);
                            item.InsertedDimentions.WidthOrInnerDiameter = sizes.Min(x => x);
                            item.InsertedDimentions.DimOD = sizes.Max(x => x);
                        }
                        else
                        {
                            item.InsertedDimentions.HeightOrOuterDiameter = openingCreationresult.DimAndShape.H;
                            item.InsertedDimentions.WidthOrInnerDiameter = openingCreationresult.DimAndShape.W;
                        }
                        item.Depth = openingCreationresult.DimAndShape.Depth;
                        item.InsertedDimentions.Depth = openingCreationresult.DimAndShape.Depth;
                        item.InsertedDimentions.PartialDepthCutout = openingCreationresult.DimAndShape.PartialDepthCutout;

                        // Dimensions are written to the newly created instance.
                        openingCreationresult.DimAndShape.SetDimensions(openingCreationresult.Instance);
                    }

                    // The pair is repointed to the new instance before elevation and opening info
                    // are calculated, so both use the reinserted element.
                    item.oElement = openingCreationresult.Instance;
                    item.CalculateElevation(_coCore.DocH.UiApp, false);
                    item.AssignOpeningInfoAfterInsertion(_coCore.DocH);

                    result = item;

                }
                else
                {
                    _coCore.DocH.CommitSubTransaction(true);

                }
            }
            else
            {
                _coCore.DocH.CommitSubTransaction(true);

            }

        }
        catch (Exception)
        {
            _coCore.DocH.CommitSubTransaction(true);
        }
        return result;
    }
    /// <summary>
    /// Finds the symbol to retype to. It tries, in order, an existing generic model symbol matching
    /// the "family:type" name, then one found after loading the named family, and finally a symbol
    /// chosen by the pair's CurrentElementForm. An empty or whitespace FamilyAndType, or one not
    /// splitting into exactly two parts, goes straight to the shape fallback.
    /// </summary>
    private FamilySymbol GetOpeningFamilySymbol(ElementPair item)
    {
        FamilySymbol symbol = null;
        if (!string.IsNullOrWhiteSpace(item.FamilyAndType))
        {
            var famAndType = item.FamilyAndType.Split(new[] { ":" }, System.StringSplitOptions.None);
            if (famAndType != null && famAndType.Length == 2)
            {
                var openingFmSymbols = CollectorUtils.GetFamilySymbolsOfCategory(item.oElement.Document, BuiltInCategory.OST_GenericModel);
                if (!CollectionUtils.IsNullOrEmpty(openingFmSymbols))
                {
                    symbol = CollectorUtils.GetFamilySymbolByNameAndFamilyName(famAndType[1].Trim(), famAndType[0].Trim(),
                    openingFmSymbols, true);
                }
            }
        }
        if (symbol == null && !string.IsNullOrWhiteSpace(item.FamilyAndType))
        {
            var famAndType = item.FamilyAndType.Split(new[] { ":" }, System.StringSplitOptions.None);
            if (famAndType != null && famAndType.Length == 2)
            {
                if (CutDocumentManager.LoadOpeningFamilies(_coCore.DocH.CurrentProjectDocument, famAndType[0].Trim()))
                {
                    // After loading, the symbol is looked up from the pair itself rather than by
                    // the split names.
                    symbol = CutDocumentManager.GetOpeningSymbolByOpeningPair(_coCore.DocH.CurrentProjectDocument, item);
                }
            }
        }
        if (symbol == null)
        {
            symbol = CutDocumentManager.GetOpeningSymbolByOpeningShape(_coCore.DocH.CurrentProjectDocument, item.CurrentElementForm);
        }
        return symbol;
    }
}
