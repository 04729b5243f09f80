/*
 * Refreshes the stored width, height and diameter of an opening pair once its change provider
 * reports changes. On undo or XML import the inserted dimensions are rebuilt from the pair's own
 * data. Before that, they are refreshed from revision data when the opening carries dimensions. In
 * other modes the sizes are read from the computed parameters of the opening element, chosen by
 * its current shape, and copied into the pair's constant and inserted dimension fields. The method
 * returns an Updated result, or null when nothing changed or a read size is zero.
 */
using FenteTia.Utilities;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningDimensionsUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _docH;
        private OpeningUpdaterFactoryArgs _args;
        private IPairChangesProvider _pairChangeProvider;

        public OpeningDimensionsUpdater(CoBimCoreManager docH, ConfigurationVM config, 
            OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
        {
            _docH = docH;
            _args = args;
            _pairChangeProvider = pairChangeProvider;
        }

        public IOpeningUpdateResult Provide(ElementPair item)
        {
            IOpeningUpdateResult result = null;
            if (!_pairChangeProvider.Provide(item).IsNullOrEmptyIList())
            {
                // Undo and XML import take the dimensions from the pair's data instead of from the
                // element's computed parameters, and they always produce an Updated result.
                if (_args.Undo || _args.Mode == WorkMode.UpdateFromXmlImport)
                {
                    if (item.OpeningStatus == OpeningType.WithDimensions)
                    {
                        var currentInfo = _docH.BimParser.DimAndShapeForRevisionProvider.Provide(item);
                        // A null revision result leaves the insertion dimensions as they were.
                        currentInfo?.DimAndShape.AssignInsertionDimensions(item);
                    }
                    //item every time is updated:
                    item.SetInsertedDimmensions();

                    result = new OpeningUpdateResult
                    {
                        Pair = item,
                        UpdateResult = ElementChangeTypeResult.Updated
                    };
                }
                else
                {
                    var width = 0.0;
                    var height = 0.0;
                    // Rectangles have separate width and height parameters, while circular or
                    // square openings have one diameter that is used for both. Any other shape
                    // leaves both at zero, so nothing is updated.
                    if (item.CurrentElementForm == OpeningShape.Rectangle)
                    {
                        width = item.oElement
                            .GetParameter(GlobalParametersOpenings.ParameterNameWidthComputed)
                            .GetParameterValueAsDoubleNotNullable();
                        height = item.oElement
                            .GetParameter(GlobalParametersOpenings.ParameterNameHeightComputed)
                            .GetParameterValueAsDoubleNotNullable();
                    }
                    else if (item.CurrentElementForm == OpeningShape.CircularOrSquare)
                    {
                        height = item.oElement
                            .GetParameter(GlobalParametersOpenings.ParameterNameDiameterComputed)
                            .GetParameterValueAsDoubleNotNullable();
                        width = height;
                    }

                    // A zero in either size means no usable value was read, and the result stays
                    // null.
                    if (!width.IsDoublesEqual(0.0) && !height.IsDoublesEqual(0.0))
                    {

                        // The diameter field gets the height for every shape; for circular or
                        // square openings that height is the diameter.
                        item.OpeningDiameterConst = height;
                        item.OpeningHeightConst = height;
                        item.OpeningWidthConst = width;

                        item.InsertedDimentions.HeightOrOuterDiameter = height;
                        item.InsertedDimentions.WidthOrInnerDiameter = width;
                        if (item.CurrentElementForm == OpeningShape.CircularOrSquare)
                        {
                            // DimOD is set only for circular or square openings; rectangles keep
                            // their previous DimOD.
                            item.InsertedDimentions.DimOD = height;
                        }
                        result = new OpeningUpdateResult
                        {
                            Pair = item,
                            UpdateResult = ElementChangeTypeResult.Updated
                        };
                    }
                }
            }
            return result;
        }
    }
}
