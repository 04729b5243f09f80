/*
 * Synchronizes the cut, top, bottom and depth offsets between an ElementPair and its Revit opening
 * element once the injected change provider reports any change for the pair. In undo or XML-import
 * mode the stored pair values are pushed to the element through SetOffsets. In any other mode the
 * element's current parameter values are read back into the pair. A null result means no change
 * was detected, and the composing OpeningUpdater leaves such results out.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Pair;
using ElementUtils;
using Common.ValueProviders.Interfaces;
using Utilities;

public class OpeningOffsetsUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _docH;
    private OpeningUpdaterFactoryArgs _args;

    private IPairChangesProvider _pairChangeProvider;

    public OpeningOffsetsUpdater(CoBimCoreManager docH, ConfigurationVM config, OpeningUpdaterFactoryArgs args, IPairChangesProvider pairChangeProvider)
    {
        this._docH = docH;
        this._args = args;
        this._pairChangeProvider = pairChangeProvider;
    }

    public IOpeningUpdateResult Provide(ElementPair item)
    {
        IOpeningUpdateResult pair = null;
        // A null or empty change list leaves pair null, so the caller treats the offsets as
        // untouched.
        if (!CollectionUtils.IsNullOrEmptyIList(this._pairChangeProvider.Provide(item)))
        {
            if (this._args.Undo || this._args.Mode == WorkMode.UpdateFromXmlImport)
            {
                // For Self-sized openings the three cut offsets are zeroed and the sizing type is
                // switched to Revit only for the SetOffsets call, then restored, so SetOffsets
                // runs with zero cut offsets under Revit mode while the pair ends up Self again.
                if (item.OpeningDimensionsType == OpeningSizeType.Self)
                {
                    item.CutOffset = 0;
                    item.AdditionalTopCutOffset = 0;
                    item.AdditionalBottomCutOffset = 0;
                    item.OpeningDimensionsType = OpeningSizeType.Revit;

                    item.SetOffsets();

                    item.OpeningDimensionsType = OpeningSizeType.Self;
                }
                else
                {
                    item.SetOffsets();
                }


            }
            else
            {
                // Reading from the element always leaves the pair marked as Revit-sized, whatever
                // mode it had before.
                item.OpeningDimensionsType = OpeningSizeType.Revit;

                item.CutOffset = item.oElement.GetMultiLanguageParameterValueAsDoubleNotNullable(GlobalParametersOpenings.ParameterNameCutOffset);
                item.AdditionalTopCutOffset = item.oElement.GetMultiLanguageParameterValueAsDoubleNotNullable(GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
                item.AdditionalBottomCutOffset = item.oElement.GetMultiLanguageParameterValueAsDoubleNotNullable(GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
                item.DepthOffset = item.oElement.GetMultiLanguageParameterValueAsDoubleNotNullable(GlobalParametersOpenings.ParameterNameDepthOffset);

            }
            pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };

        }
        return pair;

    }
}
