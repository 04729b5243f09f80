/*
 * Records a user name in a custom user-name parameter on the inserted opening element.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class UserNameSetRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private readonly IParamInfo _userNameParam;
        
        internal UserNameSetRule(DocumentContainer docH)
        {
            _docH = docH;

            _userNameParam = UserNameParamFactory.Construct(docH);
        }
        
        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                // The name comes from the application that owns the element's document, so it is
                // the user of the running session at processing time.
                _userNameParam[item.Insert.E, true, true, false] = item.Insert.E.Document.Application.Username;
            }
            catch (Exception e)
            {
                // A failure is logged and recorded on the item as an unexpected-error analysis
                // result, and the item is still returned.
                Logger.WriteLine(e);
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
