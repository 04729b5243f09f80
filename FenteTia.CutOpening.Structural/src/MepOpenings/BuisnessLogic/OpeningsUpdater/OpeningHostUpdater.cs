/*
 * Rebinds an opening pair to the element that now hosts its opening, once the change provider
 * reports changes. If host data is found, a new host wrapper is assigned and the host shared
 * parameter is written. If not, the opening element is deleted and the pair is marked for
 * deletion.
 */
using FenteTia.Utilities;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.HostElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    public class OpeningHostUpdater : IOpeningUpdateProvider
    {
        private CoBimCoreManager _docH;
        private OpeningUpdaterFactoryArgs _args;
        private IPairChangesProvider _pairChangeProvider;

        public OpeningHostUpdater(CoBimCoreManager docH, ConfigurationVM config, 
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
                var docInfo = ElementExtentions.ElementInfoCS.GetHostData(item.oElement);
                // Null host data and host data without a host element are both treated as a lost
                // host.
                if (docInfo?.HostElement != null)
                {
                    item.HostElement = new HostElement(docInfo.Element);
                    item.AssignHostSharedParameter();
                }
                else if (item.oElement != null)
                {
                    item.oElement.DeleteElement();
                    item.PairStateType = ElementChangeType.Delete;
                }

                // The result is Updated in every changed case, including deletion, so callers tell
                // the outcomes apart by PairStateType.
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
