using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    /// <summary>
    /// Collects providers and stop conditions, then builds a ChangesProvider.
    /// </summary>
    public class ChangesProviderBuilder : IChangeProviderBuilder
    {
        private DocumentContainer _docH;
        private List<IInterferencePairChangeProvider> _providers = new List<IInterferencePairChangeProvider>();
        private List<AnalysisSubgroup> _stopProcessingOn = new List<AnalysisSubgroup>();

        private ChangesProviderBuilder(DocumentContainer docH) => _docH = docH;

        public static IChangeProviderBuilder Create(DocumentContainer docH)
        {
            return new ChangesProviderBuilder(docH);
        }

        /// <summary>
        /// Selecting providers for interference check
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public IChangeProviderBuilder Using(IInterferencePairChangeProvider provider)
        {
            // Providers run in the order they are added, and that order decides what a stop
            // condition cuts off.
            _providers.Add(provider);
            return this;
        }

        /// <summary>
        /// Change updating will be stoped after any of this changes
        /// </summary>
        /// <param name="changeAnalysisSubCategories"></param>
        /// <returns></returns>
        public IChangeProviderBuilder SetStopProcessingOn(List<AnalysisSubgroup> changeAnalysisSubCategories)
        {
            _stopProcessingOn = null == changeAnalysisSubCategories
                ? new List<AnalysisSubgroup>()
                : changeAnalysisSubCategories.ToList();

            return this;
        }

        /// <summary>
        /// Change updating will be stoped after this change
        /// </summary>
        /// <param name="changeAnalysisSubgroup"></param>
        /// <returns></returns>
        public IChangeProviderBuilder AddStopProcessingOn(AnalysisSubgroup changeAnalysisSubgroup)
        {
            _stopProcessingOn.Add(changeAnalysisSubgroup);
            return this;
        }

        /// <summary>
        /// Builds new changes provider
        /// </summary>
        /// <returns></returns>
        public IInterferencePairChangeProvider Build()
        {
            // With no providers it returns the shared empty provider, and any stop conditions are
            // ignored.
            if (_providers.IsEmpty()) return EmptyChangesProvider.Empty;

            // The builder's live list of providers is passed in without a copy, so further Using
            // calls on this builder would also affect the built provider.
            return ChangesProvider.Create(_docH, _providers).SetStopProcessingOn(_stopProcessingOn);
        }
    }
}
