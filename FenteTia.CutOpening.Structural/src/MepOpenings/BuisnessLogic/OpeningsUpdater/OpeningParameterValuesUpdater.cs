/*
 * Copies parameter values exported to XML onto the opening element when at least one change
 * provider reports a change. Reserved dimension parameters, approval parameters and parameters the
 * cutting element already lists for copying are filtered out first. An Updated result comes back
 * only if something remains to copy; otherwise the result is null even though a change was
 * detected.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using ElementExtentions;
using FenteTia.ElementUtils;
using Common.ValueProviders.Interfaces;
using Utilities;

public class OpeningParameterValuesUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _docH;
    private OpeningUpdaterFactoryArgs _args;
    private List<IPairChangesProvider> _changeProviders;
    private List<string> _reservedDimensionsNames;

    public OpeningParameterValuesUpdater(CoBimCoreManager docH, ConfigurationVM config, OpeningUpdaterFactoryArgs args, List<IPairChangesProvider> changeProviders)
    {
        this._docH = docH;
        this._args = args;
        this._changeProviders = changeProviders;

        // Reserved names are fetched once here and reused for every pair.
        _reservedDimensionsNames = GlobalParametersOpenings.GetReservedDimensionsNames();
    }
    public IOpeningUpdateResult Provide(ElementPair item)
    {
        IOpeningUpdateResult pair = null;
        // Any stops at the first provider with a non-empty change list, so later providers are not
        // queried.
        if (this._changeProviders.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.Provide(item))))
        {
            // A parameter is kept only if its name matches none of the three exclusion lists;
            // names are compared with exact string equality.
            var parsForCopy = item.ParameterFromExportedOpeningsXml.FindAll(x => !_reservedDimensionsNames.Any(name => name == x.Name) &&
            !ExportedOpeningApproval.ApprovalParameterNames.Any(ap => ap == x.Name) &&
            !item.CuttingElement.ParametersForCopy.Any(p => p.Name == x.Name));

            if (!CollectionUtils.IsNullOrEmptyIList(parsForCopy))
            {
                ExportedOpeningApproval.AssignExportedParameterValues(item.oElement, parsForCopy);
                pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };
            }
        }

        return pair;
    }
}
