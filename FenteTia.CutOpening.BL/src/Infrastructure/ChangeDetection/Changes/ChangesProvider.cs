/*
 * Combines several change providers. It runs a list of inner providers in order against one
 * interference result and joins the change subgroups they report. SetStopProcessingOn and
 * AddStopProcessingOn fill a stop list. Once any collected subgroup is in that list, the run ends
 * early and later providers are skipped. Instances come only from the internal Create factory, and
 * GetChangeProvider looks up an inner provider by its uid.
 */
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class ChangesProvider : IInterferencePairChangeProvider
    {
        private DocumentContainer _docH;
        private List<IInterferencePairChangeProvider> _providers;
        private List<AnalysisSubgroup> _stopProcessingOn = new List<AnalysisSubgroup>();

        public string Uid { get; private set; } = "A59E46F4-EE67-4A1A-A397-7CE9DBB289C3";

        private ChangesProvider(DocumentContainer docH, List<IInterferencePairChangeProvider> providers)
        {
            _docH = docH;
            _providers = providers;
        }

        public ChangesProvider SetStopProcessingOn(List<AnalysisSubgroup> changeAnalysisSubCategories)
        {
            // A null list resets the stop set to empty. Otherwise ToList builds a new list, so
            // later edits to the caller's list do not change the stop set.
            _stopProcessingOn = null == changeAnalysisSubCategories
                ? new List<AnalysisSubgroup>()
                : changeAnalysisSubCategories.ToList();

            return this;
        }

        public ChangesProvider AddStopProcessingOn(AnalysisSubgroup changeAnalysisSubgroup)
        {
            _stopProcessingOn.Add(changeAnalysisSubgroup);
            return this;
        }

        internal static ChangesProvider Create(DocumentContainer docH, List<IInterferencePairChangeProvider> providers)
        {
            return new ChangesProvider(docH, providers);
        }

        public List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();

            // Providers run in list order. Example: with providers A, B and C and a stop on X, if
            // B reports X, the result holds the subgroups from A and B and C is never called.
            foreach (var provider in _providers)
            {
                var changes = provider.Provide(item);

                if (changes.IsNotEmpty()) result.AddRange(changes);

                // The stop test covers the whole gathered result, not only this provider's output.
                // Duplicates reported by different providers are kept.
                if (_stopProcessingOn.IsNotEmpty() && result.Any(change => _stopProcessingOn.Any(stopOn => stopOn == change)))
                    return result;
            }

            return result;
        }

        private List<AnalysisSubgroup> OrderByPriority(List<AnalysisSubgroup> result)
        {

            return result;
        }

        public IInterferencePairChangeProvider GetChangeProvider(string providerUid)
        {
            // Returns the first inner provider whose uid matches, or null when none does. The
            // composite's own uid is not part of the search.
            return _providers.Find(x => x.GetUid() == providerUid);

        }

        public string GetUid()
        {

            return Uid;
        }
    }
}
