/*
 * A pipeline step that only regenerates the document, so later steps read an up-to-date model. The
 * item is returned unchanged, and exceptions are not caught here.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class RegenerateDocumentRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;

        public RegenerateDocumentRule(DocumentContainer docH)
        {
            _docH = docH;
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            _docH.RegenerateDocument();
            return item;
        }
    }
}
