/*
 * Accepts host changes on interference results. For items flagged Host or HostLocation, Apply
 * rebuilds the host DTO from the current host element through the converter. It stores that DTO on
 * both the persisted result and the host. When the Host flag is set, it also writes the host
 * element's name into the insert's host-name parameter. Both flags are then removed, and Undo
 * makes no change.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class HostChangeUpdater : ItemUpdater
    {
        private readonly ClashToDtoConverter _toDtoConverter;
        private readonly IParamInfo _hostNameParam;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>()
            { AnalysisSubgroup.Host, AnalysisSubgroup.HostLocation };

        public HostChangeUpdater(DocumentContainer docH,
            ClashToDtoConverter toDtoConverter) : base(docH)
        {
            _toDtoConverter = toDtoConverter;
            // The host-name parameter accessor is built once per document by the factory and
            // written only in Apply.
            _hostNameParam = HostNameParamFactory.Construct(docH);
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item))
                {
                    result.Add(item);
                    continue;
                }

                item.PersistedResult.Host = _toDtoConverter.CreateHostDto(item.Host);
                item.Host.ElementDto = item.PersistedResult.Host;

                //Update host name value
                if(item.AnalysisResult.AllSubCategories.Any(x=>x==AnalysisSubgroup.Host))
                {
                    // Only the Host flag triggers this write. For example, an item flagged only
                    // HostLocation gets a refreshed DTO, but its host-name parameter stays as it
                    // was.
                    _hostNameParam[item.Insert.E] = item.Host.E.Name;
                }
                
                // Both Host and HostLocation are removed, even when only one of them was set.
                _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                result.Add(item);
            }

            return result;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            return items;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
