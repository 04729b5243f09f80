/*
 * Refreshes MEP system data on an opening pair when any change provider reports changes. For a
 * joined pair, the cutting element of each sub pair reads its system data. For a single pair, its
 * own cutting element does. The pair then writes the system data into its parameters and an
 * Updated result is returned. With no changes the result is null.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.Collections.OpeningInsertionStatusProvider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningMepSystemUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _docH;
        private OpeningUpdaterFactoryArgs _args;
        private List<IPairChangesProvider> _changeProviders;

        public OpeningMepSystemUpdater(CoBimCoreManager docH, ConfigurationVM config, 
            OpeningUpdaterFactoryArgs args, List<IPairChangesProvider> changeProviders)
        {
            _docH = docH;
            _args = args;
            _changeProviders = changeProviders;
        }

        public IOpeningUpdateResult Provide(ElementPair item)
        {
            IOpeningUpdateResult result = null;
            if (_changeProviders.Any(x => !x.Provide(item).IsNullOrEmptyIList()))
            {
                // A joined opening has one cutting element per sub pair, and each is refreshed
                // before the pair parameters are assigned.
                if (item.IsJoined)
                {
                    foreach (var joinPair in item.SubElementPairs)
                    {
                        joinPair.CuttingElement.AssignMepSystemData();
                    }
                    item.AssignMepSystemDataParameters();
                }
                else
                {
                    item.CuttingElement.AssignMepSystemData();
                }

                // This runs for joined and single pairs alike, after the cutting element data has
                // been refreshed.
                item.AssignMepSystemDataParameters();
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
