/*
 * Keeps the round or rectangular form of an opening in step with the shape the BIM parser reports
 * for its pair. In undo or XML-import mode it retypes the Revit element to a symbol whose family
 * and type names have the shape word swapped, loading the family if needed. In other modes it
 * stores the element's family-and-type name and the reported shape on the pair. Null is returned
 * when no change is detected, when no symbol is found, or when retyping fails.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Pair;
using Autodesk.Revit.DB;
using ElementUtils;
using Common.ValueProviders.Interfaces;
using Utilities;

public class OpeningShapeUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _coCore;
    private OpeningUpdaterFactoryArgs _args;

    private IPairChangesProvider _pairChangeProvider;

    public OpeningShapeUpdater(CoBimCoreManager coCore, ConfigurationVM config, OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
    {
        this._coCore = coCore;
        this._args = args;
        this._pairChangeProvider = pairChangeProvider;
    }
    public IOpeningUpdateResult Provide(ElementPair item)
    {
        IOpeningUpdateResult pair = null;
        if (!CollectionUtils.IsNullOrEmptyIList(this._pairChangeProvider.Provide(item)))
        {
            if (this._args.Undo || this._args.Mode == WorkMode.UpdateFromXmlImport)
            {
                OpeningShape ocShapeFromBIM = this._coCore.BimParser.ShapeByOpeningProvider.Provide(item);
                var familyAndTypeNameOriginal = item.oElement.GetFamilyAndTypeName();

                // FamilyAndType is expected as "family:type"; a value that splits into any other
                // number of parts skips retyping and leaves the result null.
                var famAndType = item.FamilyAndType.Split(new[] { ":" }, System.StringSplitOptions.None);
                if (famAndType != null && famAndType.Length == 2)
                {
                    // If the BIM shape is Rectangular, every "Rectangular" in both names becomes
                    // "Round"; otherwise every "Round" becomes "Rectangular". Names without the
                    // word stay as they are.
                    famAndType[0] = famAndType[0].Replace(ocShapeFromBIM == OpeningShape.Rectangular ? "Rectangular" : "Round",
                        ocShapeFromBIM == OpeningShape.Rectangular ? "Round" : "Rectangular");
                    famAndType[1] = famAndType[1].Replace(ocShapeFromBIM == OpeningShape.Rectangular ? "Rectangular" : "Round",
                      ocShapeFromBIM == OpeningShape.Rectangular ? "Round" : "Rectangular");

                    var symbol = CollectorUtils.GetFamilySymbolByNameAndFamilyName(famAndType[1].Trim(), famAndType[0].Trim(),
                    CollectorUtils.GetFamilySymbolsOfCategory(item.oElement.Document, BuiltInCategory.OST_GenericModel), false);
                    // On a miss, the families named by the family part are loaded into the current
                    // project document and the same lookup is repeated once.
                    if (symbol == null)
                    {
                        if (CutDocumentManager.LoadOpeningFamilies(_coCore.DocH.CurrentProjectDocument, famAndType[0].Trim()))
                        {
                            symbol = CollectorUtils.GetFamilySymbolByNameAndFamilyName(famAndType[1].Trim(), famAndType[0].Trim(),
                            CollectorUtils.GetFamilySymbolsOfCategory(item.oElement.Document, BuiltInCategory.OST_GenericModel), false);
                        }
                    }
                    if (symbol != null)
                    {
                        // Only a valid element id from ChangeTypeId counts as success; an invalid
                        // id leaves the result null.
                        if ((item.oElement.ChangeTypeId(symbol.Id) != ElementId.InvalidElementId))
                        {
                            pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };

                        }
                    }
                }
            }
            else
            {
                OpeningShape ocShapeFromBIM = this._coCore.BimParser.ShapeByOpeningProvider.Provide(item);
                item.FamilyAndType = item.oElement.GetFamilyAndTypeName();

                item.ElementForm = ocShapeFromBIM;
                item.CurrentElementForm = ocShapeFromBIM;

                pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };

            }

        }

        return pair;
    }
}
