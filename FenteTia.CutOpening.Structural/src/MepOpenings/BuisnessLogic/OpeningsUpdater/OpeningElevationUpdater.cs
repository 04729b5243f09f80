/*
 * Recalculates the elevation of an opening pair when any of several change providers reports
 * changes, and returns an Updated result; otherwise it returns null. The pair does the elevation
 * work itself, using the Revit UI application held by the core manager.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningElevationUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _docH;
        private OpeningUpdaterFactoryArgs _args;
        private List<IPairChangesProvider> _changeProviders;

        public OpeningElevationUpdater(CoBimCoreManager docH, ConfigurationVM config, 
            OpeningUpdaterFactoryArgs args, List<IPairChangesProvider> changeProviders)
        {
            _docH = docH;
            _args = args;
            _changeProviders = changeProviders;
        }

        public IOpeningUpdateResult Provide(ElementPair item)
        {
            IOpeningUpdateResult result = null;
            // Any stops at the first provider with a non-empty change list, so the later providers
            // are not asked once one reports changes.
            if (_changeProviders.Any(x => !x.Provide(item).IsNullOrEmptyIList()))
            {
                item.CalculateElevation(_docH.DocH.UiApp, false);

                result = new OpeningUpdateResult
                {
                    Pair = item,
                    UpdateResult = ElementChangeTypeResult.Updated
                };
            }
            return result;
        }
    }
}
