/*
 * Base for change providers: it keeps the document container passed in by a derived constructor
 * and a uid that subclasses assign. GetUid returns that uid, and Provide stays abstract.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public abstract class ChangeProviderBase : IInterferencePairChangeProvider
    {
        protected DocumentContainer _docH;
        protected string _uid;

        protected ChangeProviderBase(DocumentContainer docH)
        {
            _docH = docH;
        }

        public abstract List<AnalysisSubgroup> Provide(IInterferenceResult item);

        public string GetUid() { return _uid; }
    }
}
